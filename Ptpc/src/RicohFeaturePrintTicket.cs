/*
 * Reads a print ticket from a stream and stores the current values of a fixed set of job features
 * in nullable enum and string fields. It then strips the root element down to those features.
 * Callers change the fields through the public properties, and GetXmlStream writes them back
 * before returning the serialized ticket. Writing back means rewriting Option name attributes and
 * one text value, and appending user-ID and authentication nodes. Enum member names become option
 * names by adding the namespace prefix that the loaded root element declared, and are parsed back
 * the same way, with Unknown for any text that matches nothing. RemoveFeatures deletes the same
 * feature list from a second ticket instead of keeping it.
 */
using System.Xml;
using System.IO;

namespace Ptpc
{
    /// <summary>
    /// Member names are used verbatim as option text: GetOptionJobRicPrintJob puts _ricohPrefix and
    /// a colon before RicPrintNormal, RicPrintLocked or RicPrintSample, so renaming a member
    /// changes both what is written and what is recognized when reading. Unknown is never written;
    /// it stands for an option name that matched none of the others.
    /// </summary>
    public enum JobRicPrintJob
    {
        RicPrintNormal,
        RicPrintLocked,
        RicPrintSample,
        Unknown
    }
    /// <summary>
    /// Each member other than Unknown drives two features. The ricoh-prefixed direction option
    /// takes the member name itself. JobDuplexAllDocumentsContiguously gets a PSK option: Off
    /// becomes OneSided, both LongEdge members become TwoSidedLongEdge and both ShortEdge members
    /// become TwoSidedShortEdge.
    /// </summary>
    public enum JobDuplexAllDocumentsDirection
    {
        Off,
        LongEdgeLeftOrTop,
        LongEdgeRightOrTop,
        ShortEdgeTopOrLeft,
        ShortEdgeTopOrRight,
        Unknown
    }
    /// <summary>
    /// The explicit values are page counts per sheet and are written as decimal text, so One
    /// becomes "1" and Nine becomes "9". Unknown takes the next implicit value, 10, but is never
    /// written. The parser yields Unknown for any other integer, for example 6.
    /// </summary>
    public enum PagesPerSheet
    {
        One = 1,
        Two = 2,
        Four = 4,
        Nine = 9,
        Unknown
    }
    /// <summary>
    /// The first four members are read and written with _pskPrefix and the last two with
    /// _ricohPrefix. Both mapping methods keep that split, so with prefixes psk and ric,
    /// "ric:RightBottom" reads back as Unknown.
    /// </summary>
    public enum PresentationDirection
    {
        RightBottom,
        BottomRight,
        LeftBottom,
        BottomLeft,
        LeftRightOrTopBottom,    //　左から右へ　または　上から下へ
        RightLeftOrTopBottom,    //　右から左へ　または　上から下へ
        Unknown
    }
    /// <summary>
    /// Read and written with _ricohPrefix as the option of the Border feature nested inside the PSK
    /// N-up feature.
    /// </summary>
    public enum Border
    {
        Off,
        On,
        Unknown
    }
    /// <summary>
    /// The option text for the Booklet member is _ricohPrefix, a colon and "Booklet", the same word
    /// as the enum type name.
    /// </summary>
    public enum Booklet
    {
        Off,
        Booklet,
        Unknown
    }
    /// <summary>
    /// Member names are matched letter for letter against the option text after _ricohPrefix and a
    /// colon, so they must equal the ticket text exactly, case included.
    /// </summary>
    public enum DocumentCollateDistribution
    {
        DonotCollate,
        PrinterCollate,
        ApplicationCollate,
        Unknown
    }
    /// <summary>
    /// The leading underscore is part of each member name and therefore of the option text. _600dpi
    /// is written and matched as _ricohPrefix plus ":_600dpi", even though the feature that holds
    /// it is the PSK PageResolution feature.
    /// </summary>
    public enum PageResolution
    {
        _300dpi,
        _600dpi,
        _1200x600,
        _2400x600,
        _1200dpi,
        Unknown
    }
    /// <summary>
    /// One type serves the four separate features PagePlaneSelectC, M, Y and K, each read and
    /// written on its own with _ricohPrefix. Mapping is by member name, not position, so On coming
    /// before Off has no effect on the text.
    /// </summary>
    public enum PagePlaneSelect
    {
        On,
        Off,
        Unknown
    }
    /// <summary>
    /// The feature is the PSK JobInputBin, but every option here, AUTO included, is written and
    /// matched with _ricohPrefix. AUTO stays upper case in the option text.
    /// </summary>
    public enum JobInputBin
    {
        AUTO,
        Tray1,
        Tray2,
        Tray3,
        Tray4,
        Tray5,
        Tray6,
        Tray7,
        BypassTray,
        LCT,
        Unknown
    }
    /// <summary>
    /// Every real member except SaddleStitchReverse maps to a _pskPrefix option name;
    /// SaddleStitchReverse alone carries _ricohPrefix.
    /// </summary>
    public enum JobStapleAllDocuments
    {
        None,
        StapleTopLeft,
        StapleTopRight,
        StapleDualTop,
        StapleDualLeft,
        StapleDualRight,
        SaddleStitch,
        SaddleStitchReverse,
        Unknown
    }
    /// <summary>
    /// None maps to a _pskPrefix option name and every other real member to a _ricohPrefix one; for
    /// example, Left2 becomes _ricohPrefix plus ":Left2".
    /// </summary>
    public enum JobHolePunch
    {
        None,
        LeftTop,
        Left2,
        Top2,
        Right2,
        Left3,
        Top3,
        Right3,
        Unknown
    }
    /// <summary>
    /// Only ever written, never parsed. The constructor drops any authentication feature from the
    /// incoming ticket, and UpdateXmlDocument adds a nested login-type feature only for UserDefined
    /// or WindowsLoginName.
    /// </summary>
    public enum UserAuthenticationLoginUserNameType
    {
        UserDefined,
        WindowsLoginName,
        Unknown
    }

    /// <summary>
    /// An instance owns one loaded ticket for its whole life. Construction parses the settings and
    /// prunes the document. The property setters change only fields. GetXmlStream applies the
    /// fields to the document and serializes it.
    /// </summary>
    public class RicohFeaturePrintTicket
    {
        //RicohFeaturePrintTicketを構築するためのプリンタードライバのPPDのキーワード
        /*
        RicUserID
        RicPassword
        JobRicPrintJob    RicPrintNormal RicPrintLocked RicPrintSample
        JobDuplexAllDocumentsDirection
        PresentationDirection
        Border
        Booklet
        DocumentCollateDistribution
        PagePlaneSelectC
        PagePlaneSelectM
        PagePlaneSelectY
        PagePlaneSelectK
        UserAuthenticationLoginUserNameType
        */
        //プリントチケットXMLドキュメント
        private XmlDocument _xmldoc_pt;

        //プリントチケットXML名前空間のプレフィックス
        private string _pskPrefix;
        /// <summary>
        /// These fields belong to each ticket and are assigned in its constructor from its own
        /// document. RemoveFeatures also depends on them, so it suits a document that declares the
        /// same prefixes, such as the one the ticket was read from.
        /// </summary>
        private string _psfPrefix;
        /// <summary>
        /// Holds the prefix that the root element declares for the ricoh keyword namespace. Every
        /// ricoh option name is built and compared as this prefix, a colon and a member name, so
        /// attribute values written with any other prefix for that namespace parse as Unknown.
        /// </summary>
        private string _ricohPrefix;
        /// <summary>
        /// The type attribute created in the constructor is placed by namespace URI rather than by
        /// this prefix; the prefix itself is only bound in CreateNamespaceManager.
        /// </summary>
        private string _xsiPrefix;
        /// <summary>
        /// Also used as plain text: the Value template's type attribute gets this prefix followed
        /// by ":string", so with prefix xsd the attribute reads xsd:string.
        /// </summary>
        private string _xsdPrefix;

        //Feature要素のnameオプション前半部分
        private string _featurePrefix;

        //Property要素のユーザー定義のenum値を持つ子ノードValueのひな形
        private XmlElement _defStringValueElement;

        //ユーザ認証Option要素のひな形
        private XmlElement _psfOptionElement;

