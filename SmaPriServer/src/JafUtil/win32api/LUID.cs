using System.Runtime.InteropServices;

namespace SmaPri.Server.JafUtil.win32api
{
    [StructLayout(LayoutKind.Sequential)]
    public struct LUID
    {
        //DWORD has range of 0x00000000  -  0xFFFFFFFF. so int will do the job
        public int LowPart;
        public int HighPart;
    }
}
