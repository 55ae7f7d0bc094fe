/*
 * Turns string and integer job options for a Ricoh printer queue into a validated Windows print
 * ticket, and reports which options the queue could not honour. Each public write-only property
 * stores a raw value in a private field. Validate then translates each non-null field through its
 * matching private Get method into a typed value on a RicohWholePrintTicket that was seeded from
 * the queue's default ticket. That ticket is merged with the queue's capabilities and read back,
 * and each requested value is compared with what survived. Secret-print and login values are
 * checked only by their format. Mismatches fill the inherited parallel lists of property names and
 * BadRequest reasons, and Validate returns false when any were recorded.
 */
using SmaPri.Server.Helper;
using SmaPri.Server.WebApi.Exception;
using SmaPri.Server.WebApi.Store.Print;
using System;
using System.Collections.Generic;
using System.Printing;
using System.Text;
using System.Text.RegularExpressions;

namespace Ptpc.Calsatix
{
    /// <summary>
    /// Ricoh 複合機 クライアントサイド Ptpc実装クラス。
    /// </summary>
    public class RicohPrinter: BasePrinter 
    {
        /// <summary>
        /// Working print ticket, built from the queue's default ticket in the constructor. Validate
        /// writes requested options into it, so options left null keep the default. The same
        /// instance is reused for the life of the object, so values written by an earlier Validate
        /// call remain in it.
        /// </summary>
        private RicohWholePrintTicket _wholePt;
        /// <summary>
        /// Requested copy count. Null means not requested, and Validate also skips writing it into
        /// the ticket when it is zero.
        /// </summary>
        private int? _copy;
        /// <summary>
        /// This and the fields below hold raw caller input exactly as given through the setters.
        /// Null means the option was never set. Validate uses that null test to decide both whether
        /// to write the option into the ticket and whether to check it after the merge.
        /// </summary>
        private string _secretId;
        private string _secretPassword;
        /// <summary>
        /// Affects only the choice of job mode in GetJobRicPrintJob and the sample-print format
        /// check in Validate. It has no ticket property of its own.
        /// </summary>
        private string _ricPrintSample;
        private string _pageOrientation;
        private string _pageMediaSize;
        private int? _pagePerSheet;
        private string _presentationDirection;
        private string _aggregateBorder;
        private string _duplexingDirection;
        private string _bookletOption;
        private string _pageResolution;
        private string _pageOutputColor;
        /// <summary>
        /// Checked in Validate only against the two accepted strings, unlike most other options,
        /// which are compared with the merged ticket.
        /// </summary>
        private string _userAuthenticationLoginUserNameType;
        private string _loginUserName;
        private string _loginPassword;
        private string _cyan;
        private string _yellow;
        private string _magenta;
        private string _black;
        private string _jobInputBin;
        private string _jobStapleAllDocuments;
        private string _jobHolePunch;

        /// <summary>
        /// Accepted input strings. Each Get method compares its stored field against these with C#
        /// string equality, which is ordinal and case-sensitive, so "Portrait" would not match
        /// SET_PORTRAIT. Some values are shared: SET_NONE, SET_ON and SET_OFF each serve several
        /// different options.
        /// </summary>
        public readonly string SET_PORTRAIT = "portrait";
        public readonly string SET_LANDSCAPE = "landscape";
        public readonly string SET_A0 = "isoA0";
        public readonly string SET_A1 = "isoA1";
        public readonly string SET_A2 = "isoA2";
        public readonly string SET_A3 = "isoA3";
        public readonly string SET_A4 = "isoA4";
        public readonly string SET_A5 = "isoA5";
        public readonly string SET_A6 = "isoA6";
        public readonly string SET_JAPAN_HAGAKI = "japanHagakiPostcard";
        public readonly string SET_JAPAN_POSTCARD = "japanDoublehagakiPostcardRotated";
        public readonly string SET_B1 = "jisB1";
        public readonly string SET_B2 = "jisB2";
        public readonly string SET_B3 = "jisB3";
        public readonly string SET_B4 = "jisB4";
        public readonly string SET_B5 = "jisB5";
        public readonly string SET_B6 = "jisB6";
        public readonly string SET_AMERICA_11X17 = "northAmerica11x17";
        public readonly string SET_AMERICA_LEGAL = "northAmericaLegal";
        public readonly string SET_AMERICA_LETTER = "northAmericaLetter";
        public readonly string SET_AMERICA_STATMENT = "northAmericaStatement";
        /// <summary>
        /// Used by the presentation direction, staple and hole punch mappings. Each maps it to its
        /// own meaning.
        /// </summary>
        public readonly string SET_NONE = "none";
        public readonly string SET_RIGHT_BOTTOM = "rightBottom";
        public readonly string SET_BOTTOM_RIGHT = "bottomRight";
        public readonly string SET_LEFT_BOTTOM = "leftBottom";
        public readonly string SET_BOTTOM_LEFT = "bottomLeft";
        public readonly string SET_LEFT_RIGHT_OR_TOP_BOTTOM = "leftRightOrTopBottom";
        public readonly string SET_RIGHT_LEFT_OR_TOP_BOTTOM = "rightLeftOrTopBottom";
        public readonly string SET_OFF = "off";
        public readonly string SET_ON = "on";
        public readonly string SET_LONG_EDGE_LEFT = "longEdgeLeftOrTop";
        public readonly string SET_LONG_EDGE_RIGHT = "longEdgeRightOrTop";
        public readonly string SET_SHORT_EDGE_TOP = "shortEdgeTopOrLeft";
        public readonly string SET_SHORT_EDGE_TOP_OR_RIGHT = "shortEdgeTopOrRight";
        public readonly string SET_BOOKLET = "booklet";
        public readonly string SET_300DPI = "300dpi";
        public readonly string SET_600DPI = "600dpi";
        public readonly string SET_1200X600 = "1200x600";
        public readonly string SET_1800X600 = "1800x600";
        public readonly string SET_1200DPI = "1200dpi";
        public readonly string SET_COLOR = "color";
        public readonly string SET_MONOCHROME = "monochrome";
        public readonly string SET_USER_DEFINED = "userDefined";
        public readonly string SET_WINDOWS_LOGIN_NAME = "windowsLoginName";
        public readonly string SET_AUTO = "auto";
        public readonly string SET_TRAY1 = "tray1";
        public readonly string SET_TRAY2 = "tray2";
        public readonly string SET_TRAY3 = "tray3";
        public readonly string SET_TRAY4 = "tray4";
        public readonly string SET_TRAY5 = "tray5";
        public readonly string SET_TRAY6 = "tray6";
        public readonly string SET_TRAY7 = "tray7";
        public readonly string SET_BYPASS_TRAY = "bypassTray";
        public readonly string SET_LCT = "LCT";
        public readonly string SET_STAPLE_TOP_LEFT = "topLeft";
        public readonly string SET_STAPLE_TOP_RIGHT = "topRight";
        public readonly string SET_STAPLE_DUAL_TOP = "dualTop";
        public readonly string SET_STAPLE_DUAL_LEFT = "dualLeft";
        public readonly string SET_STAPLE_DUAL_RIGHT = "dualRight";
        public readonly string SET_STAPLE_SADDLE_STITCH = "saddleStitch";
        public readonly string SET_STAPLE_SADDLE_STITCH_REVERSE = "saddleStitchReverse";
        public readonly string SET_PUNCH_LEFT_TOP = "leftTop";
        public readonly string SET_PUNCH_LEFT2 = "left2";
        public readonly string SET_PUNCH_TOP2 = "top2";
        public readonly string SET_PUNCH_RIGHT2 = "right2";
        public readonly string SET_PUNCH_LEFT3 = "left3";
        public readonly string SET_PUNCH_TOP3 = "top3";
        public readonly string SET_PUNCH_RIGHT3 = "right3";

