using System;
using System.Runtime.Serialization;

namespace SmaPri.Server.WebApi.Store
{
    /// <summary>
    /// 情報
    /// </summary>
    [DataContract]
    public class SysInfoStore
    {
        /// <summary>
        /// プログラムバージョン
        /// </summary>
        [DataMember(Name = "version")]
        public string Version { set; get; }
        /// <summary>
        /// プログラム版種類
        /// </summary>
        [DataMember(Name = "edition")]
        public string Edition { set; get; }
        /// <summary>
        /// トライアル残り日数
        /// </summary>
        [DataMember(Name = "expire")]
        public string Expire { set; get; }
    }
}
