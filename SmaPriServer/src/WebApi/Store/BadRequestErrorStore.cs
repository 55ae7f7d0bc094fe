/*
 * JSON body for a bad request: two string lists under the keys bad_request and bad_reason.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SmaPri.Server.WebApi.Store
{
    [DataContract]
    class BadRequestErrorStore
    {
        [DataMember(Name = "bad_request")]
        public List<string> BadRequest { get; set; }
        [DataMember(Name = "bad_reason")]
        public List<string> BadReason { get; set; }
    }
}