        //構築に必要な情報
        private string _ricUserID;
        /// <summary>
        /// Written as a RicPassword scored property only when the job type maps to RicPrintLocked;
        /// normal and sample jobs never include it.
        /// </summary>
        private string _ricPassword;
        /// <summary>
        /// The nullable fields from here on hold null when the ticket lacked the feature and
        /// Unknown when its option text matched no member. In both cases UpdateXmlDocument leaves
        /// the loaded option name as it was: a lifted comparison with null is false for every
        /// member, so the mapping falls through to "Unknown". Pages per sheet is handled
        /// differently; see GetOptionPagesPerSheet.
        /// </summary>
        private JobRicPrintJob? _jobRicPrintJob;
        /// <summary>
        /// One field drives both duplex features, so the direction and the contiguous duplex option
        /// are always derived from the same value when written.
        /// </summary>
        private JobDuplexAllDocumentsDirection? _jobDuplexAllDocumentsDirection;
        /// <summary>
        /// Parsed from the text inside the N-up option's scored-property Value element rather than
        /// from an option name attribute.
        /// </summary>
        private PagesPerSheet? _pagesPerSheet;
        /// <summary>
        /// Presentation direction and border come from Features nested inside the N-up Feature, not
        /// from top-level features.
        /// </summary>
        private PresentationDirection? _presentationDirection;
        private Border? _border;
        private Booklet? _booklet;
        private DocumentCollateDistribution? _documentCollateDistribution;
        private PageResolution? _pageResolution;
        /// <summary>
        /// GetCurrentSettings never reads this, so it stays null unless a caller sets it, and then
        /// no nested login-type feature is added.
        /// </summary>
        private UserAuthenticationLoginUserNameType? _userAuthenticationLoginUserNameType;
        /// <summary>
        /// Written as the LoginUserName scored property on every update, whatever the login type.
        /// </summary>
        private string _loginUserName;
        private string _loginPassword;
        /// <summary>
        /// The four plane fields are independent. Their declaration order (C, Y, M, K) differs from
        /// the C, M, Y, K order in which the constructor puts the features back, and none of the
        /// code shown depends on either order.
        /// </summary>
        private PagePlaneSelect? _pagePlaneSelectC;
        private PagePlaneSelect? _pagePlaneSelectY;
        private PagePlaneSelect? _pagePlaneSelectM;
        private PagePlaneSelect? _pagePlaneSelectK;
        /// <summary>
        /// Input bin, staple and hole punch are top-level PSK features whose option names mix PSK
        /// and ricoh prefixes, as set out on their enums.
        /// </summary>
        private JobInputBin? _jobInputBin;
        private JobStapleAllDocuments? _jobStapleAllDocuments;
        private JobHolePunch? _jobHolePunch;
        /// <summary>
        /// The public properties from here on pass straight through to the fields. Setting one
        /// changes nothing in the XML until GetXmlStream runs UpdateXmlDocument. Reading one
        /// returns what the constructor parsed or the last value set.
        /// </summary>
        public string _RicUserId
        {
            get
            {
                return _ricUserID;
            }
            set
            {
                _ricUserID = value;
            }
        }
        /// <summary>
        /// Only used for locked jobs; see the RicPassword handling in UpdateXmlDocument.
        /// </summary>
        public string _RicPassword
        {
            get
            {
                return _ricPassword;
            }
            set
            {
                _ricPassword = value;
            }
        }
        /// <summary>
        /// Setting Unknown or null keeps whatever job type option the loaded ticket had, and then
        /// no RicUserID property is added either.
        /// </summary>
        public JobRicPrintJob? _JobRicPrintJob
        {
            get
            {
                return _jobRicPrintJob;
            }
            set
            {
                _jobRicPrintJob = value;
            }
        }
        public JobDuplexAllDocumentsDirection? _JobDuplexAllDocumentsDirection
        {
            get
            {
                return _jobDuplexAllDocumentsDirection;
            }
            set
            {
                _jobDuplexAllDocumentsDirection = value;
            }
        }
        public PagesPerSheet? _PagesPerSheet
        {
            get
            {
                return _pagesPerSheet;
            }
            set
            {
                _pagesPerSheet = value;
            }
        }
        public PresentationDirection? _PresentationDirection
        {
            get
            {
                return _presentationDirection;
            }
            set
            {
                _presentationDirection = value;
            }
        }
        public Border? _Border
        {
            get
            {
                return _border;
            }
            set
            {
                _border = value;
            }
        }
        public Booklet? _Booklet
        {
            get
            {
                return _booklet;
            }
            set
            {
                _booklet = value;
            }
        }
        public DocumentCollateDistribution? _DocumentCollateDistribution
        {
            get
            {
                return _documentCollateDistribution;
            }
            set
            {
                _documentCollateDistribution = value;
            }
        }
        public PageResolution? _PageResolution
        {
            get
            {
                return _pageResolution;
            }
            set
            {
                _pageResolution = value;
            }
        }
        public UserAuthenticationLoginUserNameType? _UserAuthenticationLoginUserNameType
        {
            get
            {
                return _userAuthenticationLoginUserNameType;
            }
            set
            {
                _userAuthenticationLoginUserNameType = value;
            }
        }
        public string _LoginUserName
        {
            get
            {
                return _loginUserName;
            }
            set
            {
                _loginUserName = value;
            }
        }
        public string _LoginPassword
        {
            get
            {
                return _loginPassword;
            }
            set
            {
                _loginPassword = value;
            }
        }
        public PagePlaneSelect? _PagePlaneSelectC
        {
            get
            {
                return _pagePlaneSelectC;
            }
            set
            {
                _pagePlaneSelectC = value;
            }
        }
        public PagePlaneSelect? _PagePlaneSelectY
        {
            get
            {
                return _pagePlaneSelectY;
            }
            set
            {
                _pagePlaneSelectY = value;
            }
        }
        public PagePlaneSelect? _PagePlaneSelectM
        {
            get
            {
                return _pagePlaneSelectM;
            }
            set
            {
                _pagePlaneSelectM = value;
            }
        }
        public PagePlaneSelect? _PagePlaneSelectK
        {
            get
            {
                return _pagePlaneSelectK;
            }
            set
            {
                _pagePlaneSelectK = value;
            }
        }
        public JobInputBin? _JobInputBin
        {
            get
            {
                return _jobInputBin;
            }
            set
            {
                _jobInputBin = value;
            }
        }
        public JobStapleAllDocuments? _JobStapleAllDocuments
        {
            get
            {
                return _jobStapleAllDocuments;
            }
            set
            {
                _jobStapleAllDocuments = value;
            }
        }
        public JobHolePunch? _JobHolePunch
        {
            get
            {
                return _jobHolePunch;
            }
            set
            {
                _jobHolePunch = value;
            }
        }

        #region Option
        /// <summary>
        /// Compares the option text with _ricohPrefix, a colon and each member name in turn. With
        /// prefix ric, "ric:RicPrintLocked" gives RicPrintLocked, while "RicPrintLocked" without a
        /// prefix, or with another prefix, gives Unknown. A null value equals none of the built
        /// strings and also gives Unknown.
        /// </summary>
        private JobRicPrintJob GetOptionJobRicPrintJob(string value)
        {
            string prefix = _ricohPrefix + ":";
            // Adding an enum to a string calls its ToString, which gives the member name, so this
            // builds the same text the reverse method writes.
            if (prefix + JobRicPrintJob.RicPrintNormal == value)
                return JobRicPrintJob.RicPrintNormal;
            else if (prefix + JobRicPrintJob.RicPrintLocked == value)
                return JobRicPrintJob.RicPrintLocked;
            else if (prefix + JobRicPrintJob.RicPrintSample == value)
                return JobRicPrintJob.RicPrintSample;
            else
                return JobRicPrintJob.Unknown;
        }

        /// <summary>
        /// Returns the ricoh-prefixed member name for the three real job types and the bare text
        /// "Unknown" for anything else, null included. The bare "Unknown" has no prefix and colon,
        /// so it cannot equal a real option name, and UpdateXmlDocument uses it as the marker to
        /// skip writing.
        /// </summary>
        private string GetOptionJobRicPrintJob(JobRicPrintJob? value)
        {
            string prefix = _ricohPrefix + ":";
            if (JobRicPrintJob.RicPrintNormal == value)
                return prefix + JobRicPrintJob.RicPrintNormal;
            else if (JobRicPrintJob.RicPrintLocked == value)
                return prefix + JobRicPrintJob.RicPrintLocked;
            else if (JobRicPrintJob.RicPrintSample == value)
                return prefix + JobRicPrintJob.RicPrintSample;
            else
                return JobRicPrintJob.Unknown.ToString();
        }

        /// <summary>
        /// Follows the same lookup pattern as the job type parser. Only the ricoh direction feature
        /// is parsed; the contiguous PSK duplex option is never read back.
        /// </summary>
        private JobDuplexAllDocumentsDirection GetOptionJobDuplexAllDocumentsDirection(string value)
        {
            string prefix = _ricohPrefix + ":";
            if (prefix + JobDuplexAllDocumentsDirection.Off == value)
                return JobDuplexAllDocumentsDirection.Off;
            else if (prefix + JobDuplexAllDocumentsDirection.LongEdgeLeftOrTop == value)
                return JobDuplexAllDocumentsDirection.LongEdgeLeftOrTop;
            else if (prefix + JobDuplexAllDocumentsDirection.LongEdgeRightOrTop == value)
                return JobDuplexAllDocumentsDirection.LongEdgeRightOrTop;
            else if (prefix + JobDuplexAllDocumentsDirection.ShortEdgeTopOrLeft == value)
                return JobDuplexAllDocumentsDirection.ShortEdgeTopOrLeft;
            else if (prefix + JobDuplexAllDocumentsDirection.ShortEdgeTopOrRight == value)
                return JobDuplexAllDocumentsDirection.ShortEdgeTopOrRight;
            else
                return JobDuplexAllDocumentsDirection.Unknown;
        }

        /// <summary>
        /// Writes the direction member with _ricohPrefix. Its Unknown result is the same text as
        /// the contiguous mapping's, so the caller can test both against one string.
        /// </summary>
        private string GetOptionJobDuplexAllDocumentsDirection(JobDuplexAllDocumentsDirection? value)
        {
            string prefix = _ricohPrefix + ":";
            if (JobDuplexAllDocumentsDirection.Off == value)
                return prefix + JobDuplexAllDocumentsDirection.Off;
            else if (JobDuplexAllDocumentsDirection.LongEdgeLeftOrTop == value)
                return prefix + JobDuplexAllDocumentsDirection.LongEdgeLeftOrTop;
            else if (JobDuplexAllDocumentsDirection.LongEdgeRightOrTop == value)
                return prefix + JobDuplexAllDocumentsDirection.LongEdgeRightOrTop;
            else if (JobDuplexAllDocumentsDirection.ShortEdgeTopOrLeft == value)
                return prefix + JobDuplexAllDocumentsDirection.ShortEdgeTopOrLeft;
            else if (JobDuplexAllDocumentsDirection.ShortEdgeTopOrRight == value)
                return prefix + JobDuplexAllDocumentsDirection.ShortEdgeTopOrRight;
            else
                return JobDuplexAllDocumentsDirection.Unknown.ToString();
        }

        /// <summary>
        /// Collapses the five-valued direction into three PSK options. With prefix psk, Off gives
        /// "psk:OneSided", both LongEdge members give "psk:TwoSidedLongEdge" and both ShortEdge
        /// members give "psk:TwoSidedShortEdge". Null and Unknown give "Unknown".
        /// </summary>
        private string GetOptionJobDuplexAllDocumentsContiguously(JobDuplexAllDocumentsDirection? value)
        {
            string prefix = _pskPrefix + ":";
            if (JobDuplexAllDocumentsDirection.Off == value)
                return prefix + "OneSided";
            else if (JobDuplexAllDocumentsDirection.LongEdgeLeftOrTop == value ||
                     JobDuplexAllDocumentsDirection.LongEdgeRightOrTop == value)
                return prefix + "TwoSidedLongEdge";
            else if (JobDuplexAllDocumentsDirection.ShortEdgeTopOrLeft == value ||
                     JobDuplexAllDocumentsDirection.ShortEdgeTopOrRight == value)
                return prefix + "TwoSidedShortEdge";
            else
                return JobDuplexAllDocumentsDirection.Unknown.ToString();
        }

