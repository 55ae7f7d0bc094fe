/*
 * Wraps each print settings class in a two-level envelope: an outer object whose "print" key holds
 * an inner object whose "settings" key holds the typed settings, with one envelope pair per
 * settings class. Choosing the pair fixes which settings type the "settings" key is read as, from
 * PrintUnknown's single copy count up to the full color set.
 */
using System.Runtime.Serialization;

namespace SmaPri.Server.WebApi.Store.Print
{
    /// <summary>
    /// 印刷登録情報<
    /// </summary>
    [DataContract]
    public class RicohColorPrintReserveStore
    {
        /// <summary>
        /// Starts non-null so Print.Settings can be reached on a new envelope, though Settings
        /// itself starts null.
        /// </summary>
        private RicohColorPrintInfoStore _print = new RicohColorPrintInfoStore();

        /// <summary>
        /// 印刷情報
        /// </summary>
        [DataMember(Name = "print")]
        public RicohColorPrintInfoStore Print
        {
            set { this._print = value; }
            get { return this._print; }
        }
    }
    /// <summary>
    /// Settings has no default and stays null unless assigned.
    /// </summary>
    [DataContract]
    public class RicohColorPrintInfoStore
    {
        /// <summary>
        /// 印刷設定情報
        /// </summary>
        [DataMember(Name = "settings")]
        public PrintRicohColorGeneric Settings { set; get; }
    }
    /// <summary>
    /// 印刷登録情報
    /// </summary>
    [DataContract]
    public class RicohMonoPrintReserveStore
    {
        private RicohMonoPrintInfoStore _print = new RicohMonoPrintInfoStore();

        /// <summary>
        /// 印刷情報
        /// </summary>
        [DataMember(Name = "print")]
        public RicohMonoPrintInfoStore Print
        {
            set { this._print = value; }
            get { return this._print; }
        }
    }
    [DataContract]
    public class RicohMonoPrintInfoStore
    {
        /// <summary>
        /// 印刷設定情報
        /// </summary>
        [DataMember(Name = "settings")]
        public PrintRicohMonoGeneric Settings { set; get; }
    }
    
    /// <summary>
    /// 印刷登録情報
    /// </summary>
    [DataContract]
    public class UnknownPrintReserveStore
    {
        private UnknownPrintInfoStore _print = new UnknownPrintInfoStore();

        /// <summary>
        /// 印刷情報
        /// </summary>
        [DataMember(Name = "print")]
        public UnknownPrintInfoStore Print
        {
            set { this._print = value; }
            get { return this._print; }
        }
    }
    /// <summary>
    /// The least specific envelope: its settings carry only the copy count.
    /// </summary>
    [DataContract]
    public class UnknownPrintInfoStore
    {
        /// <summary>
        /// 印刷設定情報
        /// </summary>
        [DataMember(Name = "settings")]
        public PrintUnknown Settings { set; get; }
    }
}
