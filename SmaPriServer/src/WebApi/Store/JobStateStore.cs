/*
 * Converts JobState values into the forms the web API stores and returns, and defines the JSON
 * status body. ToStringExt gives the job_state string, which JobidTable also compares to test a
 * job's state. ToMessage gives localized text and ToCode the enum's integer as a string; either
 * one ends up as error_code, depending on which JobidTable method set the status.
 */
using System;
using System.Runtime.Serialization;

using SmaPriLib.Properties;

namespace SmaPri.Server.WebApi.Store
{
    public static class JobStateExtension
    {
        public static String ToStringExt(this JobState e)
        {
            switch (e)
            {
                case JobState.UploadWait:
                    return "UPLOAD_WAIT";

                case JobState.UploadError:
                    return "UPLOAD_ERROR";

                case JobState.InsertWait:
                    return "INSERT_WAIT";

                case JobState.InsertError:
                    return "INSERT_ERROR";

                case JobState.PrintJobError:
                    return "PRINT_JOB_ERROR";

                case JobState.PrintJobCancel:
                    return "PRINT_JOB_CANCEL";

                case JobState.PrintJobOk:
                    return "PRINT_JOB_OK";

                default:
                    // Unlisted values fall back to the enum member name.
                    return e.ToString();
            }
        }

        public static String ToMessage(this JobState e)
        {
            switch (e)
            {
                case JobState.UploadWait:
                    return SmaPriResources.JobStateUploadWait;

                case JobState.UploadError:
                    return SmaPriResources.JobStateUploadError;

                case JobState.InsertWait:
                    return SmaPriResources.JobStateInsertWait;

                case JobState.InsertError:
                    return SmaPriResources.JobStateInsertError;

                case JobState.PrintJobCancel:
                    return SmaPriResources.JobStatePrintJobCancel;

                case JobState.PrintJobError:
                    return SmaPriResources.JobStatePrintJobError;

                case JobState.PrintJobOk:
                    return SmaPriResources.JobStatePrintJobOk;

                default:
                    return e.ToString();
            }
        }

        /// <summary>
        /// Uses the enum's underlying integer, so a member with value 3 gives "3".
        /// </summary>
        public static String ToCode(this JobState e)
        {
            return ((int)e).ToString();
        }
    }

    [DataContract]
    public class JobStatusStore
    {
        [DataMember(Name = "job_state")]
        public String JobState { get; set; }

        [DataMember(Name = "error_code")]
        public String ErrorCode { get; set; }
    }
}