        /// <summary>
        /// Binds the instance to one queue, resolved by name. Every later Validate call merges
        /// against this queue's capabilities.
        /// </summary>
        public RicohPrinter(string printerName)
        {
            _printQueue = PrinterHelper.GetPrintQueue(printerName);
            // Seeding from the queue's default ticket means any option the caller never sets
            // reaches the printer with the queue's default value, rather than being absent from
            // the ticket.
            _wholePt = new RicohWholePrintTicket(_printQueue.DefaultPrintTicket.GetXmlStream());
        }

        /// <summary>
        /// 部数
        /// </summary>
        /// <param name="val"></param>
        public int? Copy
        {
            // Write-only, like every option property here. Callers set options through the
            // properties, and only the private Get methods read them back, all of them from inside
            // Validate.
            set
            {
                _copy = value;
            }
        }

        /// <summary>
        /// 部数
        /// </summary>
        /// <returns></returns>
        private int? GetCopy()
        {
            return _copy;
        }

        /// <summary>
        /// ユーザ名
        /// </summary>
        /// <param name="val"></param>
        public string SecretId
        {
            set
            {
                _secretId = value;
            }
        }

        /// <summary>
        /// ユーザ名
        /// </summary>
        /// <returns></returns>
        private string GetSecretId()
        {
            return _secretId;
        }

        /// <summary>
        /// パスワード
        /// </summary>
        /// <param name="val"></param>
        public string SecretPassword
        {
            set
            {
                _secretPassword = value;
            }
        }

        /// <summary>
        /// パスワード
        /// </summary>
        /// <returns></returns>
        private string GetSecretPassword()
        {
            return _secretPassword;
        }

        /// <summary>
        /// 試し刷り印刷
        /// </summary>
        /// <param name="val"></param>
        public string RicPrintSample
        {
            set
            {
                _ricPrintSample = value;
            }
        }


        /// <summary>
        /// 試し刷り印刷
        /// </summary>
        /// <returns></returns>
        private string GetRicPrintSample()
        {
            return _ricPrintSample;
        }

        /// <summary>
        /// ジョブ印刷
        /// </summary>
        /// <returns></returns>
        private JobRicPrintJob? GetJobRicPrintJob()
        {
            // Chooses the Ricoh job mode with a fixed priority. Any non-null secret password means
            // a locked print, even if a sample print was also requested. Otherwise, only the exact
            // string "on" selects a sample print.
            if (_secretPassword != null)
            {
                return JobRicPrintJob.RicPrintLocked;
            }
            else if (_ricPrintSample != null && _ricPrintSample == SET_ON)
            {
                return JobRicPrintJob.RicPrintSample;
            }
            else
            {
                // Every other case, including a null or unrecognised sample value, falls back to a
                // normal job, so this method never returns null.
                return JobRicPrintJob.RicPrintNormal;
            }
        }

        /// <summary>
        /// ページ方向
        /// </summary>
        /// <param name="val"></param>
        public string PageOrientation
        {
            set
            {
                _pageOrientation = value;
            }
        }

