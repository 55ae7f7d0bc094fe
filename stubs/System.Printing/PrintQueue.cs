// Stand-in for the Windows print system: a printer (device) is a file printers/<name>.xml beside
// this assembly, naming its driver and port.
using System.IO;
using System.Xml;

namespace System.Printing
{
    public class PrintServer : IDisposable
    {
        public PrintQueue GetPrintQueue(string printQueueName)
        {
            return new PrintQueue(this, printQueueName);
        }

        public void Dispose()
        {
        }
    }

    public class LocalPrintServer : PrintServer
    {
    }

    public class PrintPort
    {
        public PrintPort(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public class PrintQueueException : Exception
    {
        public PrintQueueException(string message) : base(message)
        {
        }
    }

    public class PrintQueue : IDisposable
    {
        private readonly XmlElement _definition;

        public PrintQueue(PrintServer printServer, string printQueueName)
        {
            string file = Path.Combine(PrintersFolder, printQueueName + ".xml");
            if (!File.Exists(file))
            {
                throw new PrintQueueException("No printer named " + printQueueName);
            }
            var document = new XmlDocument();
            document.Load(file);
            _definition = document.DocumentElement;
            Name = printQueueName;
            QueuePort = new PrintPort(_definition.GetAttribute("port"));
        }

        /// <summary>
        /// The folder of printer files: printers/ beside this assembly.
        /// </summary>
        public static string PrintersFolder
        {
            get { return Path.Combine(Path.GetDirectoryName(typeof(PrintQueue).Assembly.Location), "printers"); }
        }

        public string Name { get; private set; }
        public PrintPort QueuePort { get; private set; }

        public void Dispose()
        {
        }
    }
}
