/*
 * Declares the data-contract shapes of the per-printer print settings carried in a request's JSON,
 * with each JSON key fixed by its DataMember Name. The settings form an inheritance chain:
 * PrintUnknown holds only the copy count, PrintRicohMonoGeneric adds page, layout, secret-print
 * and authentication options, and PrintRicohColorGeneric adds color output and per-plane
 * selection, so a derived object carries every member of its bases. Nested option groups
 * (SecretPrint, Aggregate, Booklet, JobUserAuthentication, PagePlaneSelect) are separate contracts
 * held by reference. Most options are plain strings whose allowed values are not checked here.
 */
using System;
using System.Runtime.Serialization;

namespace SmaPri.Server.WebApi.Store.Print
{
    /// <summary>
    /// 印刷制御情報
    /// </summary>
    [DataContract]
    public class PrintUnknown
    {
        /// <summary>
        /// Nullable, so an absent copy count stays null and can be told apart from an explicit 0.
        /// </summary>
        [DataMember(Name = "copy")]
        public Int32? Copy { set; get; }
    }

    /// <summary>
    /// リコー複合機monoGeneric用印刷制御情報
    /// </summary>
    [DataContract]
    public class PrintRicohMonoGeneric : PrintUnknown
    {
        /// <summary>
        /// The four nested setting groups start as empty instances when the object is built with
        /// new, so reading, for example, SecretPrintSettings.SecretId on such an object does not
        /// meet a null group; a setter may still replace a group with null.
        /// </summary>
        private SecretPrint _secretPrintSettings = new SecretPrint();
        /// <summary>
        /// The Aggregate default itself leaves PagePerSheet, a nullable Int32, at null, so a fresh
        /// group carries no page-per-sheet value.
        /// </summary>
        private Aggregate _aggregateSettings = new Aggregate();
        private Booklet _bookletSettings = new Booklet();
        private JobUserAuthentication _jobUserAuthentication = new JobUserAuthentication();

        /// <summary>
        /// 秘文書関連
        /// </summary>
        [DataMember(Name = "secret_print")]
        public SecretPrint SecretPrintSettings
        {
            // The setter stores the given reference as is, so the caller and this object then
            // share one SecretPrint instance; null is accepted.
            set { this._secretPrintSettings = value; }
            get { return this._secretPrintSettings; }
        }
        /// <summary>
        /// 印刷媒体向き
        /// </summary>
        [DataMember(Name = "page_orientation")]
        public String PageOrientation { set; get; }
        /// <summary>
        /// 印刷媒体サイズ
        /// </summary>
        [DataMember(Name = "page_media_size")]
        public String PageMediaSize { set; get; }
        /// <summary>
        /// 集約設定
        /// </summary>
        [DataMember(Name = "aggregate")]
        public Aggregate AggregateSettings
        {
            // Same pass-through setter as the secret-print group: the "aggregate" key maps
            // straight onto this field.
            set { this._aggregateSettings = value; }
            get { return this._aggregateSettings; }
        }
        /// <summary>
        /// 両面印刷（使い勝手）
        /// </summary>
        [DataMember(Name = "duplexing_direction")]
        public String DuplexingDirection { set; get; }
        /// <summary>
        /// ブックレット印刷設定
        /// </summary>
        [DataMember(Name = "booklet")]
        public Booklet BookletSettings
        {
            // Assigning a Booklet here replaces the whole group, not just its BookletOption.
            set { this._bookletSettings = value; }
            get { return this._bookletSettings; }
        }

        /// <summary>
        /// 解像度指定
        /// </summary>
        [DataMember(Name = "page_resolution")]
        public String PageResolution { set; get; }
        /// <summary>
        /// ジョブユーザ認証設定
        /// </summary>
        [DataMember(Name = "job_user_authentication")]
        public JobUserAuthentication JobUserAuthenticationSettings
        {
            // Replacing this group also replaces the login name and password it carries, as one
            // unit.
            set { this._jobUserAuthentication = value; }
            get { return this._jobUserAuthentication; }
        }
        /// <summary>
        /// 給紙トレイ指定
        /// </summary>
        [DataMember(Name = "job_input_bin")]
        public String JobInputBin { set; get; }
        /// <summary>
        /// ステープル指定（全部書類）
        /// </summary>
        [DataMember(Name = "job_staple_all_documents")]
        public String JobStapleAllDocuments { set; get; }
        /// <summary>
        /// パンチ穴の指定
        /// </summary>
        [DataMember(Name = "job_hole_punch")]
        public String JobHolePunch { set; get; }
    }