        /// <summary>
        /// Parses the text as an integer and picks the member with that count. The text is parsed
        /// again for each comparison, with the same result each time. Surrounding whitespace is
        /// accepted, so " 4 " gives Four. Text that is not an integer, such as an empty string or
        /// "two", makes int.Parse throw FormatException, which leaves the constructor. The nullable
        /// return type never carries null here.
        /// </summary>
        private PagesPerSheet? GetOptionPagesPerSheet(string value)
        {
            PagesPerSheet pagesPerSheet;
            if (1 == int.Parse(value))
                pagesPerSheet = PagesPerSheet.One;
            else if (2 == int.Parse(value))
                pagesPerSheet = PagesPerSheet.Two;
            else if (4 == int.Parse(value))
                pagesPerSheet = PagesPerSheet.Four;
            else if (9 == int.Parse(value))
                pagesPerSheet = PagesPerSheet.Nine;
            else
                pagesPerSheet = PagesPerSheet.Unknown;

            return pagesPerSheet;
        }

        /// <summary>
        /// Null returns null and the four counts return their numeric text; for example, Four gives
        /// "4". Only Unknown gives "Unknown". A null result does not equal "Unknown", so the caller
        /// passes it on to the text node instead of skipping it.
        /// </summary>
        private string GetOptionPagesPerSheet(PagesPerSheet? value)
        {
            if (value == null)
                return null;

            if (PagesPerSheet.One == value.Value)
                return ((int)PagesPerSheet.One).ToString();
            else if (PagesPerSheet.Two == value.Value)
                return ((int)PagesPerSheet.Two).ToString();
            else if (PagesPerSheet.Four == value.Value)
                return ((int)PagesPerSheet.Four).ToString();
            else if (PagesPerSheet.Nine == value.Value)
                return ((int)PagesPerSheet.Nine).ToString();
            else
                return PagesPerSheet.Unknown.ToString();
        }

        /// <summary>
        /// Accepts only _pskPrefix for the four corner orderings and only _ricohPrefix for the
        /// other two, mirroring the writer below. With prefixes psk and ric, "psk:BottomLeft" gives
        /// BottomLeft and "ric:BottomLeft" gives Unknown.
        /// </summary>
        private PresentationDirection GetOptionPresentationDirection(string value)
        {
            string prefixpsk = _pskPrefix + ":";
            string prefixric = _ricohPrefix + ":";
            if (prefixpsk + PresentationDirection.RightBottom == value)
                return PresentationDirection.RightBottom;
            else if (prefixpsk + PresentationDirection.BottomRight == value)
                return PresentationDirection.BottomRight;
            else if (prefixpsk + PresentationDirection.LeftBottom == value)
                return PresentationDirection.LeftBottom;
            else if (prefixpsk + PresentationDirection.BottomLeft == value)
                return PresentationDirection.BottomLeft;
            else if (prefixric + PresentationDirection.LeftRightOrTopBottom == value)
                return PresentationDirection.LeftRightOrTopBottom;
            else if (prefixric + PresentationDirection.RightLeftOrTopBottom == value)
                return PresentationDirection.RightLeftOrTopBottom;
            else
                return PresentationDirection.Unknown;
        }

        /// <summary>
        /// Builds the option text with the same prefix split the parser expects, so a value read
        /// and written unchanged comes back as identical text.
        /// </summary>
        private string GetOptionPresentationDirection(PresentationDirection? value)
        {
            string prefixpsk = _pskPrefix + ":";
            string prefixric = _ricohPrefix + ":";
            if (PresentationDirection.RightBottom == value)
                return prefixpsk + PresentationDirection.RightBottom;
            else if (PresentationDirection.BottomRight == value)
                return prefixpsk + PresentationDirection.BottomRight;
            else if (PresentationDirection.LeftBottom == value)
                return prefixpsk + PresentationDirection.LeftBottom;
            else if (PresentationDirection.BottomLeft == value)
                return prefixpsk + PresentationDirection.BottomLeft;
            else if (PresentationDirection.LeftRightOrTopBottom == value)
                return prefixric + PresentationDirection.LeftRightOrTopBottom;
            else if (PresentationDirection.RightLeftOrTopBottom == value)
                return prefixric + PresentationDirection.RightLeftOrTopBottom;
            else
                return PresentationDirection.Unknown.ToString();
        }

        /// <summary>
        /// Off and On are matched with _ricohPrefix; anything else, including a PSK-prefixed value,
        /// gives Unknown.
        /// </summary>
        private Border GetOptionBorder(string value)
        {
            string prefix = _ricohPrefix + ":";
            if (prefix + Border.Off == value)
                return Border.Off;
            else if (prefix + Border.On == value)
                return Border.On;
            else
                return Border.Unknown;
        }

        private string GetOptionBorder(Border? value)
        {
            string prefix = _ricohPrefix + ":";
            if (Border.Off == value)
                return prefix + Border.Off;
            else if (Border.On == value)
                return prefix + Border.On;
            else
                return Border.Unknown.ToString();
        }

        /// <summary>
        /// With prefix ric, "ric:Booklet" gives Booklet and "ric:Off" gives Off; any other text
        /// gives Unknown.
        /// </summary>
        private Booklet GetOptionBooklet(string value)
        {
            string prefix = _ricohPrefix + ":";
            if (prefix + Booklet.Off == value)
                return Booklet.Off;
            else if (prefix + Booklet.Booklet == value)
                return Booklet.Booklet;
            else
                return Booklet.Unknown;
        }

        private string GetOptionBooklet(Booklet? value)
        {
            string prefix = _ricohPrefix + ":";
            if (Booklet.Off == value)
                return prefix + Booklet.Off;
            else if (Booklet.Booklet == value)
                return prefix + Booklet.Booklet;
            else
                return Booklet.Unknown.ToString();
        }

        /// <summary>
        /// Three collate modes are matched with _ricohPrefix, and any other text gives Unknown.
        /// </summary>
        private DocumentCollateDistribution GetOptionDocumentCollateDistribution(string value)
        {
            string prefix = _ricohPrefix + ":";
            if (prefix + DocumentCollateDistribution.DonotCollate == value)
                return DocumentCollateDistribution.DonotCollate;
            else if (prefix + DocumentCollateDistribution.PrinterCollate == value)
                return DocumentCollateDistribution.PrinterCollate;
            else if (prefix + DocumentCollateDistribution.ApplicationCollate == value)
                return DocumentCollateDistribution.ApplicationCollate;
            else
                return DocumentCollateDistribution.Unknown;
        }

        private string GetOptionDocumentCollateDistribution(DocumentCollateDistribution? value)
        {
            string prefix = _ricohPrefix + ":";
            if (DocumentCollateDistribution.DonotCollate == value)
                return prefix + DocumentCollateDistribution.DonotCollate;
            else if (DocumentCollateDistribution.PrinterCollate == value)
                return prefix + DocumentCollateDistribution.PrinterCollate;
            else if (DocumentCollateDistribution.ApplicationCollate == value)
                return prefix + DocumentCollateDistribution.ApplicationCollate;
            else
                return DocumentCollateDistribution.Unknown.ToString();
        }

        /// <summary>
        /// Matches _ricohPrefix plus the underscore-led member name, so "ric:_1200dpi" gives
        /// _1200dpi while "ric:1200dpi" gives Unknown.
        /// </summary>
        private PageResolution GetOptionPageResolution(string value)
        {
            string prefix = _ricohPrefix + ":";
            if (prefix + PageResolution._300dpi == value)
                return PageResolution._300dpi;
            else if (prefix + PageResolution._600dpi == value)
                return PageResolution._600dpi;
            else if (prefix + PageResolution._1200x600 == value)
                return PageResolution._1200x600;
            else if (prefix + PageResolution._2400x600 == value)
                return PageResolution._2400x600;
            else if (prefix + PageResolution._1200dpi == value)
                return PageResolution._1200dpi;
            else
                return PageResolution.Unknown;
        }

        /// <summary>
        /// Writes the underscore-led member name after _ricohPrefix, the same text the parser
        /// accepts.
        /// </summary>
        private string GetOptionPageResolution(PageResolution? value)
        {
            string prefix = _ricohPrefix + ":";
            if (PageResolution._300dpi == value)
                return prefix + PageResolution._300dpi;
            else if (PageResolution._600dpi == value)
                return prefix + PageResolution._600dpi;
            else if (PageResolution._1200x600 == value)
                return prefix + PageResolution._1200x600;
            else if (PageResolution._2400x600 == value)
                return prefix + PageResolution._2400x600;
            else if (PageResolution._1200dpi == value)
                return prefix + PageResolution._1200dpi;
            else
                return PageResolution.Unknown.ToString();
        }

        /// <summary>
        /// Has no parser counterpart, because the incoming ticket's authentication data is dropped
        /// by the constructor.
        /// </summary>
        private string GetOptionUserAuthenticationLoginUserNameType(UserAuthenticationLoginUserNameType? value)
        {
            string prefix = _ricohPrefix + ":";
            if (UserAuthenticationLoginUserNameType.UserDefined == value)
                return prefix + UserAuthenticationLoginUserNameType.UserDefined;
            else if (UserAuthenticationLoginUserNameType.WindowsLoginName == value)
                return prefix + UserAuthenticationLoginUserNameType.WindowsLoginName;
            else
                return UserAuthenticationLoginUserNameType.Unknown.ToString();
        }

        /// <summary>
        /// Returns the text "Unknown" for null and Unknown. That is the same string
        /// Booklet.Unknown.ToString() gives, and UpdateXmlDocument compares against that string in
        /// the four plane blocks.
        /// </summary>
        private string GetOptionPagePlaneSelect(PagePlaneSelect? value)
        {
            string prefix = _ricohPrefix + ":";
            if (PagePlaneSelect.Off == value)
                return prefix + PagePlaneSelect.Off;
            else if (PagePlaneSelect.On == value)
                return prefix + PagePlaneSelect.On;
            else
                return PagePlaneSelect.Unknown.ToString();
        }

        /// <summary>
        /// On and Off are matched with _ricohPrefix; any other text, or text with another prefix,
        /// gives Unknown.
        /// </summary>
        private PagePlaneSelect GetOptionPagePlaneSelect(string value)
        {
            string prefix = _ricohPrefix + ":";
            if (prefix + PagePlaneSelect.Off == value)
                return PagePlaneSelect.Off;
            else if (prefix + PagePlaneSelect.On == value)
                return PagePlaneSelect.On;
            else
                return PagePlaneSelect.Unknown;
        }

