/*
 * On losing focus with an empty text box, writes the current Value back as text, so the field
 * never stays blank.
 */
using System;
using System.Windows.Forms;

namespace LicenseAdmin
{
    /// <summary>
    /// フォーカスがはずれた時に空文字の場合は、内部値を代入するNumericUpDown
    /// </summary>
    class NotEmptyNumericUpDown : NumericUpDown
    {
        /// <summary>
        /// 初期化子
        /// </summary>
        public NotEmptyNumericUpDown() : base()
        {
        }

        /// <summary>
        /// フォーカスがはずれたイベント
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLostFocus(EventArgs e)
        {
            if (string.IsNullOrEmpty(this.Text))
            {
                this.Text = this.Value.ToString();
                // The text now matches Value, so clearing this flag keeps the base handler from
                // parsing it again.
                this.UserEdit = false;
            }
            base.OnLostFocus(e);
        }
    }
}
