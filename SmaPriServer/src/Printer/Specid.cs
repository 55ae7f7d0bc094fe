/*
 * Printer spec identifiers, with UNKNOWN_PRINTER at 0 and models from 100.
 */
namespace SmaPri.Server.Printer
{
    public enum Specid
    {
        UNKNOWN_PRINTER = 0,
        RICOH_MONOCHROME_PRINTER_GENERIC = 100,
        RICOH_COLOR_PRINTER_GENERIC = 101,
    }
}