        /// <summary>
        /// Every real bin is written with _ricohPrefix, for example Tray3 as _ricohPrefix plus
        /// ":Tray3", inside the PSK JobInputBin feature.
        /// </summary>
        private string GetOptionJobInputBin(JobInputBin? value)
        {
            string prefix = _ricohPrefix + ":";
            if (JobInputBin.AUTO == value)
                return prefix + JobInputBin.AUTO;
            else if (JobInputBin.Tray1 == value)
                return prefix + JobInputBin.Tray1;
            else if (JobInputBin.Tray2 == value)
                return prefix + JobInputBin.Tray2;
            else if (JobInputBin.Tray3 == value)
                return prefix + JobInputBin.Tray3;
            else if (JobInputBin.Tray4 == value)
                return prefix + JobInputBin.Tray4;
            else if (JobInputBin.Tray5 == value)
                return prefix + JobInputBin.Tray5;
            else if (JobInputBin.Tray6 == value)
                return prefix + JobInputBin.Tray6;
            else if (JobInputBin.Tray7 == value)
                return prefix + JobInputBin.Tray7;
            else if (JobInputBin.BypassTray == value)
                return prefix + JobInputBin.BypassTray;
            else if (JobInputBin.LCT == value)
                return prefix + JobInputBin.LCT;
            else
                return JobInputBin.Unknown.ToString();
        }

        /// <summary>
        /// Requires _ricohPrefix even though the feature name itself carries _pskPrefix, so a
        /// PSK-prefixed bin option parses as Unknown.
        /// </summary>
        private JobInputBin GetOptionJobInputBin(string value)
        {
            string prefix = _ricohPrefix + ":";
            if (prefix + JobInputBin.AUTO == value)
                return JobInputBin.AUTO;
            else if (prefix + JobInputBin.Tray1 == value)
                return JobInputBin.Tray1;
            else if (prefix + JobInputBin.Tray2 == value)
                return JobInputBin.Tray2;
            else if (prefix + JobInputBin.Tray3 == value)
                return JobInputBin.Tray3;
            else if (prefix + JobInputBin.Tray4 == value)
                return JobInputBin.Tray4;
            else if (prefix + JobInputBin.Tray5 == value)
                return JobInputBin.Tray5;
            else if (prefix + JobInputBin.Tray6 == value)
                return JobInputBin.Tray6;
            else if (prefix + JobInputBin.Tray7 == value)
                return JobInputBin.Tray7;
            else if (prefix + JobInputBin.BypassTray == value)
                return JobInputBin.BypassTray;
            else if (prefix + JobInputBin.LCT == value)
                return JobInputBin.LCT;
            else
                return JobInputBin.Unknown;
        }

        /// <summary>
        /// Uses two prefixes. With prefixes psk and ric, StapleDualLeft goes out as
        /// "psk:StapleDualLeft" and SaddleStitchReverse as "ric:SaddleStitchReverse".
        /// </summary>
        private string GetOptionJobStapleAllDocuments(JobStapleAllDocuments? value)
        {
            string prefix = _pskPrefix + ":";
            string prefix_ric = _ricohPrefix + ":";
            if (JobStapleAllDocuments.None == value)
                return prefix + JobStapleAllDocuments.None;
            else if (JobStapleAllDocuments.StapleTopLeft == value)
                return prefix + JobStapleAllDocuments.StapleTopLeft;
            else if (JobStapleAllDocuments.StapleTopRight == value)
                return prefix + JobStapleAllDocuments.StapleTopRight;
            else if (JobStapleAllDocuments.StapleDualTop == value)
                return prefix + JobStapleAllDocuments.StapleDualTop;
            else if (JobStapleAllDocuments.StapleDualLeft == value)
                return prefix + JobStapleAllDocuments.StapleDualLeft;
            else if (JobStapleAllDocuments.StapleDualRight == value)
                return prefix + JobStapleAllDocuments.StapleDualRight;
            else if (JobStapleAllDocuments.SaddleStitch == value)
                return prefix + JobStapleAllDocuments.SaddleStitch;
            else if (JobStapleAllDocuments.SaddleStitchReverse == value)
                return prefix_ric + JobStapleAllDocuments.SaddleStitchReverse;
            else
                return JobStapleAllDocuments.Unknown.ToString();
        }

        /// <summary>
        /// The prefix checks mirror the writer, so each value is recognized only with the prefix
        /// the writer would use for it.
        /// </summary>
        private JobStapleAllDocuments GetOptionJobStapleAllDocuments(string value)
        {
            string prefix = _pskPrefix + ":";
            string prefix_ric = _ricohPrefix + ":";
            if (prefix + JobStapleAllDocuments.None == value)
                return JobStapleAllDocuments.None;
            else if (prefix + JobStapleAllDocuments.StapleTopLeft == value)
                return JobStapleAllDocuments.StapleTopLeft;
            else if (prefix + JobStapleAllDocuments.StapleTopRight == value)
                return JobStapleAllDocuments.StapleTopRight;
            else if (prefix + JobStapleAllDocuments.StapleDualTop == value)
                return JobStapleAllDocuments.StapleDualTop;
            else if (prefix + JobStapleAllDocuments.StapleDualLeft == value)
                return JobStapleAllDocuments.StapleDualLeft;
            else if (prefix + JobStapleAllDocuments.StapleDualRight == value)
                return JobStapleAllDocuments.StapleDualRight;
            else if (prefix + JobStapleAllDocuments.SaddleStitch == value)
                return JobStapleAllDocuments.SaddleStitch;
            else if (prefix_ric + JobStapleAllDocuments.SaddleStitchReverse == value)
                return JobStapleAllDocuments.SaddleStitchReverse;
            else
                return JobStapleAllDocuments.Unknown;
        }

        /// <summary>
        /// None goes out with _pskPrefix; each punch position goes out with _ricohPrefix, for
        /// example Top3 as _ricohPrefix plus ":Top3".
        /// </summary>
        private string GetOptionJobHolePunch(JobHolePunch? value)
        {
            string prefix = _pskPrefix + ":";
            string prefix_ric = _ricohPrefix + ":";
            if (JobHolePunch.None == value)
                return prefix + JobHolePunch.None;
            else if (JobHolePunch.LeftTop == value)
                return prefix_ric + JobHolePunch.LeftTop;
            else if (JobHolePunch.Left2 == value)
                return prefix_ric + JobHolePunch.Left2;
            else if (JobHolePunch.Top2 == value)
                return prefix_ric + JobHolePunch.Top2;
            else if (JobHolePunch.Right2 == value)
                return prefix_ric + JobHolePunch.Right2;
            else if (JobHolePunch.Left3 == value)
                return prefix_ric + JobHolePunch.Left3;
            else if (JobHolePunch.Top3 == value)
                return prefix_ric + JobHolePunch.Top3;
            else if (JobHolePunch.Right3 == value)
                return prefix_ric + JobHolePunch.Right3;
            else
                return JobHolePunch.Unknown.ToString();
        }

        /// <summary>
        /// Mirrors the writer's prefixes, so "psk:None" gives None but a PSK-prefixed punch
        /// position gives Unknown.
        /// </summary>
        private JobHolePunch GetOptionJobHolePunch(string value)
        {
            string prefix = _pskPrefix + ":";
            string prefix_ric = _ricohPrefix + ":";
            if (prefix + JobHolePunch.None == value)
                return JobHolePunch.None;
            else if (prefix_ric + JobHolePunch.LeftTop == value)
                return JobHolePunch.LeftTop;
            else if (prefix_ric + JobHolePunch.Left2 == value)
                return JobHolePunch.Left2;
            else if (prefix_ric + JobHolePunch.Top2 == value)
                return JobHolePunch.Top2;
            else if (prefix_ric + JobHolePunch.Right2 == value)
                return JobHolePunch.Right2;
            else if (prefix_ric + JobHolePunch.Left3 == value)
                return JobHolePunch.Left3;
            else if (prefix_ric + JobHolePunch.Top3 == value)
                return JobHolePunch.Top3;
            else if (prefix_ric + JobHolePunch.Right3 == value)
                return JobHolePunch.Right3;
            else
                return JobHolePunch.Unknown;
        }
        #endregion

        /// <summary>
        /// Each prefix read from the ticket is bound to its namespace URI so that XPath queries
        /// built with those prefixes resolve. The prefix fields must already be set, and this
        /// holds once the constructor has read them.
        /// </summary>
        private XmlNamespaceManager CreateNamespaceManager(XmlNameTable nameTable)
        {
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(nameTable);
            // Binding prefix to URI lets element steps in XPath match by namespace, whatever
            // prefix an element uses. The prefixed text inside the @name='...' predicates is
            // compared as a plain string, however, and is not resolved.
            nsmgr.AddNamespace(_pskPrefix, "http://schemas.microsoft.com/windows/2003/08/printing/printschemakeywords");
            nsmgr.AddNamespace(_psfPrefix, "http://schemas.microsoft.com/windows/2003/08/printing/printschemaframework");
            nsmgr.AddNamespace(_ricohPrefix, "http://schemas.ricoh.com/2007/printing/keywords");
            nsmgr.AddNamespace(_xsiPrefix, "http://www.w3.org/2001/XMLSchema-instance");
            nsmgr.AddNamespace(_xsdPrefix, "http://www.w3.org/2001/XMLSchema");
            return nsmgr;
        }

