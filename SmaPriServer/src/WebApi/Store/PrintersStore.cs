/*
 * Marked Serializable as well as DataContract, so the printer list can go through binary
 * serialization as well as becoming the JSON "printers" array of name, spec id and version.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace SmaPri.Server.WebApi.Store
{
    [Serializable]
    [DataContract]
    public class PrintersStore
    {
        [DataMember(Name = "printers")]
        public List<PrinterStateStore> List { get; set; }
    }

    [Serializable]
    [DataContract]
    public class PrinterStateStore
    {
        [DataMember(Name = "printer_name")]
        public String PrinterName { get; set; }
        [DataMember(Name = "specid")]
        public String Specid { get; set; }
        [DataMember(Name = "version")]
        public String Version { get; set; }
    }
}
