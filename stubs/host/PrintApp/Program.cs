// Stand-in for the print applications (word processor, spreadsheet, presentation, PDF viewer,
// text editor, photo viewer): prints the file it is given, as "/pt <file> <printer>" on that
// printer, else on the default printer, by spooling it with the printer's user ticket.
using System;
using System.IO;
using System.Linq;
using System.Printing;

static class PrintApp
{
    static int Main(string[] args)
    {
        int printTo = Array.IndexOf(args, "/pt");
        string file = printTo >= 0 ? args[printTo + 1] : args.LastOrDefault();
        if (file == null || !File.Exists(file))
        {
            Console.Error.WriteLine("no file to print");
            return 1;
        }
        var server = new LocalPrintServer();
        PrintQueue queue = printTo >= 0 ? server.GetPrintQueue(args[printTo + 2]) : server.DefaultPrintQueue;
        queue.AddJob(Path.GetFileName(file), file, false, queue.UserPrintTicket);
        return 0;
    }
}
