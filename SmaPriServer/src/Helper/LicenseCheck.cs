using System;
using System.Globalization;
using Microsoft.Win32;
using SeriousBit.Licensing;

namespace SmaPri.Server.Helper
{
    /// <summary>
    /// ライセンス確認: the product key is checked by the licensing library; without a valid key
    /// the product runs as a trial for TRIAL_DAYS days from its first run.
    /// </summary>
    public class LicenseCheck
    {
        public static readonly LicenseCheck INSTANCE = new LicenseCheck();

        private const int TRIAL_DAYS = 30;
        private const string DATE_FORMAT = "yyyy-MM-dd";

        public bool IsValid(string productKey)
        {
            return GetLicense(productKey) != null;
        }

        public string getProductKey()
        {
            return (string)RegistryManager.GetValue("ProductKey", "");
        }

        public void setProductKey(string productKey)
        {
            RegistryManager.SetValue("ProductKey", productKey, RegistryValueKind.String);
        }

        /// <summary>
        /// ライセンス番号: null without a valid key
        /// </summary>
        public string getSerialID()
        {
            License license = GetLicense(getProductKey());
            return license == null ? null : license.SerialNumber;
        }

        /// <summary>
        /// ライセンス有効期限: null without a valid key or when the licence does not end
        /// </summary>
        public string getLicenseExpireDate()
        {
            License license = GetLicense(getProductKey());
            return license == null || license.ExpirationDate == null ? null : license.ExpirationDate.Value.ToString("yyyy/MM/dd");
        }

        /// <summary>
        /// トライアル残日数: days left, counted from the first run recorded in the registry; -1
        /// when the trial is over or the record cannot be read.
        /// </summary>
        public int getLastTrialDays()
        {
            string recorded = (string)RegistryManager.GetValue("TrialStart", "");
            DateTime start;
            if (recorded.Length == 0)
            {
                start = DateTime.Today;
                RegistryManager.SetValue("TrialStart", start.ToString(DATE_FORMAT, CultureInfo.InvariantCulture), RegistryValueKind.String);
            }
            else if (!DateTime.TryParseExact(recorded, DATE_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None, out start))
            {
                return -1;
            }
            int left = TRIAL_DAYS - (int)(DateTime.Today - start).TotalDays;
            return left > 0 && left <= TRIAL_DAYS ? left : -1;
        }

        private License GetLicense(string productKey)
        {
            if (string.IsNullOrEmpty(productKey))
            {
                return null;
            }
            return License.Validate(productKey, MachineInfoReader.ReadMachineID(new MachineInfo[] { MachineInfo.MachineName }));
        }
    }
}
