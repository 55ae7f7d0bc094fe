using System;
using System.Runtime.Serialization;

using SmaPri.Server.WebApi.Store.Print;

namespace SmaPri.Server.WebApi.Store
{
    /// <summary>
    /// PrintJobidパース用
    /// Parse for PrintJobid
    /// </summary>
    [DataContract]
    internal class PrintJobidStore
    {
        /// <summary>
        /// Seeded with an empty store so Status is never null until a caller replaces it; the
        /// setter accepts null.
        /// </summary>
        private JobStatusStore _status = new JobStatusStore();
        /// <summary>
        /// Seeded with an empty PrintInfoStore, so Print is non-null unless the setter is given
        /// null.
        /// </summary>
        private PrintInfoStore _info = new PrintInfoStore();
        private string _fromIP = null;
        /// <summary>
        /// Captured once when the object is built, in local-time ticks (100 ns units), and never
        /// changed, so it reflects construction, not when printing starts.
        /// </summary>
        private readonly long _reserveStartTime = DateTime.Now.Ticks;

        /// <summary>
        /// 状態
        /// Status
        /// </summary>
        [DataMember(Name = "status")]
        public JobStatusStore Status
        {
            set { this._status = value; }
            get { return this._status; }
        }
        /// <summary>
        /// 印刷情報
        /// Print information
        /// </summary>
        [DataMember(Name = "print")]
        public PrintInfoStore Print
        {
            set { this._info = value; }
            get { return this._info; }
        }

        /// <summary>
        /// Serialized as "fromip"; left null until a caller sets it, so a JSON consumer may see it
        /// null.
        /// </summary>
        [DataMember(Name = "fromip")]
        public string fromIP
        {
            set { this._fromIP = value; }
            get { return this._fromIP; }
        }
        /// <summary>
        /// 登録日付
        /// Registration date
        /// </summary>
        public long reserveStartTime
        {
            // Not a DataMember, so it is absent from the JSON and a deserialized copy gets its own
            // construction time.
            get { return this._reserveStartTime; }
        }
    }

    /// <summary>
    /// 登録情報パース用
    /// Parse for reserve
    /// </summary>
    [DataContract]
    public class PrintReserveStore
    {
        /// <summary>
        /// Default instance keeps Print non-null for callers that read it before any setter runs.
        /// </summary>
        private PrintInfoStore _print = new PrintInfoStore();
        private string _fromIP = null;
        /// <summary>
        /// 印刷情報
        /// Print information
        /// </summary>
        [DataMember(Name = "print")]
        public PrintInfoStore Print
        {
            set { this._print = value; }
            get { return this._print; }
        }
        [DataMember(Name = "fromip")]
        public string fromIP
        {
            set { this._fromIP = value; }
            get { return this._fromIP; }
        }
    }
    /// <summary>
    /// 印刷情報パース用
    /// Parse for print
    /// </summary>
    [DataContract]
    public class PrintInfoStore
    {
        /// <summary>
        /// Content-Type
        /// </summary>
        [DataMember(Name = "content_type")]
        public string ContentType { set; get; }
        /// <summary>
        /// ファイル名
        /// Filename
        /// </summary>
        [DataMember(Name = "filename")]
        public string Filename { set; get; }
        /// <summary>
        /// プリンタ名
        /// Printer Name
        /// </summary>
        [DataMember(Name = "printer_name")]
        public string PrinterName { set; get; }
        /// <summary>
        /// Spec-Id
        /// </summary>
        [DataMember(Name = "specid")]
        public string Specid { set; get; }
        /// <summary>
        /// 印刷設定情報
        /// Print settings
        /// </summary>
        [DataMember(Name = "settings")]
        public object Settings { set; get; }
    }

    /// <summary>
    /// 登録応答情報
    /// </summary>
    [DataContract]
    public class PrintReserveResponseStore
    {
        /// <summary>
        /// 割り振った jobid
        /// </summary>
        [DataMember(Name = "jobid")]
        public string Jobid { set; get; }
    }
}