        /// <summary>
        /// Loads the whole ticket from the stream. It then reads the root's prefix for each of five
        /// namespaces, builds the XPath stem and two element templates, and parses the current
        /// settings. Last, it strips the root down to the job features this class manages.
        /// </summary>
        public RicohFeaturePrintTicket(Stream pt_stream)
        {
            //プリントチケット読み込み
            _xmldoc_pt = new XmlDocument();
            // Whitespace text nodes are kept so the saved ticket keeps its layout. They are also
            // children of the root, so the clearing loop below removes them along with everything
            // else.
            _xmldoc_pt.PreserveWhitespace = true;
            _xmldoc_pt.Load(pt_stream);

            //必要なプリントチケットのプレフィックスを得る
            _pskPrefix = _xmldoc_pt.DocumentElement.GetPrefixOfNamespace("http://schemas.microsoft.com/windows/2003/08/printing/printschemakeywords");
            // GetPrefixOfNamespace on the root sees only declarations in scope at the root, so a
            // namespace declared only on an inner element is not found here.
            _psfPrefix = _xmldoc_pt.DocumentElement.GetPrefixOfNamespace("http://schemas.microsoft.com/windows/2003/08/printing/printschemaframework");
            _ricohPrefix = _xmldoc_pt.DocumentElement.GetPrefixOfNamespace("http://schemas.ricoh.com/2007/printing/keywords");
            _xsiPrefix = _xmldoc_pt.DocumentElement.GetPrefixOfNamespace("http://www.w3.org/2001/XMLSchema-instance");
            _xsdPrefix = _xmldoc_pt.DocumentElement.GetPrefixOfNamespace("http://www.w3.org/2001/XMLSchema");

            // With psf prefix psf, this is /psf:PrintTicket/psf:Feature[@name=' and callers append
            // a prefixed feature name and ']. Appending "psk:JobInputBin']" gives
            // /psf:PrintTicket/psf:Feature[@name='psk:JobInputBin'], which matches only a
            // top-level Feature whose name attribute has exactly that text.
            _featurePrefix = "/" + _psfPrefix + ":PrintTicket/" + _psfPrefix + ":Feature[@name='";

            // Template for string values. It is never inserted itself; each use clones it and then
            // adds text, so the template stays without children.
            _defStringValueElement = _xmldoc_pt.CreateElement(_psfPrefix + ":Value", "http://schemas.microsoft.com/windows/2003/08/printing/printschemaframework");
            // The type attribute is placed in the XML Schema-instance namespace. Its value is
            // _xsdPrefix followed by ":string".
            _defStringValueElement.SetAttribute("type", "http://www.w3.org/2001/XMLSchema-instance", _xsdPrefix + ":string");
            // An empty Option template, cloned when the login-type feature is built.
            _psfOptionElement = _xmldoc_pt.CreateElement(_psfPrefix + ":Option", "http://schemas.microsoft.com/windows/2003/08/printing/printschemaframework");

            // XmlNamespaceManager インスタンスを生成
            XmlNamespaceManager nsmgr = CreateNamespaceManager(_xmldoc_pt.NameTable);
            
            //プリントチケットから現在の設定値を取得して格納
            GetCurrentSettings(nsmgr);

            //ジョブ固有の領域のクリア
            //Ricohセキュリティ印刷およびSamplePrintがあるため
            //プリントチケットxmlから
            //RIC-STAMP印刷, テナント情報, ジョブ用文書保管, ユーザー定義関連
            //に属するノードを行儀よく削除するのは困難。
            //Ricohのドライバの制約から
            //"認証情報_RICOH"
            //"コレート – プリンター_PSK", "コレート – アプリケーション_PSK"
            //を指定することもないので
            //ここではこれらのノードを含めて
            //ジョブ固有の領域にあるノードを削除することとする。
            
            XmlNode jobRicPrintJob           = _xmldoc_pt.DocumentElement.SelectSingleNode(_featurePrefix + _ricohPrefix + ":JobRicPrintJob']", nsmgr);
            // Each query returns the first matching top-level feature or null. A removed node
            // still belongs to this document, so it can be appended back after the loop below
            // empties the root.
            XmlNode jobDuplexAllDocumentsDir = _xmldoc_pt.DocumentElement.SelectSingleNode(_featurePrefix + _ricohPrefix + ":JobDuplexAllDocumentsDirection']", nsmgr);
            XmlNode jobDupContiguously       = _xmldoc_pt.DocumentElement.SelectSingleNode(_featurePrefix + _pskPrefix + ":JobDuplexAllDocumentsContiguously']", nsmgr);
            XmlNode jobNUpAllContiguously    = _xmldoc_pt.DocumentElement.SelectSingleNode(_featurePrefix + _pskPrefix + ":JobNUpAllDocumentsContiguously']", nsmgr);
            XmlNode jobBooklet               = _xmldoc_pt.DocumentElement.SelectSingleNode(_featurePrefix + _ricohPrefix + ":JobBooklet']", nsmgr);
            XmlNode docCollateDistribution   = _xmldoc_pt.DocumentElement.SelectSingleNode(_featurePrefix + _ricohPrefix + ":DocumentCollateDistribution']", nsmgr);
            XmlNode pageResolution           = _xmldoc_pt.DocumentElement.SelectSingleNode(_featurePrefix + _pskPrefix + ":PageResolution']", nsmgr);
            XmlNode pagePlaneC               = _xmldoc_pt.DocumentElement.SelectSingleNode(_featurePrefix + _ricohPrefix + ":PagePlaneSelectC']", nsmgr);
            XmlNode pagePlaneM               = _xmldoc_pt.DocumentElement.SelectSingleNode(_featurePrefix + _ricohPrefix + ":PagePlaneSelectM']", nsmgr);
            XmlNode pagePlaneY               = _xmldoc_pt.DocumentElement.SelectSingleNode(_featurePrefix + _ricohPrefix + ":PagePlaneSelectY']", nsmgr);
            XmlNode pagePlaneK               = _xmldoc_pt.DocumentElement.SelectSingleNode(_featurePrefix + _ricohPrefix + ":PagePlaneSelectK']", nsmgr);
            XmlNode jobInputBin              = _xmldoc_pt.DocumentElement.SelectSingleNode(_featurePrefix + _pskPrefix + ":JobInputBin']", nsmgr);
            XmlNode jobStapleAllDocuments    = _xmldoc_pt.DocumentElement.SelectSingleNode(_featurePrefix + _pskPrefix + ":JobStapleAllDocuments']", nsmgr);
            XmlNode jobHolePunch             = _xmldoc_pt.DocumentElement.SelectSingleNode(_featurePrefix + _pskPrefix + ":JobHolePunch']", nsmgr);
            // Removes every child of the root from last to first, because each removal shifts
            // later indexes down and counting upward would skip nodes. Whitespace, comments and
            // every other feature go, including the ones just captured.
            for (int i = _xmldoc_pt.DocumentElement.ChildNodes.Count; i > 0; i--)
                _xmldoc_pt.DocumentElement.RemoveChild(_xmldoc_pt.DocumentElement.ChildNodes[i - 1]);
            // Captured features are put back in this fixed order rather than their original order.
            // Any feature the input lacked stays absent, and its block in UpdateXmlDocument then
            // finds nothing and changes nothing.
            if (jobRicPrintJob != null)
                _xmldoc_pt.DocumentElement.AppendChild(jobRicPrintJob);
            if (jobDuplexAllDocumentsDir != null)
                _xmldoc_pt.DocumentElement.AppendChild(jobDuplexAllDocumentsDir);
            if (jobDupContiguously != null)
                _xmldoc_pt.DocumentElement.AppendChild(jobDupContiguously);
            if (jobNUpAllContiguously != null)
                _xmldoc_pt.DocumentElement.AppendChild(jobNUpAllContiguously);
            if (jobBooklet != null)
                _xmldoc_pt.DocumentElement.AppendChild(jobBooklet);
            if (docCollateDistribution != null)
                _xmldoc_pt.DocumentElement.AppendChild(docCollateDistribution);
            if (pageResolution != null)
                _xmldoc_pt.DocumentElement.AppendChild(pageResolution);
            if (pagePlaneC != null)
                _xmldoc_pt.DocumentElement.AppendChild(pagePlaneC);
            if (pagePlaneM != null)
                _xmldoc_pt.DocumentElement.AppendChild(pagePlaneM);
            if (pagePlaneY != null)
                _xmldoc_pt.DocumentElement.AppendChild(pagePlaneY);
            if (pagePlaneK != null)
                _xmldoc_pt.DocumentElement.AppendChild(pagePlaneK);
            if (jobInputBin != null)
                _xmldoc_pt.DocumentElement.AppendChild(jobInputBin);
            if (jobStapleAllDocuments != null)
                _xmldoc_pt.DocumentElement.AppendChild(jobStapleAllDocuments);
            if (jobHolePunch != null)
                _xmldoc_pt.DocumentElement.AppendChild(jobHolePunch);
        }

