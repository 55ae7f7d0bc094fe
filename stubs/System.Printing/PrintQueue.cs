// Stand-in for the Windows print system. A printer (device) is a file printers/<name>.xml beside
// this assembly: its driver and port, the features and options it supports, and its default print
// ticket. The default printer and each printer's user ticket are kept in the current user's
// registry, where Windows keeps them; a job is spooled into
// %SystemRoot%\system32\spool\PRINTERS\<printer>\<job>\ as the document and its ticket.xml.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml;
using Microsoft.Win32;

namespace System.Printing
{
    public class PrintServer
    {
        public PrintQueue GetPrintQueue(string printQueueName)
        {
            return new PrintQueue(this, printQueueName);
        }
    }

    public class LocalPrintServer : PrintServer
    {
        private const string WindowsKey = @"Software\Microsoft\Windows NT\CurrentVersion\Windows";
        private PrintQueue _defaultPrintQueue;

        /// <summary>
        /// The printer named by the Device value ("name,winspool,port"); null when there is none.
        /// </summary>
        public PrintQueue DefaultPrintQueue
        {
            get
            {
                if (_defaultPrintQueue == null)
                {
                    string device = (string)Registry.GetValue(@"HKEY_CURRENT_USER\" + WindowsKey, "Device", "") ?? "";
                    _defaultPrintQueue = device.Length == 0 ? null : GetPrintQueue(device.Split(',')[0]);
                }
                return _defaultPrintQueue;
            }
            set
            {
                _defaultPrintQueue = value;
            }
        }

        public void Commit()
        {
            if (_defaultPrintQueue != null)
            {
                PrintQueue.WriteUserValue(WindowsKey, "Device", _defaultPrintQueue.Name + ",winspool," + _defaultPrintQueue.QueuePort.Name);
            }
        }
    }

