/*
 * Data contracts for a JSON list of applications, each with a content type and its file
 * extensions, under the keys apps, content_type and extensions.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace SmaPri.Server.WebApi.Store
{
    [DataContract]
    public class AppsStore
    {
        [DataMember(Name = "apps")]
        public List<AppsTypeStore> List { get; set; }
    }

    [DataContract]
    public class AppsTypeStore
    {
        [DataMember(Name = "content_type")]
        public string ContentType { get; set; }
        [DataMember(Name = "extensions")]
        public List<string> Extensions { get; set; }
    }
}
