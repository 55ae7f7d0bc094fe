/*
 * Splits a Print Schema ticket into a standard PrintTicket and a RicohFeaturePrintTicket, and
 * joins them again for output. The constructor buffers the input once so that both parts parse the
 * same bytes. Each property forwards to one of the two parts: copies, orientation, paper size and
 * colour go to the standard ticket, and the rest go to the Ricoh part. Credentials, user-name type
 * and the print-job type are write-only.
 */
using System.IO;
using System.Linq;
using System.Printing;
using System.Xml;

namespace Ptpc
{
    /// <summary>
    /// Ricoh プリントチケット全体: one ticket made of the standard print ticket (copies, orientation,
    /// paper size, colour) and the Ricoh features of RicohFeaturePrintTicket.
    /// </summary>
    public class RicohWholePrintTicket
    {
        private readonly PrintTicket _printTicket;
        private readonly RicohFeaturePrintTicket _ricohTicket;

        public RicohWholePrintTicket(Stream ptStream)
        {
            // Buffering lets the ticket be read twice even when ptStream cannot seek. ptStream is
            // read from its current position and is not disposed here.
            var whole = new MemoryStream();
            ptStream.CopyTo(whole);
            // The Ricoh part is read first: its prefixes are the ones RemoveFeatures uses.
            _ricohTicket = new RicohFeaturePrintTicket(new MemoryStream(whole.ToArray()));
            // Each ToArray call gives its own stream starting at position 0. The standard ticket
            // is parsed from what RemoveFeatures returns for the second copy.
            _printTicket = new PrintTicket(_ricohTicket.RemoveFeatures(new MemoryStream(whole.ToArray())));
        }

        /// <summary>
        /// The standard ticket with the Ricoh features after it, in one Print Schema document.
        /// </summary>
        public MemoryStream GetXmlStream()
        {
            var document = new XmlDocument();
            // The standard ticket's XML is the base document that receives the Ricoh features.
            document.Load(_printTicket.GetXmlStream());
            var ricoh = new XmlDocument();
            ricoh.Load(_ricohTicket.GetXmlStream());
            // Only element children are taken, so comments and whitespace in the Ricoh root are
            // dropped. ImportNode is required because a node from another XmlDocument cannot be
            // appended directly.
            foreach (XmlElement feature in ricoh.DocumentElement.ChildNodes.OfType<XmlElement>())
            {
                document.DocumentElement.AppendChild(document.ImportNode(feature, true));
            }
            var stream = new MemoryStream();
            document.Save(stream);
            // Rewound so the caller reads from the start; the caller owns and disposes the stream.
            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// A null value means the ticket leaves that setting unspecified.
        /// </summary>
        public int? CopyCount
        {
            get { return _printTicket.CopyCount; }
            set { _printTicket.CopyCount = value; }
        }

        public PageOrientation? PageOrientation
        {
            get { return _printTicket.PageOrientation; }
            set { _printTicket.PageOrientation = value; }
        }

        public PageMediaSize PageMediaSize
        {
            get { return _printTicket.PageMediaSize; }
            set { _printTicket.PageMediaSize = value; }
        }

        public OutputColor? OutputColor
        {
            get { return _printTicket.OutputColor; }
            set { _printTicket.OutputColor = value; }
        }

        /// <summary>
        /// The credential and job-type setters have no getters, so these values can be set here but
        /// not read back.
        /// </summary>
        public string RicUserId
        {
            set { _ricohTicket._RicUserId = value; }
        }

        public string RicPassword
        {
            set { _ricohTicket._RicPassword = value; }
        }

        public JobRicPrintJob? JobRicPrintJob
        {
            set { _ricohTicket._JobRicPrintJob = value; }
        }

        public JobDuplexAllDocumentsDirection? JobDuplexAllDocumentsDirection
        {
            get { return _ricohTicket._JobDuplexAllDocumentsDirection; }
            set { _ricohTicket._JobDuplexAllDocumentsDirection = value; }
        }

        public PagesPerSheet? PagesPerSheet
        {
            get { return _ricohTicket._PagesPerSheet; }
            set { _ricohTicket._PagesPerSheet = value; }
        }

        public PresentationDirection? PresentationDirection
        {
            get { return _ricohTicket._PresentationDirection; }
            set { _ricohTicket._PresentationDirection = value; }
        }

        public Border? Border
        {
            get { return _ricohTicket._Border; }
            set { _ricohTicket._Border = value; }
        }

        public Booklet? Booklet
        {
            get { return _ricohTicket._Booklet; }
            set { _ricohTicket._Booklet = value; }
        }

        public PageResolution? PageResolution
        {
            get { return _ricohTicket._PageResolution; }
            set { _ricohTicket._PageResolution = value; }
        }

        public UserAuthenticationLoginUserNameType? UserAuthenticationLoginUserNameType
        {
            set { _ricohTicket._UserAuthenticationLoginUserNameType = value; }
        }

        public string LoginUserName
        {
            set { _ricohTicket._LoginUserName = value; }
        }

        public string LoginPassword
        {
            set { _ricohTicket._LoginPassword = value; }
        }

        /// <summary>
        /// The C, Y, M and K plane selections are four separate settings, set one at a time; the
        /// Validate mode fills them from Cyan, Yellow, Magenta and Black.
        /// </summary>
        public PagePlaneSelect? PagePlaneSelectC
        {
            get { return _ricohTicket._PagePlaneSelectC; }
            set { _ricohTicket._PagePlaneSelectC = value; }
        }

        public PagePlaneSelect? PagePlaneSelectY
        {
            get { return _ricohTicket._PagePlaneSelectY; }
            set { _ricohTicket._PagePlaneSelectY = value; }
        }

        public PagePlaneSelect? PagePlaneSelectM
        {
            get { return _ricohTicket._PagePlaneSelectM; }
            set { _ricohTicket._PagePlaneSelectM = value; }
        }

        public PagePlaneSelect? PagePlaneSelectK
        {
            get { return _ricohTicket._PagePlaneSelectK; }
            set { _ricohTicket._PagePlaneSelectK = value; }
        }

        public JobInputBin? JobInputBin
        {
            get { return _ricohTicket._JobInputBin; }
            set { _ricohTicket._JobInputBin = value; }
        }

        public JobStapleAllDocuments? JobStapleAllDocuments
        {
            get { return _ricohTicket._JobStapleAllDocuments; }
            set { _ricohTicket._JobStapleAllDocuments = value; }
        }

        public JobHolePunch? JobHolePunch
        {
            get { return _ricohTicket._JobHolePunch; }
            set { _ricohTicket._JobHolePunch = value; }
        }
    }
}