        private void GetCurrentSettings(XmlNamespaceManager namespace_manager)
        {
            _jobRicPrintJob = null;
            // With prefixes psf and ric, the query is
            // /psf:PrintTicket/psf:Feature[@name='ric:JobRicPrintJob']/psf:Option/@name. Its Value
            // is the option name, for example ric:RicPrintSample.
            XmlNode node_ric_job_priv_mode =
                _xmldoc_pt.DocumentElement.SelectSingleNode(_featurePrefix + _ricohPrefix + ":JobRicPrintJob']/" + _psfPrefix + ":Option/@name", namespace_manager);
            if (node_ric_job_priv_mode != null)
                _jobRicPrintJob = GetOptionJobRicPrintJob(node_ric_job_priv_mode.Value);

            _jobDuplexAllDocumentsDirection = null;
            XmlNode node_dpalldocdir =
                _xmldoc_pt.DocumentElement.SelectSingleNode(_featurePrefix + _ricohPrefix + ":JobDuplexAllDocumentsDirection']/" + _psfPrefix + ":Option/@name", namespace_manager);
            if (node_dpalldocdir != null)
                _jobDuplexAllDocumentsDirection = GetOptionJobDuplexAllDocumentsDirection(node_dpalldocdir.Value);

            _pagesPerSheet = null;
            // Pages per sheet comes from the text of the first ScoredProperty Value under the N-up
            // option; for example, "2" gives Two. A Value element with no content has no text node
            // and leaves the field null.
            XmlNode node_pps =
                _xmldoc_pt.DocumentElement.SelectSingleNode(_featurePrefix + _pskPrefix + ":JobNUpAllDocumentsContiguously']/" + _psfPrefix + ":Option/" +
                                                            _psfPrefix + ":ScoredProperty/" + _psfPrefix + ":Value/text()", namespace_manager);
            if (node_pps != null)
                _pagesPerSheet = GetOptionPagesPerSheet(node_pps.Value);

            _presentationDirection = null;
            // Presentation direction and border are Features nested inside the N-up Feature, so
            // their paths pass through it, and both stay null without it.
            XmlNode node_presen =
                _xmldoc_pt.DocumentElement.SelectSingleNode(_featurePrefix + _pskPrefix + ":JobNUpAllDocumentsContiguously']/" + _psfPrefix + ":Feature[@name='" +
                                                            _pskPrefix + ":PresentationDirection']/" + _psfPrefix + ":Option/@name", namespace_manager);
            if (node_presen != null)
                _presentationDirection = GetOptionPresentationDirection(node_presen.Value);

            _border = null;
            XmlNode node_border =
                _xmldoc_pt.DocumentElement.SelectSingleNode(_featurePrefix + _pskPrefix + ":JobNUpAllDocumentsContiguously']/" + _psfPrefix + ":Feature[@name='" +
                                                            _ricohPrefix + ":Border']/" + _psfPrefix + ":Option/@name", namespace_manager);
            if (node_border != null)
                _border = GetOptionBorder(node_border.Value);

            _booklet = null;
            XmlNode node_booklet =
                _xmldoc_pt.DocumentElement.SelectSingleNode(_featurePrefix + _ricohPrefix + ":JobBooklet']/" + _psfPrefix + ":Option/@name", namespace_manager);
            if (node_booklet != null)
                _booklet = GetOptionBooklet(node_booklet.Value);

            _documentCollateDistribution = null;
            XmlNode node_dcd =
                _xmldoc_pt.DocumentElement.SelectSingleNode(_featurePrefix + _ricohPrefix + ":DocumentCollateDistribution']/" + _psfPrefix + ":Option/@name", namespace_manager);
            if (node_dcd != null)
                _documentCollateDistribution = GetOptionDocumentCollateDistribution(node_dcd.Value);

            _pageResolution = null;
            XmlNode node_presolution =
                _xmldoc_pt.DocumentElement.SelectSingleNode(_featurePrefix + _pskPrefix + ":PageResolution']/" + _psfPrefix + ":Option/@name", namespace_manager);
            if (node_presolution != null)
                _pageResolution = GetOptionPageResolution(node_presolution.Value);

            _pagePlaneSelectC = null;
            XmlNode node_planec =
                _xmldoc_pt.DocumentElement.SelectSingleNode(_featurePrefix + _ricohPrefix + ":PagePlaneSelectC']/" + _psfPrefix + ":Option/@name", namespace_manager);
            if (node_planec != null)
                _pagePlaneSelectC = GetOptionPagePlaneSelect(node_planec.Value);

            _pagePlaneSelectY = null;
            XmlNode node_planey =
                _xmldoc_pt.DocumentElement.SelectSingleNode(_featurePrefix + _ricohPrefix + ":PagePlaneSelectY']/" + _psfPrefix + ":Option/@name", namespace_manager);
            if (node_planey != null)
                _pagePlaneSelectY = GetOptionPagePlaneSelect(node_planey.Value);

            _pagePlaneSelectM = null;
            XmlNode node_planem =
                _xmldoc_pt.DocumentElement.SelectSingleNode(_featurePrefix + _ricohPrefix + ":PagePlaneSelectM']/" + _psfPrefix + ":Option/@name", namespace_manager);
            if (node_planem != null)
                _pagePlaneSelectM = GetOptionPagePlaneSelect(node_planem.Value);

            _pagePlaneSelectK = null;
            XmlNode node_planek =
                _xmldoc_pt.DocumentElement.SelectSingleNode(_featurePrefix + _ricohPrefix + ":PagePlaneSelectK']/" + _psfPrefix + ":Option/@name", namespace_manager);
            if (node_planek != null)
                _pagePlaneSelectK = GetOptionPagePlaneSelect(node_planek.Value);

            // Input bin, staple and hole punch read top-level PSK features; each parser then
            // applies its own mix of prefixes to the option text.
            _jobInputBin = null;
            XmlNode node_input =
                _xmldoc_pt.DocumentElement.SelectSingleNode(_featurePrefix + _pskPrefix + ":JobInputBin']/" + _psfPrefix + ":Option/@name", namespace_manager);
            if (node_input != null)
                _jobInputBin = GetOptionJobInputBin(node_input.Value);

            _jobStapleAllDocuments = null;
            XmlNode node_staple =
                _xmldoc_pt.DocumentElement.SelectSingleNode(_featurePrefix + _pskPrefix + ":JobStapleAllDocuments']/" + _psfPrefix + ":Option/@name", namespace_manager);
            if (node_staple != null)
                _jobStapleAllDocuments = GetOptionJobStapleAllDocuments(node_staple.Value);

            _jobHolePunch = null;
            XmlNode node_hole =
                _xmldoc_pt.DocumentElement.SelectSingleNode(_featurePrefix + _pskPrefix + ":JobHolePunch']/" + _psfPrefix + ":Option/@name", namespace_manager);
            if (node_hole != null)
                _jobHolePunch = GetOptionJobHolePunch(node_hole.Value);
        }

        private void Error(string value)
        {
        }

