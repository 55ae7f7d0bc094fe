using System;

namespace LicenseAdmin.LogTool
{
    /// <summary>
    /// MS OfficeがインストールされているかをレジストリのCLSIDキーから取得
    /// </summary>
    public class MSOfficeInfo
    {
        /// <summary>
        /// Word
        /// </summary>
        private bool word = false;

        /// <summary>
        /// Word11
        /// </summary>
        private bool word11 = false;

        /// <summary>
        /// Word12
        /// </summary>
        private bool word12 = false;

        /// <summary>
        /// Word14
        /// </summary>
        private bool word14 = false;

        /// <summary>
        /// Word15
        /// </summary>
        private bool word15 = false;

        /// <summary>
        /// Excel
        /// </summary>
        private bool excel = false;

        /// <summary>
        /// Excel11
        /// </summary>
        private bool excel11 = false;

        /// <summary>
        /// Excel12
        /// </summary>
        private bool excel12 = false;

        /// <summary>
        /// Excel14
        /// </summary>
        private bool excel14 = false;

        /// <summary>
        /// Excel15
        /// </summary>
        private bool excel15 = false;

        /// <summary>
        /// PowerPoint
        /// </summary>
        private bool powerPoint = false;

        /// <summary>
        /// PowerPoint11
        /// </summary>
        private bool powerPoint11 = false;

        /// <summary>
        /// PowerPoint12
        /// </summary>
        private bool powerPoint12 = false;

        /// <summary>
        /// PowerPoint14
        /// </summary>
        private bool powerPoint14 = false;

        /// <summary>
        /// PowerPoint15
        /// </summary>
        private bool powerPoint15 = false;

        #region プロパティ宣言
        /// <summary>
        /// Word
        /// </summary>
        public bool Word
        {
            // Every flag is fixed in the constructor and never changes, so a new instance is
            // needed to see a product installed later.
            get { return word; }
        }

        /// <summary>
        /// Word11
        /// </summary>
        public bool Word11
        {
            get { return word11; }
        }

        /// <summary>
        /// Word12
        /// </summary>
        public bool Word12
        {
            get { return word12; }
        }

        /// <summary>
        /// Word14
        /// </summary>
        public bool Word14
        {
            get { return word14; }
        }

        /// <summary>
        /// Word15
        /// </summary>
        public bool Word15
        {
            get { return word15; }
        }

        /// <summary>
        /// Excel
        /// </summary>
        public bool Excel
        {
            get { return excel; }
        }

        /// <summary>
        /// Excel11
        /// </summary>
        public bool Excel11
        {
            get { return excel11; }
        }

        /// <summary>
        /// Excel12
        /// </summary>
        public bool Excel12
        {
            get { return excel12; }
        }

        /// <summary>
        /// Excel14
        /// </summary>
        public bool Excel14
        {
            get { return excel14; }
        }

        /// <summary>
        /// Excel15
        /// </summary>
        public bool Excel15
        {
            get { return excel15; }
        }

        /// <summary>
        /// PowerPoint
        /// </summary>
        public bool PowerPoint
        {
            get { return powerPoint; }
        }

        /// <summary>
        /// PowerPoint11
        /// </summary>
        public bool PowerPoint11
        {
            get { return powerPoint11; }
        }

        /// <summary>
        /// PowerPoint12
        /// </summary>
        public bool PowerPoint12
        {
            get { return powerPoint12; }
        }

        /// <summary>
        /// PowerPoint14
        /// </summary>
        public bool PowerPoint14
        {
            get { return powerPoint14; }
        }

        /// <summary>
        /// PowerPoint15
        /// </summary>
        public bool PowerPoint15
        {
            get { return powerPoint15; }
        }
        #endregion
        #region コンストラクタ
        /// <summary>
        /// インストールの有無を確認する
        /// </summary>
        public MSOfficeInfo()
        {
            // The ProgID with no number means the product is registered in some version. The
            // numbered ProgIDs 11, 12, 14 and 15 tell which versions are present.
            word = GetInstalled("Word.Application");
            word11 = GetInstalled("Word.Application.11");
            word12 = GetInstalled("Word.Application.12");
            word14 = GetInstalled("Word.Application.14");
            // No other numbered ProgIDs are checked, so a version registered only under another
            // number sets the general flag while all of these stay false.
            word15 = GetInstalled("Word.Application.15");

            excel = GetInstalled("Excel.Application");
            excel11 = GetInstalled("Excel.Application.11");
            excel12 = GetInstalled("Excel.Application.12");
            excel14 = GetInstalled("Excel.Application.14");
            // The Excel flags follow the same pattern as Word: one general ProgID, then the four
            // numbered ones.
            excel15 = GetInstalled("Excel.Application.15");

            powerPoint = GetInstalled("PowerPoint.Application");
            powerPoint11 = GetInstalled("PowerPoint.Application.11");
            powerPoint12 = GetInstalled("PowerPoint.Application.12");
            powerPoint14 = GetInstalled("PowerPoint.Application.14");
            // The PowerPoint flags follow the same pattern, and their order matches the lists
            // built in AppInfo.
            powerPoint15 = GetInstalled("PowerPoint.Application.15");
        }
        #endregion
        /// <summary>
        /// インストールの有無
        /// </summary>
        /// <param name="progId"></param>
        /// <returns></returns>
        protected bool GetInstalled(string progId)
        {
            // Only a registered ProgID is checked. Nothing is started, so this check does not
            // launch the application.
            if (Type.GetTypeFromProgID(progId) == null)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

    }
}
