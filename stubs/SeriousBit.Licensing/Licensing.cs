// Stand-in for the licensing library: reads a machine id and checks product keys. This stand-in
// can check no key, so it refuses every one.
using System;
using System.Text;

namespace SeriousBit.Licensing
{
    [Flags]
    public enum MachineInfo
    {
        MachineName = 4,
    }

    public static class MachineInfoReader
    {
        /// <summary>
        /// A number read from the given parts of this machine, the same on every call here.
        /// </summary>
        public static int ReadMachineID(MachineInfo[] machineInfos)
        {
            var source = new StringBuilder();
            foreach (MachineInfo info in machineInfos)
            {
                if ((info & MachineInfo.MachineName) != 0) source.Append(Environment.MachineName);
            }
            // FNV-1a, so the id does not change between runs as string.GetHashCode may.
            uint hash = 2166136261;
            foreach (byte b in Encoding.UTF8.GetBytes(source.ToString()))
            {
                hash = (hash ^ b) * 16777619;
            }
            return (int)(hash & 0x7fffffff);
        }
    }

    /// <summary>
    /// A product key that passed the check.
    /// </summary>
    public class License
    {
        public string SerialNumber { get; private set; }
        public DateTime? ExpirationDate { get; private set; }

        /// <summary>
        /// The licence that the key holds for this machine, or null when the key is refused: here
        /// always null.
        /// </summary>
        public static License Validate(string productKey, int machineId)
        {
            return null;
        }
    }
}
