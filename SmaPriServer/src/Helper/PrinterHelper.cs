using System.Printing;
using SmaPri.Server.WebApi.Helper;

namespace SmaPri.Server.Helper
{
    public static class PrinterHelper
    {
        /// <summary>
        /// 使用できるプリンタ: rows of [printer name, PrinterPorts value] as the admin tool saved
        /// them, the default printer first; none when nothing is saved.
        /// </summary>
        public static string[][] GetPrinterDeviceList()
        {
            string printerDevice = RegistryManager.PrinterDevice;
            if (string.IsNullOrEmpty(printerDevice))
            {
                return new string[0][];
            }
            return new JsonHelper().JsonToObject<string[][]>(printerDevice);
        }

        public static PrintQueue GetPrintQueue(string printerName)
        {
            return new LocalPrintServer().GetPrintQueue(printerName);
        }
    }
}
