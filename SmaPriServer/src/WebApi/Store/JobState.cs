/*
 * Job state codes from UploadWait at 7000 to PrintJobOk at 7600, stepping by 100.
 */
namespace SmaPri.Server.WebApi.Store
{
    public enum JobState
    {
        UploadWait = 7000,
        UploadError = 7100,
        InsertWait = 7200,
        InsertError = 7300,
        PrintJobError = 7400,
        PrintJobCancel = 7500,
        PrintJobOk = 7600,
    }
}
