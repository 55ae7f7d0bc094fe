/*
 * Reads conf\newcert.p12 from two folders above the executable's directory. It writes the file's
 * bytes as a C# array initializer to certificate.txt in the current working directory, in the same
 * form as the Newcert declaration.
 */
using SmaPri.Server.Helper;
using System.IO;

namespace SmaPri.Server
{
    public class Certificate
    {
        public static void CreateFileTobyte()
        {
            var dirpath = Path.Combine(InfoHelper.GetExePath(), @"..\..\conf\");

            var filename = "newcert.p12";

            dirpath = Path.Combine(dirpath, filename);

            var bb = File.ReadAllBytes(dirpath);
            
            using (var sw = new StreamWriter("certificate.txt"))
            {
                // Each byte is written as a decimal number followed by ", " except the last, so
                // bytes 48 and 130 give "byte[] Newcert = { 48, 130 };".
                sw.Write("byte[] Newcert = { ");
                for (int i = 0; i < bb.Length; i++)
                {
                    sw.Write((int)bb[i]);
                    if (i < bb.Length - 1)
                        sw.Write(", ");
                }

                sw.Write(" };");
            }
           
        }

        public static readonly byte[] Newcert = { };
        public static readonly string Pass = "CERTIFICATE_PASSWORD_PLACEHOLDER";
    }
}