        /// <summary>
        /// Applies each field to the pruned document in a fixed sequence of blocks. Each block
        /// finds a feature and its Option, converts the field to option text, and writes that text
        /// unless it is "Unknown". A block that does not find its nodes passes its feature name to
        /// Error. User-ID, password and authentication nodes are appended rather than replaced, so
        /// each call adds another set of them.
        /// </summary>
        private void UpdateXmlDocument()
        {
            // XmlNamespaceManager インスタンスを生成
            XmlNamespaceManager nsmgr = CreateNamespaceManager(_xmldoc_pt.NameTable);

            // Starts true in each block and is cleared once the needed nodes are found. The job
            // type block is the only one that also needs a real value before clearing it; the
            // later blocks clear it even when the value is Unknown and nothing is written.
            bool fNodeError = true;
            string xpath = _featurePrefix + _ricohPrefix + ":JobRicPrintJob']";
            XmlNode node = _xmldoc_pt.DocumentElement.SelectSingleNode(xpath, nsmgr);
            if (node != null)
            {
                XmlNode node_opt = _xmldoc_pt.DocumentElement.SelectSingleNode(xpath + "/" + _psfPrefix + ":Option", nsmgr);
                if (node_opt != null && node_opt is XmlElement)
                {
                    // For example, opt_value is "ric:RicPrintLocked" for a locked job with prefix
                    // ric, and "Unknown" for null.
                    string opt_value = GetOptionJobRicPrintJob(_jobRicPrintJob);
                    if (opt_value != JobRicPrintJob.Unknown.ToString())
                    {
                        ((XmlElement)node_opt).SetAttribute("name", opt_value);

                        // Clone of an XmlElement copies deeply, so the copy carries the type
                        // attribute and the template stays empty for later uses. The result is a
                        // psf:ScoredProperty named ric:RicUserID that holds a psf:Value containing
                        // the user ID text.
                        XmlElement value_elem = (XmlElement)_defStringValueElement.Clone();
                        value_elem.AppendChild(_xmldoc_pt.CreateTextNode(_ricUserID));
                        XmlElement scored = _xmldoc_pt.CreateElement(_psfPrefix + ":ScoredProperty", "http://schemas.microsoft.com/windows/2003/08/printing/printschemaframework");
                        scored.SetAttribute("name", _ricohPrefix + ":RicUserID");
                        scored.AppendChild(value_elem);
                        node_opt.AppendChild(scored);

                        // Compares against the text GetOptionJobRicPrintJob builds for
                        // RicPrintLocked, so only locked jobs get RicPassword, while sample and
                        // normal jobs get only RicUserID.
                        if (opt_value == _ricohPrefix + ":" + JobRicPrintJob.RicPrintLocked)
                        {
                            XmlElement value_elem_pass = (XmlElement)_defStringValueElement.Clone();
                            value_elem_pass.AppendChild(_xmldoc_pt.CreateTextNode(_ricPassword));
                            XmlElement scored_pass = _xmldoc_pt.CreateElement(_psfPrefix + ":ScoredProperty", "http://schemas.microsoft.com/windows/2003/08/printing/printschemaframework");
                            scored_pass.SetAttribute("name", _ricohPrefix + ":RicPassword");
                            scored_pass.AppendChild(value_elem_pass);
                            node_opt.AppendChild(scored_pass);
                        }

                        fNodeError = false;
                    }
                }
            }
            if (fNodeError)
                Error("JobRicPrintJob");

            fNodeError = true;
            xpath = _featurePrefix + _ricohPrefix + ":JobDuplexAllDocumentsDirection']";
            node = _xmldoc_pt.DocumentElement.SelectSingleNode(xpath, nsmgr);
            if (node != null)
            {
                XmlNode node_opt = _xmldoc_pt.DocumentElement.SelectSingleNode(xpath + "/" + _psfPrefix + ":Option", nsmgr);
                // The contiguous duplex option is looked up through its own top-level feature.
                // Both Options must exist as elements, or neither attribute is changed.
                XmlNode node_con = _xmldoc_pt.DocumentElement.SelectSingleNode(_featurePrefix + _pskPrefix + ":JobDuplexAllDocumentsContiguously']" + "/"
                                 + _psfPrefix + ":Option", nsmgr);
                if (node_opt != null && node_opt is XmlElement
                 && node_con != null && node_con is XmlElement)
                {
                    string opt_value = GetOptionJobDuplexAllDocumentsDirection(_jobDuplexAllDocumentsDirection);
                    string con_value = GetOptionJobDuplexAllDocumentsContiguously(_jobDuplexAllDocumentsDirection);
                    // Both names are written together or not at all. With prefixes ric and psk,
                    // LongEdgeRightOrTop writes ric:LongEdgeRightOrTop on the direction option and
                    // psk:TwoSidedLongEdge on the contiguous one.
                    if (opt_value != JobDuplexAllDocumentsDirection.Unknown.ToString() &&
                        con_value != JobDuplexAllDocumentsDirection.Unknown.ToString())
                    {
                        ((XmlElement)node_opt).SetAttribute("name", opt_value);
                        ((XmlElement)node_con).SetAttribute("name", con_value);
                    }
                    fNodeError = false;
                }
            }
            if (fNodeError)
                Error("JobDuplexAllDocumentsDirection");

            fNodeError = true;
            // The target is the Value element itself, and its existing text child is rewritten in
            // place; for Nine the text becomes "9".
            xpath = _featurePrefix + _pskPrefix + ":JobNUpAllDocumentsContiguously']/" + _psfPrefix + ":Option/" +
                                     _psfPrefix + ":ScoredProperty/" + _psfPrefix + ":Value";
            XmlNode node_pps_pt = _xmldoc_pt.DocumentElement.SelectSingleNode(xpath, nsmgr);
            if (node_pps_pt != null)
            {
                // text() selects the existing text node. The element found above decides whether
                // the block runs, and this text node receives the new count.
                XmlNode node_value = _xmldoc_pt.DocumentElement.SelectSingleNode(xpath + "/text()", nsmgr);
                if (node_pps_pt != null && node_pps_pt is XmlElement)
                {
                    string opt_value = GetOptionPagesPerSheet(_pagesPerSheet);
                    if (opt_value != PagesPerSheet.Unknown.ToString())
                        node_value.Value = opt_value;

                    fNodeError = false;
                }
            }
            if (fNodeError)
                Error("PagesPerSheet");

            fNodeError = true;
            // Whether the nested direction Feature exists decides if the block runs; its Option is
            // looked up separately and receives the name attribute.
            xpath = _featurePrefix + _pskPrefix + ":JobNUpAllDocumentsContiguously']/" + _psfPrefix + ":Feature[@name='" +
                                     _pskPrefix + ":PresentationDirection']";
            XmlNode node_presen_pt = _xmldoc_pt.DocumentElement.SelectSingleNode(xpath, nsmgr);
            if (node_presen_pt != null)
            {
                XmlNode node_opt = _xmldoc_pt.DocumentElement.SelectSingleNode(xpath + "/" + _psfPrefix + ":Option", nsmgr);
                if (node_presen_pt != null && node_presen_pt is XmlElement)
                {
                    string opt_value = GetOptionPresentationDirection(_presentationDirection);
                    if (opt_value != PresentationDirection.Unknown.ToString())
                        ((XmlElement)node_opt).SetAttribute("name", opt_value);

                    fNodeError = false;
                }
            }
            if (fNodeError)
                Error("PresentationDirection");

            fNodeError = true;
            // Same shape as the presentation direction block, for the nested Border Feature under
            // the N-up feature.
            xpath = _featurePrefix + _pskPrefix + ":JobNUpAllDocumentsContiguously']/" + _psfPrefix + ":Feature[@name='" +
                                     _ricohPrefix + ":Border']";
            XmlNode node_border_pt = _xmldoc_pt.DocumentElement.SelectSingleNode(xpath, nsmgr);
            if (node_border_pt != null)
            {
                XmlNode node_opt = _xmldoc_pt.DocumentElement.SelectSingleNode(xpath + "/" + _psfPrefix + ":Option", nsmgr);
                if (node_border_pt != null && node_border_pt is XmlElement)
                {
                    string opt_value = GetOptionBorder(_border);
                    if (opt_value != Border.Unknown.ToString())
                        ((XmlElement)node_opt).SetAttribute("name", opt_value);

                    fNodeError = false;
                }
            }
            if (fNodeError)
                Error("Border");

            fNodeError = true;
            // Booklet, collate and resolution each rewrite a single top-level Option name.
            xpath = _featurePrefix + _ricohPrefix + ":JobBooklet']";
            XmlNode node_booklet_pt = _xmldoc_pt.DocumentElement.SelectSingleNode(xpath, nsmgr);
            if (node_booklet_pt != null)
            {
                XmlNode node_opt = _xmldoc_pt.DocumentElement.SelectSingleNode(xpath + "/" + _psfPrefix + ":Option", nsmgr);
                if (node_opt != null && node_opt is XmlElement)
                {
                    string opt_value = GetOptionBooklet(_booklet);
                    if (opt_value != Booklet.Unknown.ToString())
                        ((XmlElement)node_opt).SetAttribute("name", opt_value);

                    fNodeError = false;
                }
            }
            if (fNodeError)
                Error("Booklet");

            fNodeError = true;
            xpath = _featurePrefix + _ricohPrefix + ":DocumentCollateDistribution']";
            XmlNode node_dcd_pt = _xmldoc_pt.DocumentElement.SelectSingleNode(xpath, nsmgr);
            if (node_dcd_pt != null)
            {
                XmlNode node_opt = _xmldoc_pt.DocumentElement.SelectSingleNode(xpath + "/" + _psfPrefix + ":Option", nsmgr);
                if (node_opt != null && node_opt is XmlElement)
                {
                    string opt_value = GetOptionDocumentCollateDistribution(_documentCollateDistribution);
                    if (opt_value != DocumentCollateDistribution.Unknown.ToString())
                        ((XmlElement)node_opt).SetAttribute("name", opt_value);

                    fNodeError = false;
                }
            }
            if (fNodeError)
                Error("DocumentCollateDistribution");

            fNodeError = true;
            // PageResolution is a PSK feature, but the text written is _ricohPrefix plus the
            // member name, such as ric:_600dpi.
            xpath = _featurePrefix + _pskPrefix + ":PageResolution']";
            XmlNode node_resol_pt = _xmldoc_pt.DocumentElement.SelectSingleNode(xpath, nsmgr);
            if (node_resol_pt != null)
            {
                XmlNode node_opt = _xmldoc_pt.DocumentElement.SelectSingleNode(xpath + "/" + _psfPrefix + ":Option", nsmgr);
                if (node_opt != null && node_opt is XmlElement)
                {
                    string opt_value = GetOptionPageResolution(_pageResolution);
                    if (opt_value != PageResolution.Unknown.ToString())
                        ((XmlElement)node_opt).SetAttribute("name", opt_value);

                    fNodeError = false;
                }
            }
            if (fNodeError)
                Error("PageResolution");

            fNodeError = true;
            //ジョブ固有の領域に「認証情報_RICOH」がないのでこの領域を作る
            XmlElement feature_user_auth = _xmldoc_pt.CreateElement(_psfPrefix + ":Feature", "http://schemas.microsoft.com/windows/2003/08/printing/printschemaframework");
            feature_user_auth.SetAttribute("name", _ricohPrefix + ":JobUserAuthentication");
            XmlElement opt_user_auth = _xmldoc_pt.CreateElement(_psfPrefix + ":Option", "http://schemas.microsoft.com/windows/2003/08/printing/printschemaframework");
            feature_user_auth.AppendChild(opt_user_auth);
            _xmldoc_pt.DocumentElement.AppendChild(feature_user_auth);
            xpath = _featurePrefix + _ricohPrefix + ":JobUserAuthentication']";
            // The query returns the first such Feature in document order. Pruning keeps none, so
            // on the first call this is the feature just appended.
            XmlNode node_user_auth_pt = _xmldoc_pt.DocumentElement.SelectSingleNode(xpath, nsmgr);
            if (node_user_auth_pt != null)
            {
                //認証名の種類
                string opt_value_logintype = GetOptionUserAuthenticationLoginUserNameType(_userAuthenticationLoginUserNameType);
                // The nested login-type Feature goes under the authentication Feature itself,
                // after its Option, not inside the Option. For WindowsLoginName it carries an
                // Option named ric:WindowsLoginName.
                if (opt_value_logintype != UserAuthenticationLoginUserNameType.Unknown.ToString())
                {
                    XmlElement opt_elem_logintype = (XmlElement)_psfOptionElement.Clone();
                    opt_elem_logintype.SetAttribute("name", opt_value_logintype);
                    XmlElement feat_logintype = _xmldoc_pt.CreateElement(_psfPrefix + ":Feature", "http://schemas.microsoft.com/windows/2003/08/printing/printschemaframework");
                    feat_logintype.SetAttribute("name", _ricohPrefix + ":UserAuthenticationLoginUserNameType");
                    feat_logintype.AppendChild(opt_elem_logintype);
                    node_user_auth_pt.AppendChild(feat_logintype);
                }
                //認証名とその種類が指定された場合
                XmlNode node_opt = _xmldoc_pt.DocumentElement.SelectSingleNode(xpath + "/" + _psfPrefix + ":Option", nsmgr);
                if (node_opt != null && node_opt is XmlElement)
                {
                    //認証名
                    XmlElement value_elem_name = (XmlElement)_defStringValueElement.Clone();
                    value_elem_name.AppendChild(_xmldoc_pt.CreateTextNode(_loginUserName));
                    XmlElement scored_name = _xmldoc_pt.CreateElement(_psfPrefix + ":ScoredProperty", "http://schemas.microsoft.com/windows/2003/08/printing/printschemaframework");
                    scored_name.SetAttribute("name", _ricohPrefix + ":LoginUserName");
                    scored_name.AppendChild(value_elem_name);
                    node_opt.AppendChild(scored_name);
                    //パスワード
                    XmlElement value_elem_pass = (XmlElement)_defStringValueElement.Clone();
                    value_elem_pass.AppendChild(_xmldoc_pt.CreateTextNode(_loginPassword));
                    XmlElement scored_pass = _xmldoc_pt.CreateElement(_psfPrefix + ":ScoredProperty", "http://schemas.microsoft.com/windows/2003/08/printing/printschemaframework");
                    scored_pass.SetAttribute("name", _ricohPrefix + ":LoginPassword");
                    scored_pass.AppendChild(value_elem_pass);
                    node_opt.AppendChild(scored_pass);

                    fNodeError = false;
                }
            }
            if (fNodeError)
                Error("JobUserAuthentication");

            fNodeError = true;
            // The four plane blocks differ only in feature name and field; each option text is
            // _ricohPrefix plus ":On" or ":Off".
            xpath = _featurePrefix + _ricohPrefix + ":PagePlaneSelectC']";
            XmlNode node_pc_pt = _xmldoc_pt.DocumentElement.SelectSingleNode(xpath, nsmgr);
            if (node_pc_pt != null)
            {
                XmlNode node_opt = _xmldoc_pt.DocumentElement.SelectSingleNode(xpath + "/" + _psfPrefix + ":Option", nsmgr);
                if (node_opt != null && node_opt is XmlElement)
                {
                    string opt_value = GetOptionPagePlaneSelect(_pagePlaneSelectC);
                    // The text compared is "Unknown", the same string that the Unknown member of
                    // every enum here converts to.
                    if (opt_value != Booklet.Unknown.ToString())
                        ((XmlElement)node_opt).SetAttribute("name", opt_value);

                    fNodeError = false;
                }
            }
            if (fNodeError)
                Error("PagePlaneSelectC");

            fNodeError = true;
            xpath = _featurePrefix + _ricohPrefix + ":PagePlaneSelectY']";
            XmlNode node_py_pt = _xmldoc_pt.DocumentElement.SelectSingleNode(xpath, nsmgr);
            if (node_py_pt != null)
            {
                XmlNode node_opt = _xmldoc_pt.DocumentElement.SelectSingleNode(xpath + "/" + _psfPrefix + ":Option", nsmgr);
                if (node_opt != null && node_opt is XmlElement)
                {
                    string opt_value = GetOptionPagePlaneSelect(_pagePlaneSelectY);
                    if (opt_value != Booklet.Unknown.ToString())
                        ((XmlElement)node_opt).SetAttribute("name", opt_value);

                    fNodeError = false;
                }
            }
            if (fNodeError)
                Error("PagePlaneSelectY");

            fNodeError = true;
            xpath = _featurePrefix + _ricohPrefix + ":PagePlaneSelectM']";
            XmlNode node_pm_pt = _xmldoc_pt.DocumentElement.SelectSingleNode(xpath, nsmgr);
            if (node_pm_pt != null)
            {
                XmlNode node_opt = _xmldoc_pt.DocumentElement.SelectSingleNode(xpath + "/" + _psfPrefix + ":Option", nsmgr);
                if (node_opt != null && node_opt is XmlElement)
                {
                    string opt_value = GetOptionPagePlaneSelect(_pagePlaneSelectM);
                    if (opt_value != Booklet.Unknown.ToString())
                        ((XmlElement)node_opt).SetAttribute("name", opt_value);

                    fNodeError = false;
                }
            }
            if (fNodeError)
                Error("PagePlaneSelectM");

            fNodeError = true;
            xpath = _featurePrefix + _ricohPrefix + ":PagePlaneSelectK']";
            XmlNode node_pk_pt = _xmldoc_pt.DocumentElement.SelectSingleNode(xpath, nsmgr);
            if (node_pk_pt != null)
            {
                XmlNode node_opt = _xmldoc_pt.DocumentElement.SelectSingleNode(xpath + "/" + _psfPrefix + ":Option", nsmgr);
                if (node_opt != null && node_opt is XmlElement)
                {
                    string opt_value = GetOptionPagePlaneSelect(_pagePlaneSelectK);
                    if (opt_value != Booklet.Unknown.ToString())
                        ((XmlElement)node_opt).SetAttribute("name", opt_value);

                    fNodeError = false;
                }
            }
            if (fNodeError)
                Error("PagePlaneSelectK");

            fNodeError = true;
            // The bin option text carries _ricohPrefix inside the PSK feature, as produced by
            // GetOptionJobInputBin.
            xpath = _featurePrefix + _pskPrefix + ":JobInputBin']";
            XmlNode node_input_pt = _xmldoc_pt.DocumentElement.SelectSingleNode(xpath, nsmgr);
            if (node_input_pt != null)
            {
                XmlNode node_opt = _xmldoc_pt.DocumentElement.SelectSingleNode(xpath + "/" + _psfPrefix + ":Option", nsmgr);
                if (node_opt != null && node_opt is XmlElement)
                {
                    string opt_value = GetOptionJobInputBin(_jobInputBin);
                    if (opt_value != JobInputBin.Unknown.ToString())
                        ((XmlElement)node_opt).SetAttribute("name", opt_value);

                    fNodeError = false;
                }
            }
            if (fNodeError)
                Error("JobInputBin");

            fNodeError = true;
            // Staple options keep their mixed prefixes through GetOptionJobStapleAllDocuments.
            xpath = _featurePrefix + _pskPrefix + ":JobStapleAllDocuments']";
            XmlNode node_staple_pt = _xmldoc_pt.DocumentElement.SelectSingleNode(xpath, nsmgr);
            if (node_staple_pt != null)
            {
                XmlNode node_opt = _xmldoc_pt.DocumentElement.SelectSingleNode(xpath + "/" + _psfPrefix + ":Option", nsmgr);
                if (node_opt != null && node_opt is XmlElement)
                {
                    string opt_value = GetOptionJobStapleAllDocuments(_jobStapleAllDocuments);
                    if (opt_value != JobStapleAllDocuments.Unknown.ToString())
                        ((XmlElement)node_opt).SetAttribute("name", opt_value);

                    fNodeError = false;
                }
            }
            if (fNodeError)
                Error("JobStapleAllDocuments");

            fNodeError = true;
            // Hole punch is the last block, so its feature is the last of the captured features to
            // be rewritten.
            xpath = _featurePrefix + _pskPrefix + ":JobHolePunch']";
            XmlNode node_hole_pt = _xmldoc_pt.DocumentElement.SelectSingleNode(xpath, nsmgr);
            if (node_hole_pt != null)
            {
                XmlNode node_opt = _xmldoc_pt.DocumentElement.SelectSingleNode(xpath + "/" + _psfPrefix + ":Option", nsmgr);
                if (node_opt != null && node_opt is XmlElement)
                {
                    string opt_value = GetOptionJobHolePunch(_jobHolePunch);
                    if (opt_value != JobHolePunch.Unknown.ToString())
                        ((XmlElement)node_opt).SetAttribute("name", opt_value);

                    fNodeError = false;
                }
            }
            if (fNodeError)
                Error("JobHolePunch");
        }

