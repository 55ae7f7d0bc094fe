/*
 * Converts Error values into three outward forms: an upper-case snake-case identifier, a localized
 * message from SmaPriResources, and the numeric value as a decimal string. Values not listed in a
 * switch fall back to the enum's own name, so a new Error member still yields text, but not in
 * upper-case form and not localized.
 */
using SmaPri;

namespace SmaPri.Server
{
    public static class ErrorExtension
    {
        /// <summary>
        /// Each case maps a member to its name in upper snake case, so PrintJobidOverLimit becomes
        /// "PRINT_JOBID_OVER_LIMIT"; ToMessage lists the same members, and both switches need
        /// updating together.
        /// </summary>
        public static string ToStringExt(this Error e) 
        {
            switch (e)
            {
                case Error.NotFoundApplication:
                    return "NOT_FOUND_APPLICATION";
                case Error.NotFoundPrinter:
                    return "NOT_FOUND_PRINTER";
                case Error.NotFoundJobid:
                    return "NOT_FOUND_JOBID";
                case Error.PrintJobidOverLimit:
                    return "PRINT_JOBID_OVER_LIMIT";
                case Error.TrialPeriodEnd:
                    return "TRIAL_PERIOD_END";
                case Error.Unknown:
                    return "UNKNOWN";
                case Error.ReserveTimeout:
                    return "RESERVE_TIMEOUT";
                case Error.DuplicationPrintJob:
                    return "DUPLICATION_PRINT_JOB";

                default:
                    // Unlisted values return Enum.ToString, which for a number that matches no
                    // member is just the number itself.
                    return e.ToString();
            }
        }

        public static string ToMessage(this Error e)
        {
            switch (e)
            {
                case Error.NotFoundApplication:
                    // The text comes from a resource property, so it follows the resource culture
                    // in effect when the property is read.
                    return SmaPriLib.Properties.SmaPriResources.ErrorNotFoundApplication;
                case Error.NotFoundPrinter:
                    return SmaPriLib.Properties.SmaPriResources.ErrorNotFoundPrinter;
                case Error.NotFoundJobid:
                    return SmaPriLib.Properties.SmaPriResources.ErrorNotFoundJobid;
                case Error.PrintJobidOverLimit:
                    return SmaPriLib.Properties.SmaPriResources.ErrorPrintJobidOverLimit;
                case Error.TrialPeriodEnd:
                    return SmaPriLib.Properties.SmaPriResources.ErrorTrialPeriodEnd;
                case Error.Unknown:
                    return SmaPriLib.Properties.SmaPriResources.ErrorUnknown;
                case Error.ReserveTimeout:
                    return SmaPriLib.Properties.SmaPriResources.ErrorReserveTimeout;
                case Error.DuplicationPrintJob:
                    return SmaPriLib.Properties.SmaPriResources.ErrorDuplicationPrintJob;

                default:
                    return e.ToString();
            }
        }

        public static string ToCode(this Error e)
        {
            // Casts to int, so the code is the enum's underlying value; a member with value 3
            // gives "3".
            return ((int)e).ToString();
        }
    }
}
