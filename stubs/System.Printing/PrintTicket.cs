// Stand-in for the Windows print system: print tickets as Print Schema XML, with the standard
// features the program reads and writes.
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml;

namespace System.Printing
{
    public enum PageOrientation { Unknown, Landscape, Portrait }

    public enum OutputColor { Unknown, Color, Monochrome }

    /// <summary>
    /// This enum holds only a few of the names in the real PageMediaSizeName.
    /// </summary>
    public enum PageMediaSizeName
    {
        Unknown, ISOA0, ISOA1, ISOA2, ISOA3, ISOA4, ISOA5, ISOA6, JISB1, JISB2, JISB3, JISB4, JISB5, JISB6,
        JapanHagakiPostcard, JapanDoubleHagakiPostcardRotated, NorthAmerica11x17, NorthAmericaLegal,
        NorthAmericaLetter, NorthAmericaStatement,
    }

    /// <summary>
    /// This stub carries only the size's name, while the real PageMediaSize also has Width and
    /// Height.
    /// </summary>
    public sealed class PageMediaSize
    {
        public PageMediaSize(PageMediaSizeName mediaSizeName)
        {
            PageMediaSizeName = mediaSizeName;
        }

        public PageMediaSizeName? PageMediaSizeName { get; private set; }
    }

    public sealed class PrintTicket
    {
        internal const string Psf = "http://schemas.microsoft.com/windows/2003/08/printing/printschemaframework";
        internal const string Psk = "http://schemas.microsoft.com/windows/2003/08/printing/printschemakeywords";

        internal readonly XmlDocument Document = new XmlDocument();

        public PrintTicket(Stream xmlStream)
        {
            Document.Load(xmlStream);
        }

        internal PrintTicket(XmlDocument document)
        {
            Document = document;
        }

        public MemoryStream GetXmlStream()
        {
            var stream = new MemoryStream();
            Document.Save(stream);
            stream.Position = 0;
            return stream;
        }

        public int? CopyCount
        {
            get
            {
                XmlElement value = Find("ParameterInit", "JobCopiesAllDocuments", false);
                return value == null ? (int?)null : int.Parse(value.InnerText);
            }
            set
            {
                if (value != null)
                {
                    Find("ParameterInit", "JobCopiesAllDocuments", true).InnerText = value.ToString();
                }
            }
        }

        public PageOrientation? PageOrientation
        {
            get { return Option<PageOrientation>("PageOrientation"); }
            set { SetOption("PageOrientation", value); }
        }

        public OutputColor? OutputColor
        {
            get { return Option<OutputColor>("PageOutputColor"); }
            set { SetOption("PageOutputColor", value); }
        }

        public PageMediaSize PageMediaSize
        {
            get
            {
                PageMediaSizeName? name = Option<PageMediaSizeName>("PageMediaSize");
                return name == null ? null : new PageMediaSize(name.Value);
            }
            set { SetOption("PageMediaSize", value == null ? null : value.PageMediaSizeName); }
        }

        private T? Option<T>(string feature) where T : struct
        {
            XmlElement option = Find("Feature", feature, false);
            if (option == null)
            {
                return null;
            }
            string local = option.GetAttribute("name").Split(':').Last();
            T value;
            return Enum.TryParse(local, out value) ? value : default(T);
        }

        private void SetOption<T>(string feature, T? value) where T : struct
        {
            if (value != null)
            {
                Find("Feature", feature, true).SetAttribute("name", Prefix(Psk) + ":" + value);
            }
        }

        /// <summary>
        /// The Option of a top-level psk Feature, or the Value of a psk ParameterInit; made when
        /// create is set and it is missing.
        /// </summary>
        private XmlElement Find(string kind, string keyword, bool create)
        {
            XmlElement root = Document.DocumentElement;
            string child = kind == "Feature" ? "Option" : "Value";
            foreach (XmlElement element in root.ChildNodes.OfType<XmlElement>())
            {
                if (element.LocalName == kind && PrintSchema.Resolve(element, element.GetAttribute("name")) == "{" + Psk + "}" + keyword)
                {
                    XmlElement found = element.ChildNodes.OfType<XmlElement>().FirstOrDefault(e => e.LocalName == child);
                    if (found != null || !create)
                    {
                        return found;
                    }
                    return (XmlElement)element.AppendChild(Document.CreateElement(Prefix(Psf), child, Psf));
                }
            }
            if (!create)
            {
                return null;
            }
            XmlElement made = Document.CreateElement(Prefix(Psf), kind, Psf);
            made.SetAttribute("name", Prefix(Psk) + ":" + keyword);
            root.AppendChild(made);
            return (XmlElement)made.AppendChild(Document.CreateElement(Prefix(Psf), child, Psf));
        }

        private string Prefix(string ns)
        {
            string prefix = Document.DocumentElement.GetPrefixOfNamespace(ns);
            if (string.IsNullOrEmpty(prefix))
            {
                prefix = ns == Psf ? "psf" : "psk";
                Document.DocumentElement.SetAttribute("xmlns:" + prefix, ns);
            }
            return prefix;
        }
    }

    /// <summary>
    /// This stub holds only the output colors, while the real PrintCapabilities also lists media
    /// sizes, orientations, copy counts and other capabilities.
    /// </summary>
    public sealed class PrintCapabilities
    {
        internal PrintCapabilities(ReadOnlyCollection<OutputColor> outputColorCapability)
        {
            OutputColorCapability = outputColorCapability;
        }

        public ReadOnlyCollection<OutputColor> OutputColorCapability { get; private set; }
    }

    /// <summary>
    /// This stub carries only the validated ticket, while the real ValidationResult also has a
    /// ConflictStatus.
    /// </summary>
    public sealed class ValidationResult
    {
        internal ValidationResult(PrintTicket validated)
        {
            ValidatedPrintTicket = validated;
        }

        public PrintTicket ValidatedPrintTicket { get; private set; }
    }

    /// <summary>
    /// Print Schema names ("prefix:keyword" in attribute values) compared by namespace.
    /// </summary>
    internal static class PrintSchema
    {
        public static string Resolve(XmlElement scope, string qualifiedName)
        {
            int colon = qualifiedName.IndexOf(':');
            string ns = colon < 0 ? "" : scope.GetNamespaceOfPrefix(qualifiedName.Substring(0, colon));
            return "{" + ns + "}" + qualifiedName.Substring(colon + 1);
        }
    }
}