    public class PrintPort
    {
        public PrintPort(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public class PrintDriver
    {
        public PrintDriver(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    /// <summary>
    /// This class has no members here, unlike the real PrintSystemJobInfo, which describes the job,
    /// such as its id and status.
    /// </summary>
    public class PrintSystemJobInfo
    {
    }

    public class PrintQueueException : Exception
    {
        public PrintQueueException(string message) : base(message)
        {
        }
    }

    public class PrintQueue : IDisposable
    {
        private const string UserTicketsKey = @"Printers\DevModePerUser";
        private readonly XmlElement _definition;
        private PrintTicket _userPrintTicket;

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
            QueueDriver = new PrintDriver(_definition.GetAttribute("driver"));
        }

        /// <summary>
        /// The folder of printer files: printers/ beside this assembly.
        /// </summary>
        private static string PrintersFolder
        {
            get { return Path.Combine(Path.GetDirectoryName(typeof(PrintQueue).Assembly.Location), "printers"); }
        }

        public string Name { get; private set; }
        public PrintPort QueuePort { get; private set; }
        public PrintDriver QueueDriver { get; private set; }

        public PrintTicket DefaultPrintTicket
        {
            get
            {
                var document = new XmlDocument();
                document.LoadXml(_definition.ChildNodes.OfType<XmlElement>().Single(e => e.LocalName == "PrintTicket").OuterXml);
                return new PrintTicket(document);
            }
        }

        /// <summary>
        /// The ticket this user prints with: the one committed last, else the default.
        /// </summary>
        public PrintTicket UserPrintTicket
        {
            get
            {
                if (_userPrintTicket == null)
                {
                    string xml = (string)Registry.GetValue(@"HKEY_CURRENT_USER\" + UserTicketsKey, Name, null);
                    if (xml == null)
                    {
                        return DefaultPrintTicket;
                    }
                    var document = new XmlDocument();
                    document.LoadXml(xml);
                    _userPrintTicket = new PrintTicket(document);
                }
                return _userPrintTicket;
            }
            set
            {
                _userPrintTicket = value;
            }
        }

        public void Commit()
        {
            if (_userPrintTicket != null)
            {
                WriteUserValue(UserTicketsKey, Name, _userPrintTicket.Document.OuterXml);
            }
        }

        /// <summary>
        /// Only the output colors are filled in here, while the real method reports every
        /// capability the driver lists.
        /// </summary>
        public PrintCapabilities GetPrintCapabilities()
        {
            var colors = new List<OutputColor>();
            XmlElement supports = Supports("{" + PrintTicket.Psk + "}PageOutputColor");
            if (supports != null)
            {
                foreach (string option in supports.GetAttribute("options").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    OutputColor color;
                    if (Enum.TryParse(option.Split(':').Last(), out color))
                    {
                        colors.Add(color);
                    }
                }
            }
            return new PrintCapabilities(new ReadOnlyCollection<OutputColor>(colors));
        }

        /// <summary>
        /// Merges the tickets into this printer's default one (later ones win, feature by feature)
        /// and keeps only what the printer supports: an unsupported option falls back to the
        /// default's, a feature the printer lacks is dropped, and a parameter is held to its maximum.
        /// </summary>
        public ValidationResult MergeAndValidatePrintTicket(PrintTicket basePrintTicket, PrintTicket deltaPrintTicket)
        {
            // The real method asks the printer driver to merge and validate the tickets, and its
            // result also reports conflicts. Here the rules above are applied instead, and no
            // conflict is reported.
            XmlDocument defaults = DefaultPrintTicket.Document;
            var merged = (XmlDocument)defaults.Clone();
            XmlElement root = merged.DocumentElement;
            foreach (PrintTicket ticket in new[] { basePrintTicket, deltaPrintTicket }.Where(t => t != null))
            {
                foreach (XmlElement element in ticket.Document.DocumentElement.ChildNodes.OfType<XmlElement>())
                {
                    XmlElement existing = Child(root, Key(element));
                    var imported = (XmlElement)merged.ImportNode(element, true);
                    if (existing != null)
                    {
                        root.ReplaceChild(imported, existing);
                    }
                    else
                    {
                        root.AppendChild(imported);
                    }
                }
            }
            foreach (XmlElement element in root.ChildNodes.OfType<XmlElement>().ToList())
            {
                if (element.LocalName == "ParameterInit")
                {
                    XmlElement supports = Supports(SchemaName(element));
                    XmlElement value = element.ChildNodes.OfType<XmlElement>().FirstOrDefault();
                    if (supports == null || value == null)
                    {
                        root.RemoveChild(element);
                    }
                    else if (int.Parse(value.InnerText) > int.Parse(supports.GetAttribute("max")))
                    {
                        value.InnerText = supports.GetAttribute("max");
                    }
                }
                else if (element.LocalName == "Feature" && !IsSupported(element))
                {
                    XmlElement fallback = Child(defaults.DocumentElement, Key(element));
                    if (fallback != null && IsSupported(fallback))
                    {
                        root.ReplaceChild(merged.ImportNode(fallback, true), element);
                    }
                    else
                    {
                        root.RemoveChild(element);
                    }
                }
            }
            return new ValidationResult(new PrintTicket(merged));
        }

        /// <summary>
        /// Spools the document with the ticket, as this printer would receive them.
        /// </summary>
        public PrintSystemJobInfo AddJob(string jobName, string documentPath, bool fastCopy, PrintTicket printTicket)
        {
            // This stub copies the file unchanged into a numbered spool folder, with the ticket
            // beside it, and ignores fastCopy. The real AddJob instead puts an XPS document into
            // the queue as a print job and uses fastCopy.
            string spool = Path.Combine(Environment.GetEnvironmentVariable("SystemRoot"), "system32", "spool", "PRINTERS", Name);
            Directory.CreateDirectory(spool);
            int job = Directory.GetDirectories(spool).Length + 1;
            string folder = Directory.CreateDirectory(Path.Combine(spool, job.ToString())).FullName;
            File.Copy(documentPath, Path.Combine(folder, Path.GetFileName(documentPath)));
            printTicket.Document.Save(Path.Combine(folder, "ticket.xml"));
            return new PrintSystemJobInfo();
        }

        /// <summary>
        /// This does nothing here, while the real PrintQueue releases its resources when disposed.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// A feature is supported when the printer lists it, its option is one the printer
        /// lists (where it lists options), its scored values are ones it lists (where it lists
        /// values), and each feature inside it is supported too.
        /// </summary>
        private bool IsSupported(XmlElement feature)
        {
            XmlElement supports = Supports(SchemaName(feature));
            if (supports == null)
            {
                return false;
            }
            foreach (XmlElement option in feature.ChildNodes.OfType<XmlElement>().Where(e => e.LocalName == "Option"))
            {
                if (supports.HasAttribute("options") && !Names(supports, "options").Contains(PrintSchema.Resolve(option, option.GetAttribute("name"))))
                {
                    return false;
                }
                if (supports.HasAttribute("values") && option.GetElementsByTagName("Value", PrintTicket.Psf).Cast<XmlElement>()
                    .Any(value => !supports.GetAttribute("values").Split(' ').Contains(value.InnerText)))
                {
                    return false;
                }
            }
            return feature.ChildNodes.OfType<XmlElement>().Where(e => e.LocalName == "Feature").All(IsSupported);
        }

        private XmlElement Supports(string key)
        {
            return _definition.ChildNodes.OfType<XmlElement>().FirstOrDefault(e => e.LocalName == "Supports"
                && (Names(e, "feature").Contains(key) || Names(e, "parameter").Contains(key)));
        }

        private static IEnumerable<string> Names(XmlElement scope, string attribute)
        {
            return scope.GetAttribute(attribute).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(name => PrintSchema.Resolve(scope, name));
        }

        private static string SchemaName(XmlElement element)
        {
            return PrintSchema.Resolve(element, element.GetAttribute("name"));
        }

        private static string Key(XmlElement element)
        {
            return element.LocalName + SchemaName(element);
        }

        private static XmlElement Child(XmlElement root, string key)
        {
            return root.ChildNodes.OfType<XmlElement>().FirstOrDefault(e => Key(e) == key);
        }

        internal static void WriteUserValue(string keyName, string name, string value)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(keyName))
            {
                key.SetValue(name, value);
                key.Flush();
            }
        }
    }
}
