using System.Runtime.Serialization;

namespace SmaPri.Server.WebApi.Store
{
    /// <summary>
    /// ユーザー情報
    /// </summary>
    [DataContract]
    public class UserInfoStore
    {
        /// <summary>
        /// ユーザー名
        /// </summary>
        [DataMember(Name = "user")]
        public string User { set; get; }
    }
}
