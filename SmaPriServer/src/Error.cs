/*
 * Named server error codes, each pinned to an explicit number, with Unknown at 9999.
 */
namespace SmaPri.Server
{
    public enum Error
    {
        NotFoundApplication = 5000,
        NotFoundPrinter = 5100,
        ReserveTimeout = 5150,
        DuplicationPrintJob = 5151,
        NotFoundJobid = 5200,
        PrintJobidOverLimit = 5300,
        TrialPeriodEnd = 5700,
        Unknown = 9999,
    }
}
