/*
 * JSON body for a server error, with error and message keys.
 */
using System;
using System.Runtime.Serialization;

namespace SmaPri.Server.WebApi.Store
{
    [DataContract]
    class InternalServerErrorStore
    {
        [DataMember(Name = "error")]
        public String Error { get; set; }
        [DataMember(Name = "message")]
        public String Message { get; set; }
    }
}