    /// <summary>
    /// リコー複合機colorGeneric用印刷制御情報
    /// </summary>
    [DataContract]
    public class PrintRicohColorGeneric : PrintRicohMonoGeneric
    {
        /// <summary>
        /// Like the base class's groups, this starts as an empty PagePlaneSelect, so the cyan,
        /// yellow, magenta and black settings can be read on a newly built object.
        /// </summary>
        private PagePlaneSelect _pagePlaneSelect = new PagePlaneSelect();

        /// <summary>
        /// カラー仕上がり設定
        /// </summary>
        [DataMember(Name = "page_output_color")]
        public String Color { set; get; }
        /// <summary>
        /// 面別出力指定
        /// </summary>
        [DataMember(Name = "page_plane_select")]
        public PagePlaneSelect PagePlaneSelectSettings
        {
            // Stores the reference unchanged; a null assignment is kept as null.
            set { this._pagePlaneSelect = value; }
            get { return this._pagePlaneSelect; }
        }
    }

    /// <summary>
    /// 面別出力指定
    /// </summary>
    [DataContract]
    public class PagePlaneSelect
    {
        /// <summary>
        /// シアン
        /// </summary>
        [DataMember(Name = "cyan")]
        public String Cyan { set; get; }
        /// <summary>
        /// イエロー
        /// </summary>
        [DataMember(Name = "yellow")]
        public String Yellow { set; get; }
        /// <summary>
        /// マジェンタ
        /// </summary>
        [DataMember(Name = "magenta")]
        public String Magenta { set; get; }
        /// <summary>
        /// ブラック
        /// </summary>
        [DataMember(Name = "black")]
        public String Black { set; get; }
    }

    /// <summary>
    /// 秘文書関連設定
    /// </summary>
    [DataContract]
    public class SecretPrint
    {
        /// <summary>
        /// 秘文書ID
        /// </summary>
        [DataMember(Name = "secret_id")]
        public String SecretId { set; get; }
        /// <summary>
        /// 秘文書パスワード
        /// </summary>
        [DataMember(Name = "secret_password")]
        public String SecretPassword { set; get; }
        /// <summary>
        /// 秘文資料印刷
        /// </summary>
        [DataMember(Name = "ric_print_sample")]
        public String RicPrintSample { set; get; }
    }

    /// <summary>
    /// 集約設定
    /// </summary>
    [DataContract]
    public class Aggregate
    {
        /// <summary>
        /// 集約（面付け、1シートに出力数）
        /// </summary>
        [DataMember(Name = "page_per_sheet")]
        public Int32? PagePerSheet { set; get; }
        /// <summary>
        /// 集約（面付け、集約方向）
        /// </summary>
        [DataMember(Name = "presentation_direction")]
        public String PresentationDirection { set; get; }
        /// <summary>
        /// 集約（面付け、仕切り線）
        /// </summary>
        [DataMember(Name = "aggregate_border")]
        public String AggregateBorder { set; get; }
    }

    /// <summary>
    /// ブックレット設定
    /// </summary>
    [DataContract]
    public class Booklet
    {
        /// <summary>
        /// ブックレット設定
        /// </summary>
        [DataMember(Name = "booklet_option")]
        public String BookletOption { set; get; }
    }
    /// <summary>
    /// ジョブユーザ認証設定
    /// </summary>
    [DataContract]
    public class JobUserAuthentication
    {
        /// <summary>
        /// 認証対象ログインユーザ名設定種別
        /// </summary>
        [DataMember(Name = "user_authentication_login_user_name_type")]
        public String UserAuthenticationLoginUserNameType { set; get; }
        /// <summary>
        /// ログインユーザ名
        /// </summary>
        [DataMember(Name = "login_user_name")]
        public String LoginUserName { set; get; }
        /// <summary>
        /// ログインパスワード
        /// </summary>
        [DataMember(Name = "login_password")]
        public String LoginPassword { set; get; }
    }
}