        /// <summary>
        /// Writes the current fields into the document, then serializes the whole document into a
        /// new MemoryStream. Each call appends further authentication and user-ID nodes to those
        /// already present. The caller receives the stream positioned at 0 and owns it.
        /// </summary>
        internal MemoryStream GetXmlStream()
        {
            UpdateXmlDocument();

            MemoryStream ms_pt = new MemoryStream();
            if (_xmldoc_pt != null)
                _xmldoc_pt.Save(ms_pt);
            // Save leaves the position at the end; rewinding lets the caller read the ticket from
            // the start.
            ms_pt.Seek(0, SeekOrigin.Begin);

            return ms_pt;
        }

        /// <summary>
        /// This loads a separate document and removes the same top-level features that the
        /// constructor keeps, while leaving everything else in place. It uses the prefixes of
        /// this ticket, not the prefixes declared in that document.
        /// </summary>
        internal MemoryStream RemoveFeatures(Stream pt_stream)
        {
            // This document is loaded without PreserveWhitespace, so whitespace-only text between
            // elements is dropped, unlike in the document this instance holds.
            XmlDocument xmldoc_pt = new XmlDocument();
            xmldoc_pt.Load(pt_stream);

            // Binds this instance's prefixes in the other document's name table. Element steps
            // then match by namespace URI, but each @name predicate still needs the literal prefix
            // text used in that document.
            XmlNamespaceManager nsmgr = CreateNamespaceManager(xmldoc_pt.NameTable);
            // Only the first top-level feature with each name is removed; a second feature with
            // the same name would remain.
            XmlNode feature_ric_print = xmldoc_pt.DocumentElement.SelectSingleNode(_featurePrefix + _ricohPrefix + ":JobRicPrintJob']", nsmgr);
            if (feature_ric_print != null)
                xmldoc_pt.DocumentElement.RemoveChild(feature_ric_print);

            XmlNode feature_ric_job_dual = xmldoc_pt.DocumentElement.SelectSingleNode(_featurePrefix + _ricohPrefix + ":JobDuplexAllDocumentsDirection']", nsmgr);
            if (feature_ric_job_dual != null)
                xmldoc_pt.DocumentElement.RemoveChild(feature_ric_job_dual);

            XmlNode feature_page_joblay_dual = xmldoc_pt.DocumentElement.SelectSingleNode(_featurePrefix + _pskPrefix + ":JobDuplexAllDocumentsContiguously']", nsmgr);
            if (feature_page_joblay_dual != null)
                xmldoc_pt.DocumentElement.RemoveChild(feature_page_joblay_dual);

            XmlNode feature_page_joblay = xmldoc_pt.DocumentElement.SelectSingleNode(_featurePrefix + _pskPrefix + ":JobNUpAllDocumentsContiguously']", nsmgr);
            if (feature_page_joblay != null)
                xmldoc_pt.DocumentElement.RemoveChild(feature_page_joblay);

            XmlNode feature_booklet = xmldoc_pt.DocumentElement.SelectSingleNode(_featurePrefix + _ricohPrefix + ":JobBooklet']", nsmgr);
            if (feature_booklet != null)
                xmldoc_pt.DocumentElement.RemoveChild(feature_booklet);

            XmlNode feature_collate = xmldoc_pt.DocumentElement.SelectSingleNode(_featurePrefix + _ricohPrefix + ":DocumentCollateDistribution']", nsmgr);
            if (feature_collate != null)
                xmldoc_pt.DocumentElement.RemoveChild(feature_collate);

            XmlNode feature_ric_page_resol = xmldoc_pt.DocumentElement.SelectSingleNode(_featurePrefix + _pskPrefix + ":PageResolution']", nsmgr);
            if (feature_ric_page_resol != null)
                xmldoc_pt.DocumentElement.RemoveChild(feature_ric_page_resol);

            XmlNode feature_ric_page_plane_select_c = xmldoc_pt.DocumentElement.SelectSingleNode(_featurePrefix + _ricohPrefix + ":PagePlaneSelectC']", nsmgr);
            if (feature_ric_page_plane_select_c != null)
                xmldoc_pt.DocumentElement.RemoveChild(feature_ric_page_plane_select_c);

            XmlNode feature_ric_page_plane_select_y = xmldoc_pt.DocumentElement.SelectSingleNode(_featurePrefix + _ricohPrefix + ":PagePlaneSelectY']", nsmgr);
            if (feature_ric_page_plane_select_y != null)
                xmldoc_pt.DocumentElement.RemoveChild(feature_ric_page_plane_select_y);

            XmlNode feature_ric_page_plane_select_m = xmldoc_pt.DocumentElement.SelectSingleNode(_featurePrefix + _ricohPrefix + ":PagePlaneSelectM']", nsmgr);
            if (feature_ric_page_plane_select_m != null)
                xmldoc_pt.DocumentElement.RemoveChild(feature_ric_page_plane_select_m);

            XmlNode feature_ric_page_plane_select_k = xmldoc_pt.DocumentElement.SelectSingleNode(_featurePrefix + _ricohPrefix + ":PagePlaneSelectK']", nsmgr);
            if (feature_ric_page_plane_select_k != null)
                xmldoc_pt.DocumentElement.RemoveChild(feature_ric_page_plane_select_k);

            XmlNode feature_input = xmldoc_pt.DocumentElement.SelectSingleNode(_featurePrefix + _pskPrefix + ":JobInputBin']", nsmgr);
            if (feature_input != null)
                xmldoc_pt.DocumentElement.RemoveChild(feature_input);

            XmlNode feature_staple = xmldoc_pt.DocumentElement.SelectSingleNode(_featurePrefix + _pskPrefix + ":JobStapleAllDocuments']", nsmgr);
            if (feature_staple != null)
                xmldoc_pt.DocumentElement.RemoveChild(feature_staple);

            XmlNode feature_hole = xmldoc_pt.DocumentElement.SelectSingleNode(_featurePrefix + _pskPrefix + ":JobHolePunch']", nsmgr);
            if (feature_hole != null)
                xmldoc_pt.DocumentElement.RemoveChild(feature_hole);

            // The output is a fresh stream rewound to 0; the input stream is only read.
            MemoryStream ms_pt = new MemoryStream();
            xmldoc_pt.Save(ms_pt);
            ms_pt.Seek(0, SeekOrigin.Begin);

            return ms_pt;
        }
    }
}