        /// <summary>
        /// ページ方向
        /// </summary>
        /// <returns></returns>
        private PageOrientation? GetPageOrientation()
        {
            // Returns null for null or for any string other than the two constants. Validate calls
            // this only when the field is non-null, so a null here means an unrecognised string
            // such as "Landscape" with a capital letter.
            if (_pageOrientation == SET_PORTRAIT)
            {
                return System.Printing.PageOrientation.Portrait;
            }
            else if (_pageOrientation == SET_LANDSCAPE)
            {
                return System.Printing.PageOrientation.Landscape;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 給紙方法（用紙サイズ）
        /// </summary>
        /// <param name="val"></param>
        public string PageMediaSize
        {
            set
            {
                _pageMediaSize = value;
            }
        }

        /// <summary>
        /// 給紙方法（用紙サイズ）
        /// </summary>
        /// <returns></returns>
        private PageMediaSize GetPageMediaSize()
        {
            // Returns a new PageMediaSize built from a named size, or null when the string matches
            // none of the constants. Each call creates a new object, so Validate compares the
            // PageMediaSizeName values rather than the objects themselves.
            if (_pageMediaSize == SET_A0)
            {
                return new PageMediaSize(PageMediaSizeName.ISOA0);
            }
            else if (_pageMediaSize == SET_A1)
            {
                return new PageMediaSize(PageMediaSizeName.ISOA1);
            }
            else if (_pageMediaSize == SET_A2)
            {
                return new PageMediaSize(PageMediaSizeName.ISOA2);
            }
            else if (_pageMediaSize == SET_A3)
            {
                return new PageMediaSize(PageMediaSizeName.ISOA3);
            }
            else if (_pageMediaSize == SET_A4)
            {
                return new PageMediaSize(PageMediaSizeName.ISOA4);
            }
            else if (_pageMediaSize == SET_A5)
            {
                return new PageMediaSize(PageMediaSizeName.ISOA5);
            }
            else if (_pageMediaSize == SET_A6)
            {
                return new PageMediaSize(PageMediaSizeName.ISOA6);
            }
            else if (_pageMediaSize == SET_JAPAN_HAGAKI)
            {
                return new PageMediaSize(PageMediaSizeName.JapanHagakiPostcard);
            }
            else if (_pageMediaSize == SET_JAPAN_POSTCARD)
            {
                return new PageMediaSize(PageMediaSizeName.JapanDoubleHagakiPostcardRotated);
            }
            else if (_pageMediaSize == SET_B1)
            {
                return new PageMediaSize(PageMediaSizeName.JISB1);
            }
            else if (_pageMediaSize == SET_B2)
            {
                return new PageMediaSize(PageMediaSizeName.JISB2);
            }
            else if (_pageMediaSize == SET_B3)
            {
                return new PageMediaSize(PageMediaSizeName.JISB3);
            }
            else if (_pageMediaSize == SET_B4)
            {
                return new PageMediaSize(PageMediaSizeName.JISB4);
            }
            else if (_pageMediaSize == SET_B5)
            {
                return new PageMediaSize(PageMediaSizeName.JISB5);
            }
            else if (_pageMediaSize == SET_B6)
            {
                return new PageMediaSize(PageMediaSizeName.JISB6);
            }
            else if (_pageMediaSize == SET_AMERICA_11X17)
            {
                return new PageMediaSize(PageMediaSizeName.NorthAmerica11x17);
            }
            else if (_pageMediaSize == SET_AMERICA_LEGAL)
            {
                return new PageMediaSize(PageMediaSizeName.NorthAmericaLegal);
            }
            else if (_pageMediaSize == SET_AMERICA_LETTER)
            {
                return new PageMediaSize(PageMediaSizeName.NorthAmericaLetter);
            }
            else if (_pageMediaSize == SET_AMERICA_STATMENT)
            {
                return new PageMediaSize(PageMediaSizeName.NorthAmericaStatement);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 給紙方法（集約）
        /// </summary>
        /// <param name="val"></param>
        public int? PagePerSheet
        {
            set
            {
                _pagePerSheet = value;
            }
        }

        /// <summary>
        /// 給紙方法（集約）
        /// </summary>
        /// <returns></returns>
        private PagesPerSheet? GetPagePerSheet()
        {
            // Only 1, 2, 4 and 9 are recognised. For example, 3 or 6 gives null, which Validate
            // then writes into the ticket and compares like any other value.
            if (_pagePerSheet == 1)
            {
                return PagesPerSheet.One;
            }
            else if (_pagePerSheet == 2)
            {
                return PagesPerSheet.Two;
            }
            else if (_pagePerSheet == 4)
            {
                return PagesPerSheet.Four;
            }
            else if (_pagePerSheet == 9)
            {
                return PagesPerSheet.Nine;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 給紙方法（集約順）
        /// </summary>
        /// <param name="val"></param>
        public string PresentationDirection
        {
            set
            {
                _presentationDirection = value;
            }
        }

        /// <summary>
        /// 給紙方法（集約順）
        /// </summary>
        /// <returns></returns>
        private PresentationDirection? GetPresentationDirection()
        {
            // The input "none" maps to the same right-then-bottom order as "rightBottom", so
            // either string yields an identical ticket value and an identical check after the
            // merge.
            if (_presentationDirection == SET_NONE || _presentationDirection == SET_RIGHT_BOTTOM)
            {
                return Ptpc.PresentationDirection.RightBottom;
            }
            else if (_presentationDirection == SET_BOTTOM_RIGHT)
            {
                return Ptpc.PresentationDirection.BottomRight;
            }
            else if (_presentationDirection == SET_LEFT_BOTTOM)
            {
                return Ptpc.PresentationDirection.LeftBottom;
            }
            else if (_presentationDirection == SET_BOTTOM_LEFT)
            {
                return Ptpc.PresentationDirection.BottomLeft;
            }
            else if (_presentationDirection == SET_LEFT_RIGHT_OR_TOP_BOTTOM)
            {
                return Ptpc.PresentationDirection.LeftRightOrTopBottom;
            }
            else if (_presentationDirection == SET_RIGHT_LEFT_OR_TOP_BOTTOM)
            {
                return Ptpc.PresentationDirection.RightLeftOrTopBottom;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 給紙方法（罫線）
        /// </summary>
        /// <param name="val"></param>
        public string AggregateBorder
        {
            set
            {
                _aggregateBorder = value;
            }
        }

        /// <summary>
        /// 給紙方法（罫線）
        /// </summary>
        /// <returns></returns>
        private Border? GetAggregateBorder()
        {
            // Border lines between aggregated pages. Only "off" and "on" are recognised, and
            // anything else gives null.
            if (_aggregateBorder == SET_OFF)
            {
                return Ptpc.Border.Off;
            }
            else if (_aggregateBorder == SET_ON)
            {
                return Ptpc.Border.On;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 給紙方法（両面印刷）
        /// </summary>
        /// <param name="val"></param>
        public string DuplexingDirection
        {
            set
            {
                _duplexingDirection = value;
            }
        }

        /// <summary>
        /// 給紙方法（両面印刷）
        /// </summary>
        /// <returns></returns>
        private JobDuplexAllDocumentsDirection? GetDuplexingDirection()
        {
            // "off" maps to an explicit Off value rather than to null. A request for one-sided
            // printing is therefore written into the ticket and checked after the merge, just like
            // a duplex direction.
            if (_duplexingDirection == SET_OFF)
            {
                return JobDuplexAllDocumentsDirection.Off;
            }
            else if (_duplexingDirection == SET_LONG_EDGE_LEFT)
            {
                return JobDuplexAllDocumentsDirection.LongEdgeLeftOrTop;
            }
            else if (_duplexingDirection == SET_LONG_EDGE_RIGHT)
            {
                return JobDuplexAllDocumentsDirection.LongEdgeRightOrTop;
            }
            else if (_duplexingDirection == SET_SHORT_EDGE_TOP)
            {
                return JobDuplexAllDocumentsDirection.ShortEdgeTopOrLeft;
            }
            else if (_duplexingDirection == SET_SHORT_EDGE_TOP_OR_RIGHT)
            {
                return JobDuplexAllDocumentsDirection.ShortEdgeTopOrRight;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 給紙方法（仕上げ）
        /// </summary>
        /// <param name="val"></param>
        public string BookletOption
        {
            set
            {
                _bookletOption = value;
            }
        }

        /// <summary>
        /// 給紙方法（仕上げ）
        /// </summary>
        /// <returns></returns>
        private Booklet? GetBookletOption()
        {
            // Only "off" and "booklet" are recognised. Because "off" gives an explicit Off value,
            // turning booklet off is still checked against the merged ticket.
            if (_bookletOption == SET_OFF)
            {
                return Booklet.Off;
            }
            else if (_bookletOption == SET_BOOKLET)
            {
                return Booklet.Booklet;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 詳細設定（出力解像度）
        /// </summary>
        /// <param name="val"></param>
        public string PageResolution
        {
            set
            {
                _pageResolution = value;
            }
        }

        /// <summary>
        /// 詳細設定（出力解像度）
        /// </summary>
        /// <returns></returns>
        private PageResolution? GetPageResolution()
        {
            // Maps the resolution strings onto the PageResolution enum. A string not in the list
            // gives null.
            if (_pageResolution == SET_300DPI)
            {
                return Ptpc.PageResolution._300dpi;
            }
            else if (_pageResolution == SET_600DPI)
            {
                return Ptpc.PageResolution._600dpi;
            }
            else if (_pageResolution == SET_1200X600)
            {
                return Ptpc.PageResolution._1200x600;
            }
            else if (_pageResolution == SET_1800X600)
            {
                return Ptpc.PageResolution._2400x600;
            }
            else if (_pageResolution == SET_1200DPI)
            {
                return Ptpc.PageResolution._1200dpi;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 詳細設定（カラーモード）
        /// </summary>
        /// <param name="val"></param>
        public string PageOutputColor
        {
            set
            {
                _pageOutputColor = value;
            }
        }

        /// <summary>
        /// 詳細設定（カラーモード）
        /// </summary>
        /// <returns></returns>
        private OutputColor? GetPageOutputColor()
        {
            // Two colour modes are recognised. The result is written to the ticket's OutputColor
            // and reported under the name "Color" on failure.
            if (_pageOutputColor == SET_COLOR)
            {
                return OutputColor.Color;
            }
            else if (_pageOutputColor == SET_MONOCHROME)
            {
                return OutputColor.Monochrome;
            }
            else
            {
                return null;
            }
        }

        public string UserAuthenticationLoginUserNameType
        {
            set
            {
                _userAuthenticationLoginUserNameType = value;
            }
        }

        private UserAuthenticationLoginUserNameType? GetUserAuthenticationLoginUserNameType()
        {
            // Unlike most typed options, this one is never compared with the merged ticket.
            // Validate checks only that the raw string equals one of these two constants.
            if (_userAuthenticationLoginUserNameType == SET_USER_DEFINED)
            {
                return Ptpc.UserAuthenticationLoginUserNameType.UserDefined;
            }
            else if (_userAuthenticationLoginUserNameType == SET_WINDOWS_LOGIN_NAME)
            {
                return Ptpc.UserAuthenticationLoginUserNameType.WindowsLoginName;
            }
            else
            {
                return null;
            }
        }

        public string LoginUserName
        {
            set
            {
                _loginUserName = value;
            }
        }

        /// <summary>
        /// Returned unchanged. Its only check is the Shift_JIS byte length in IsloginUserName.
        /// </summary>
        private string GetLoginUserName()
        {
            return _loginUserName;
        }

        /// <summary>
        /// ログイン / ユーザ認証
        /// </summary>
        /// <param name="val"></param>
        public string LoginPassword
        {
            set
            {
                _loginPassword = value;
            }
        }

        /// <summary>
        /// ログイン / ユーザ認証
        /// </summary>
        /// <returns></returns>
        private string GetLoginPassword()
        {
            return _loginPassword;
        }

        /// <summary>
        /// Shift_JIS の文字列の長さを求める
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private int GetShiftJisCount(string str)
        {
            // Counts bytes, not characters. Under Shift_JIS an ASCII letter takes one byte and a
            // typical full-width Japanese character takes two, so "abc" counts 3 and three kanji
            // count 6. GetByteCount throws on null, and IsloginUserName reaches this method only
            // after Validate's null tests.
            return Encoding.GetEncoding("Shift_JIS").GetByteCount(str);
        }

        /// <summary>
        /// 出力プレーン設定（Cyan）
        /// </summary>
        /// <param name="val"></param>
        public string Cyan
        {
            set
            {
                _cyan = value;
            }
        }

        /// <summary>
        /// 出力プレーン設定（Cyan）
        /// </summary>
        /// <returns></returns>
        private PagePlaneSelect? GetCyan()
        {
            // The four colour plane options share one pattern: "on" and "off" map to
            // PagePlaneSelect values, and anything else maps to null. Each result is written to
            // its own C, Y, M or K ticket property.
            if (_cyan == SET_ON)
            {
                return PagePlaneSelect.On;
            }
            else if (_cyan == SET_OFF)
            {
                return PagePlaneSelect.Off;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 出力プレーン設定（Yellow）
        /// </summary>
        /// <param name="val"></param>
        public string Yellow
        {
            set
            {
                _yellow = value;
            }
        }

        /// <summary>
        /// 出力プレーン設定（Yellow）
        /// </summary>
        /// <returns></returns>
        private PagePlaneSelect? GetYellow()
        {
            if (_yellow == SET_ON)
            {
                return PagePlaneSelect.On;
            }
            else if (_yellow == SET_OFF)
            {
                return PagePlaneSelect.Off;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 出力プレーン設定（Magenta）
        /// </summary>
        /// <param name="val"></param>
        public string Magenta
        {
            set
            {
                _magenta = value;
            }
        }

        /// <summary>
        /// 出力プレーン設定（Magenta）
        /// </summary>
        /// <returns></returns>
        private PagePlaneSelect? GetMagenta()
        {
            if (_magenta == SET_ON)
            {
                return PagePlaneSelect.On;
            }
            else if (_magenta == SET_OFF)
            {
                return PagePlaneSelect.Off;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 出力プレーン設定（Black）
        /// </summary>
        /// <param name="val"></param>
        public string Black
        {
            set
            {
                _black = value;
            }
        }

        /// <summary>
        /// 出力プレーン設定（Black）
        /// </summary>
        /// <returns></returns>
        private PagePlaneSelect? GetBlack()
        {
            if (_black == SET_ON)
            {
                return PagePlaneSelect.On;
            }
            else if (_black == SET_OFF)
            {
                return PagePlaneSelect.Off;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 給紙方法（給紙段）
        /// </summary>
        /// <param name="val"></param>
        public string JobInputBin
        {
            set
            {
                _jobInputBin = value;
            }
        }

        /// <summary>
        /// 給紙方法（給紙段）
        /// </summary>
        /// <returns></returns>
        private JobInputBin? GetJobInputBin()
        {
            // Ten input strings are recognised: automatic selection, trays 1 to 7, the bypass tray
            // and LCT. SET_LCT is upper-case, so the exact-match comparison means "lct" gives
            // null.
            if (_jobInputBin == SET_AUTO)
            {
                return Ptpc.JobInputBin.AUTO;
            }
            else if (_jobInputBin == SET_TRAY1)
            {
                return Ptpc.JobInputBin.Tray1;
            }
            else if (_jobInputBin == SET_TRAY2)
            {
                return Ptpc.JobInputBin.Tray2;
            }
            else if (_jobInputBin == SET_TRAY3)
            {
                return Ptpc.JobInputBin.Tray3;
            }
            else if (_jobInputBin == SET_TRAY4)
            {
                return Ptpc.JobInputBin.Tray4;
            }
            else if (_jobInputBin == SET_TRAY5)
            {
                return Ptpc.JobInputBin.Tray5;
            }
            else if (_jobInputBin == SET_TRAY6)
            {
                return Ptpc.JobInputBin.Tray6;
            }
            else if (_jobInputBin == SET_TRAY7)
            {
                return Ptpc.JobInputBin.Tray7;
            }
            else if (_jobInputBin == SET_BYPASS_TRAY)
            {
                return Ptpc.JobInputBin.BypassTray;
            }
            else if (_jobInputBin == SET_LCT)
            {
                return Ptpc.JobInputBin.LCT;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 給紙方法（ステイプル）
        /// </summary>
        /// <param name="val"></param>
        public string JobStapleAllDocuments
        {
            set
            {
                _jobStapleAllDocuments = value;
            }
        }

        /// <summary>
        /// 給紙方法（ステイプル）
        /// </summary>
        /// <returns></returns>
        private JobStapleAllDocuments? GetJobStapleAllDocuments()
        {
            // "none" maps to an explicit None, so a request for no stapling is still written into
            // the ticket and checked against the merged result.
            if (_jobStapleAllDocuments == SET_NONE)
            {
                return Ptpc.JobStapleAllDocuments.None;
            }
            else if (_jobStapleAllDocuments == SET_STAPLE_TOP_LEFT)
            {
                return Ptpc.JobStapleAllDocuments.StapleTopLeft;
            }
            else if (_jobStapleAllDocuments == SET_STAPLE_TOP_RIGHT)
            {
                return Ptpc.JobStapleAllDocuments.StapleTopRight;
            }
            else if (_jobStapleAllDocuments == SET_STAPLE_DUAL_TOP)
            {
                return Ptpc.JobStapleAllDocuments.StapleDualTop;
            }
            else if (_jobStapleAllDocuments == SET_STAPLE_DUAL_LEFT)
            {
                return Ptpc.JobStapleAllDocuments.StapleDualLeft;
            }
            else if (_jobStapleAllDocuments == SET_STAPLE_DUAL_RIGHT)
            {
                return Ptpc.JobStapleAllDocuments.StapleDualRight;
            }
            else if (_jobStapleAllDocuments == SET_STAPLE_SADDLE_STITCH)
            {
                return Ptpc.JobStapleAllDocuments.SaddleStitch;
            }
            else if (_jobStapleAllDocuments == SET_STAPLE_SADDLE_STITCH_REVERSE)
            {
                return Ptpc.JobStapleAllDocuments.SaddleStitchReverse;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 給紙方法（パンチ）
        /// </summary>
        /// <param name="val"></param>
        public string JobHolePunch
        {
            set
            {
                _jobHolePunch = value;
            }
        }

        /// <summary>
        /// 給紙方法（パンチ）
        /// </summary>
        /// <returns></returns>
        private JobHolePunch? GetJobHolePunch()
        {
            // As with stapling, "none" maps to an explicit None rather than null, so a request for
            // no punching is written and checked.
            if (_jobHolePunch == SET_NONE)
            {
                return Ptpc.JobHolePunch.None;
            }
            else if (_jobHolePunch == SET_PUNCH_LEFT_TOP)
            {
                return Ptpc.JobHolePunch.LeftTop;
            }
            else if (_jobHolePunch == SET_PUNCH_LEFT2)
            {
                return Ptpc.JobHolePunch.Left2;
            }
            else if (_jobHolePunch == SET_PUNCH_TOP2)
            {
                return Ptpc.JobHolePunch.Top2;
            }
            else if (_jobHolePunch == SET_PUNCH_RIGHT2)
            {
                return Ptpc.JobHolePunch.Right2;
            }
            else if (_jobHolePunch == SET_PUNCH_LEFT3)
            {
                return Ptpc.JobHolePunch.Left3;
            }
            else if (_jobHolePunch == SET_PUNCH_TOP3)
            {
                return Ptpc.JobHolePunch.Top3;
            }
            else if (_jobHolePunch == SET_PUNCH_RIGHT3)
            {
                return Ptpc.JobHolePunch.Right3;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// The only place where stored values reach the ticket, so all setters must be called
        /// before it. It writes the requested options, serialises the ticket, merges it with the
        /// queue, reads back the merged ticket, and compares each requested value with the merged
        /// one. The inherited error lists are replaced on each call. On return, _printTicket holds
        /// the ticket built from the requested values in either case.
        /// </summary>
        public override bool Validate()
        {
            // A zero copy count is not written, so the count from the queue's default ticket stays
            // in place.
            if (_copy != null && _copy != 0)
            {
                _wholePt.CopyCount = GetCopy();
            }
            if (_secretId != null)
            {
                // The id is written as given. Its format checks come later and do not stop this
                // write.
                _wholePt.RicUserId = GetSecretId();
            }
            if (_secretPassword != null)
            {
                _wholePt.RicPassword = GetSecretPassword();
            }
            // Written unconditionally, because GetJobRicPrintJob never returns null. With no
            // secret or sample settings, the ticket always receives the normal job mode.
            _wholePt.JobRicPrintJob = GetJobRicPrintJob();
            if (_pageOrientation != null)
            {
                // Only non-null fields are written, so unset options keep the constructor's
                // defaults. An unrecognised string becomes null and is written as null.
                _wholePt.PageOrientation = GetPageOrientation();
            }
            if (_pageMediaSize != null)
            {
                // GetPageMediaSize builds a fresh object here. The check after the merge calls it
                // again and compares only the size name.
                _wholePt.PageMediaSize = GetPageMediaSize();
            }
            if (_pagePerSheet != null)
            {
                _wholePt.PagesPerSheet = GetPagePerSheet();
            }
            if (_presentationDirection != null)
            {
                _wholePt.PresentationDirection = GetPresentationDirection();
            }
            if (_aggregateBorder != null)
            {
                _wholePt.Border = GetAggregateBorder();
            }
            if (_duplexingDirection != null)
            {
                _wholePt.JobDuplexAllDocumentsDirection = GetDuplexingDirection();
            }
            if (_bookletOption != null)
            {
                _wholePt.Booklet = GetBookletOption();
            }
            if (_pageResolution != null)
            {
                _wholePt.PageResolution = GetPageResolution();
            }
            if (_pageOutputColor != null)
            {
                _wholePt.OutputColor = GetPageOutputColor();
            }
            if (_userAuthenticationLoginUserNameType != null)
            {
                _wholePt.UserAuthenticationLoginUserNameType = GetUserAuthenticationLoginUserNameType();
            }
            if (_loginUserName != null)
            {
                // The login user name and password are copied into the ticket as given. Their
                // Shift_JIS length checks run afterwards and only add errors.
                _wholePt.LoginUserName = GetLoginUserName();
            }
            if (_loginPassword != null)
            {
                _wholePt.LoginPassword = GetLoginPassword();
            }
            if (_cyan != null)
            {
                _wholePt.PagePlaneSelectC = GetCyan();
            }
            if (_yellow != null)
            {
                _wholePt.PagePlaneSelectY = GetYellow();
            }
            if (_magenta != null)
            {
                _wholePt.PagePlaneSelectM = GetMagenta();
            }
            if (_black != null)
            {
                _wholePt.PagePlaneSelectK = GetBlack();
            }
            if (_jobInputBin != null)
            {
                _wholePt.JobInputBin = GetJobInputBin();
            }
            if (_jobStapleAllDocuments != null)
            {
                _wholePt.JobStapleAllDocuments = GetJobStapleAllDocuments();
            }
            if (_jobHolePunch != null)
            {
                _wholePt.JobHolePunch = GetJobHolePunch();
            }
            // プリントチケットインスタンス生成の生成
            _printTicket = new PrintTicket(_wholePt.GetXmlStream());
            // プリンタで対応していない設定がある場合、対応情報を含んだプリントチケットに変換される。
            ValidationResult result = _printQueue.MergeAndValidatePrintTicket(_printTicket, null);
            // Reading the merged ticket back into a RicohWholePrintTicket exposes the queue's
            // adjusted values through the same typed properties used for writing. Each check below
            // can then compare the requested value directly with the accepted one.
            RicohWholePrintTicket validatedPt = new RicohWholePrintTicket(result.ValidatedPrintTicket.GetXmlStream());
            // Fresh lists are created on every call, so errors from a previous call never carry
            // over. Entries are always added in pairs, so index i of _errorProperty matches index
            // i of _errorReason.
            _errorProperty = new List<string>();
            _errorReason = new List<BadRequest>();
            {
                // プリントチケットをバリデート パターン コピー
                if (_copy != null)
                {
                    // Nullable comparison: an error is recorded whenever the copy count kept by
                    // the queue differs from the one requested. Every failure in this method uses
                    // the same RESTNOPTION reason.
                    if (validatedPt.CopyCount != GetCopy())
                    {
                        // The reported name is taken from DataMember.GetAttributeName for a member
                        // of a request type. The error therefore names the API-side field rather
                        // than a property of this class.
                        _errorProperty.Add(DataMember.GetAttributeName<PrintUnknown>("Copy"));
                        _errorReason.Add(BadRequest.RESTNOPTION);
                    }
                }
            }
            {
                // プリントチケットをバリデート パターン 試し刷り・ロック印刷
                if (_secretPassword != null)
                {
                    // Locked print: the password must be 4 to 8 digits and the id is required.
                    // Both checks always run, so one request can record two errors. These are
                    // format checks only and are not compared with the merged ticket.
                    if(!IsSecretPassword(GetSecretPassword()))
                    {
                        _errorProperty.Add(DataMember.GetAttributeName<SecretPrint>("SecretPassword"));
                        _errorReason.Add(BadRequest.RESTNOPTION);
                    }
                    // The id is checked with required set to true, so a locked print with a null
                    // or empty id records a SecretId error.
                    if (!IsSecretId(GetSecretId(), true))
                    {
                        _errorProperty.Add(DataMember.GetAttributeName<SecretPrint>("SecretId"));
                        _errorReason.Add(BadRequest.RESTNOPTION);
                    }
                }
                else if (_ricPrintSample != null && _ricPrintSample != SET_OFF)
                {
                    // Reached for any sample value other than null and "off". A value other than
                    // "on", such as "yes", is reported as an error. In both cases the id becomes
                    // required.
                    if (_ricPrintSample != SET_ON)
                    {
                        _errorProperty.Add(DataMember.GetAttributeName<SecretPrint>("RicPrintSample"));
                        _errorReason.Add(BadRequest.RESTNOPTION);
                    }
                    if (!IsSecretId(GetSecretId(), true))
                    {
                        _errorProperty.Add(DataMember.GetAttributeName<SecretPrint>("SecretId"));
                        _errorReason.Add(BadRequest.RESTNOPTION);
                    }
                }
                else if (_secretId != null)
                {
                    // With no locked or sample print, an id is optional: an empty string passes,
                    // but an id longer than eight characters fails.
                    if (!IsSecretId(GetSecretId(), false))
                    {
                        _errorProperty.Add(DataMember.GetAttributeName<SecretPrint>("SecretId"));
                        _errorReason.Add(BadRequest.RESTNOPTION);
                    }
                }
            }
            {
                // プリントチケットをバリデート パターン ページ方向
                if (_pageOrientation != null)
                {
                    // Compared with the merged ticket. If the queue replaced or dropped the
                    // requested orientation, the values differ and an error is recorded.
                    if (validatedPt.PageOrientation != GetPageOrientation())
                    {
                        _errorProperty.Add(DataMember.GetAttributeName<PrintRicohMonoGeneric>("PageOrientation"));
                        _errorReason.Add(BadRequest.RESTNOPTION);
                    }
                }
            }
            {
                // プリントチケットをバリデート パターン 給紙方法（用紙サイズ）
                if (_pageMediaSize != null)
                {
                    // An unrecognised size string gives null and is reported at once. The
                    // short-circuiting || keeps the second GetPageMediaSize call from being
                    // dereferenced when it is null.
                    if (GetPageMediaSize() == null ||
                        validatedPt.PageMediaSize.PageMediaSizeName != GetPageMediaSize().PageMediaSizeName)
                    {
                        _errorProperty.Add(DataMember.GetAttributeName<PrintRicohMonoGeneric>("PageMediaSize"));
                        _errorReason.Add(BadRequest.RESTNOPTION);
                    }
                }
            }
            {
                // プリントチケットをバリデート パターン 給紙方法（集約）
                if (_pagePerSheet != null)
                {
                    // If the merge leaves a different pages-per-sheet value than requested, such
                    // as anything other than Nine for an input of 9, the option is reported. An
                    // unrecognised count is compared as null.
                    if (validatedPt.PagesPerSheet != GetPagePerSheet())
                    {
                        _errorProperty.Add(DataMember.GetAttributeName<Aggregate>("PagePerSheet"));
                        _errorReason.Add(BadRequest.RESTNOPTION);
                    }
                }
            }
            {
                // プリントチケットをバリデート パターン 給紙方法（集約順）
                if (_presentationDirection != null)
                {
                    // Because "none" and "rightBottom" both map to RightBottom, both requests are
                    // judged against the same merged value.
                    if (validatedPt.PresentationDirection != GetPresentationDirection())
                    {
                        _errorProperty.Add(DataMember.GetAttributeName<Aggregate>("PresentationDirection"));
                        _errorReason.Add(BadRequest.RESTNOPTION);
                    }
                }
            }
            {
                // プリントチケットをバリデート  パターン 給紙方法（罫線）
                if (_aggregateBorder != null)
                {
                    // Border setting compared with the merged ticket. It is reported under the
                    // name AggregateBorder.
                    if (validatedPt.Border != GetAggregateBorder())
                    {
                        _errorProperty.Add(DataMember.GetAttributeName<Aggregate>("AggregateBorder"));
                        _errorReason.Add(BadRequest.RESTNOPTION);
                    }
                }
            }
            {
                // プリントチケットをバリデート パターン 給紙方法（両面印刷）
                if (_duplexingDirection != null)
                {
                    // A requested "off" is checked too, because it maps to an explicit Off rather
                    // than null.
                    if (validatedPt.JobDuplexAllDocumentsDirection != GetDuplexingDirection())
                    {
                        _errorProperty.Add(DataMember.GetAttributeName<PrintRicohMonoGeneric>("DuplexingDirection"));
                        _errorReason.Add(BadRequest.RESTNOPTION);
                    }
                }
            }
            {
                // プリントチケットをバリデート パターン 給紙方法（仕上げ）
                if (_bookletOption != null)
                {
                    // Reported using the Booklet request type from the Web API store, fully
                    // qualified because this class also uses a Booklet enum.
                    if (validatedPt.Booklet != GetBookletOption())
                    {
                        _errorProperty.Add(DataMember.GetAttributeName<SmaPri.Server.WebApi.Store.Print.Booklet>("BookletOption"));
                        _errorReason.Add(BadRequest.RESTNOPTION);
                    }
                }
            }
            {
                // プリントチケットをバリデート パターン 詳細設定（出力解像度）
                if (_pageResolution != null)
                {
                    // Requested resolution compared with the value kept by the queue after the
                    // merge.
                    if (validatedPt.PageResolution != GetPageResolution())
                    {
                        _errorProperty.Add(DataMember.GetAttributeName<PrintRicohMonoGeneric>("PageResolution"));
                        _errorReason.Add(BadRequest.RESTNOPTION);
                    }
                }
            }
            {
                // プリントチケットをバリデート パターン 詳細設定（カラーモード）
                if (_pageOutputColor != null)
                {
                    // Colour mode compared with the merged ticket. On failure it is reported under
                    // the name "Color" of PrintRicohColorGeneric, not PageOutputColor.
                    if (validatedPt.OutputColor != GetPageOutputColor())
                    {
                        _errorProperty.Add(DataMember.GetAttributeName<PrintRicohColorGeneric>("Color"));
                        _errorReason.Add(BadRequest.RESTNOPTION);
                    }
                }
            }
            {
                // プリントチケットをバリデート パターン ログイン / ユーザ認証
                if (_userAuthenticationLoginUserNameType != null &&
                    _userAuthenticationLoginUserNameType != SET_USER_DEFINED &&
                    _userAuthenticationLoginUserNameType != SET_WINDOWS_LOGIN_NAME)
                {
                    // Any non-null string other than the two accepted constants is an error. A
                    // recognised type is never compared with the merged ticket.
                    _errorProperty.Add(DataMember.GetAttributeName<JobUserAuthentication>("UserAuthenticationLoginUserNameType"));
                    _errorReason.Add(BadRequest.RESTNOPTION);
                }
                if (_loginUserName != null)
                {
                    // The user name is limited to 128 Shift_JIS bytes, as worked through in
                    // IsloginUserName.
                    if(!IsloginUserName(_loginUserName))
                    {
                        _errorProperty.Add(DataMember.GetAttributeName<JobUserAuthentication>("LoginUserName"));
                        _errorReason.Add(BadRequest.RESTNOPTION);
                    }
                }
                if (_loginPassword != null)
                {
                    // The password follows the same 128-byte rule as the user name, because
                    // IsLoginPassword calls IsloginUserName.
                    if (!IsLoginPassword(_loginPassword))
                    {
                        _errorProperty.Add(DataMember.GetAttributeName<JobUserAuthentication>("LoginPassword"));
                        _errorReason.Add(BadRequest.RESTNOPTION);
                    }
                }
            }
            {
                // プリントチケットをバリデート パターン 出力プレーン設定（Cyan）
                if (_cyan != null)
                {
                    // Each colour plane is checked independently, so two planes that the merge
                    // changes record two separate errors.
                    if (validatedPt.PagePlaneSelectC != GetCyan())
                    {
                        _errorProperty.Add(DataMember.GetAttributeName<SmaPri.Server.WebApi.Store.Print.PagePlaneSelect>("Cyan"));
                        _errorReason.Add(BadRequest.RESTNOPTION);
                    }
                }
            }
            {
                // プリントチケットをバリデート パターン 出力プレーン設定（Yellow）
                if (_yellow != null)
                {
                    if (validatedPt.PagePlaneSelectY != GetYellow())
                    {
                        _errorProperty.Add(DataMember.GetAttributeName<SmaPri.Server.WebApi.Store.Print.PagePlaneSelect>("Yellow"));
                        _errorReason.Add(BadRequest.RESTNOPTION);
                    }
                }
            }
            {
                // プリントチケットをバリデート パターン 出力プレーン設定（Magenta）
                if (_magenta != null)
                {
                    if (validatedPt.PagePlaneSelectM != GetMagenta())
                    {
                        _errorProperty.Add(DataMember.GetAttributeName<SmaPri.Server.WebApi.Store.Print.PagePlaneSelect>("Magenta"));
                        _errorReason.Add(BadRequest.RESTNOPTION);
                    }
                }
            }
            {
                // プリントチケットをバリデート パターン 出力プレーン設定（Black）
                if (_black != null)
                {
                    if (validatedPt.PagePlaneSelectK != GetBlack())
                    {
                        _errorProperty.Add(DataMember.GetAttributeName<SmaPri.Server.WebApi.Store.Print.PagePlaneSelect>("Black"));
                        _errorReason.Add(BadRequest.RESTNOPTION);
                    }
                }
            }
            {
                // プリントチケットをバリデート パターン 給紙方法（給紙段）
                if (_jobInputBin != null)
                {
                    // Input tray compared with the merged ticket. An unrecognised tray string is
                    // compared as null.
                    if (validatedPt.JobInputBin != GetJobInputBin())
                    {
                        _errorProperty.Add(DataMember.GetAttributeName<PrintRicohMonoGeneric>("JobInputBin"));
                        _errorReason.Add(BadRequest.RESTNOPTION);
                    }
                }
            }
            {
                // プリントチケットをバリデート パターン 給紙方法（ステイプル）
                if (_jobStapleAllDocuments != null)
                {
                    // A staple position the merge did not keep is reported under the name
                    // JobStapleAllDocuments.
                    if (validatedPt.JobStapleAllDocuments != GetJobStapleAllDocuments())
                    {
                        _errorProperty.Add(DataMember.GetAttributeName<PrintRicohMonoGeneric>("JobStapleAllDocuments"));
                        _errorReason.Add(BadRequest.RESTNOPTION);
                    }
                }
            }
            {
                // プリントチケットをバリデート パターン 給紙方法（パンチ）
                if (_jobHolePunch != null)
                {
                    // Hole punch compared with the merged ticket in the same way as stapling.
                    if (validatedPt.JobHolePunch != GetJobHolePunch())
                    {
                        _errorProperty.Add(DataMember.GetAttributeName<PrintRicohMonoGeneric>("JobHolePunch"));
                        _errorReason.Add(BadRequest.RESTNOPTION);
                    }
                }
            }
            // Success means no entry was recorded in any check above. The error lists remain
            // available to the caller after this method returns.
            if (_errorProperty.Count > 0)
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// 暗証番号が正しいか。
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        private bool IsSecretPassword(String val)
        {
            // Anchored pattern: four to eight digits and nothing else. "1234" and "12345678" pass,
            // while "123", "123456789" and "12a4" fail. Regex.IsMatch throws on null, and Validate
            // calls this only when the password is non-null.
            return Regex.IsMatch(val, @"^[0-9]{4,8}$");
        }

        /// <summary>
        /// ID番号が正しいか。
        /// </summary>
        /// <param name="val"></param>
        /// <param name="required"></param>
        /// <returns></returns>
        private bool IsSecretId(String val, Boolean required)
        {
            // A missing id is acceptable only when it is not required. Null with required set to
            // true gives false, and null with required set to false gives true.
            if (val == null)
            {
                return !required;
            }
            if (required)
            {
                // Required form: one to eight characters from the bracketed class, so "" fails and
                // "ab12" passes. The anchors reject anything longer than eight characters.
                return Regex.IsMatch(val, @"^[a-z,A-Z,\d]{1,8}$");
            }
            else
            {
                // The optional form differs only in its lower bound of zero, so an empty id is
                // accepted here but rejected by the required form.
                return Regex.IsMatch(val, @"^[a-z,A-Z,\d]{0,8}$");
            }
        }

        /// <summary>
        /// ユーザー名はあっているか。
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        private bool IsloginUserName(String val)
        {
            // Length in Shift_JIS bytes. 128 ASCII letters pass and 129 fail, while 64 two-byte
            // characters reach exactly 128 and pass.
            int len = GetShiftJisCount(val);
            if (len >= 0 && len <= 128)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// パスワードが正しいか。
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        private bool IsLoginPassword(String val)
        {
            // Shares the user name rule exactly. Giving the password a different limit would
            // require its own length test here.
            return IsloginUserName(val);
        }
    }
}
