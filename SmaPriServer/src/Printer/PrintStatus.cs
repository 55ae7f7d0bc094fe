/*
 * Print result codes: Ok is 0 and every failure sits in the 8000 range.
 */
namespace SmaPri.Server.Printer
{
    public enum PrintStatus
    {
        Ok = 0,
        ErrorDefaultPrinter = 8001,
        ErrorApplication = 8010,
        TimeoutApplication = 8020,
        ErrorWin32Native = 8100,
        ErrorArgs = 8998,
        Unknown = 8999
    }
}
