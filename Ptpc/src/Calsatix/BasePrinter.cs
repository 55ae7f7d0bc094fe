using SmaPri.Server.Helper;
using SmaPri.Server.WebApi.Exception;
using SmaPri.Server.WebApi.Store.Print;
using System.Collections.Generic;
using System.Printing;

namespace Ptpc.Calsatix
{
    /// <summary>
    /// プリンタ共通の印刷設定検証: the copy count, which every printer takes. A printer class adds
    /// its own settings and checks by overriding Validate.
    /// </summary>
    public class BasePrinter
    {
        protected PrintQueue _printQueue;
        /// <summary>
        /// The ticket asked for, before the printer merged and checked it.
        /// </summary>
        protected PrintTicket _printTicket;
        /// <summary>
        /// Index-aligned: each setting the printer refused and the reason.
        /// </summary>
        protected List<string> _errorProperty = new List<string>();
        protected List<BadRequest> _errorReason = new List<BadRequest>();
        private int? _copy;

        protected BasePrinter()
        {
        }

        public BasePrinter(string printerName)
        {
            _printQueue = PrinterHelper.GetPrintQueue(printerName);
        }

        /// <summary>
        /// 部数
        /// </summary>
        public int? Copy
        {
            set
            {
                _copy = value;
            }
        }

        public List<string> ErrorProperty
        {
            get { return _errorProperty; }
        }

        public List<BadRequest> ErrorReason
        {
            get { return _errorReason; }
        }

        public PrintTicket PrintTicket
        {
            get { return _printTicket; }
        }

        /// <summary>
        /// Sets the copy count on the printer's default ticket and has the printer check it; a
        /// count the printer does not keep is refused.
        /// </summary>
        public virtual bool Validate()
        {
            _printTicket = _printQueue.DefaultPrintTicket;
            _printTicket.CopyCount = _copy;
            ValidationResult result = _printQueue.MergeAndValidatePrintTicket(_printTicket, null);
            _errorProperty = new List<string>();
            _errorReason = new List<BadRequest>();
            if (_copy != null && result.ValidatedPrintTicket.CopyCount != _copy)
            {
                _errorProperty.Add(DataMember.GetAttributeName<PrintUnknown>("Copy"));
                _errorReason.Add(BadRequest.RESTNOPTION);
            }
            return _errorProperty.Count == 0;
        }
    }
}
