/*
 * Defines the bad-request reason codes and an exception that carries three parallel lists: the
 * items at fault, the reason messages and the numeric reason codes. Start copies these lists into
 * a 400 response. Extension methods turn each reason into a message from resources, or into its
 * number as text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SmaPri.Server.WebApi;

namespace SmaPri.Server.WebApi.Exception
{
    /// <summary>
    /// 不正リクエスト
    /// </summary>
    public enum BadRequest
    {
        Unknown = 0,
        BadNotFoundMultipart = 1, //BadNotFoundMultipart
        BadInvalidInputValue = 2, //BadInvalidInputValue
        RESTNOPTION = 3, //プリンタが対応していない設定
        BadFilenameTooLong = 4, //BadFilenameTooLong
        BadNotFoundData = 5, //BadNotFoundData
        BadNotFoundUploadFile = 6, //BadNotFoundUploadFile
    }

    public static class BadRequestExtension
    {
        public static string ToMessage(this BadRequest e)
        {
            BadRequest type = e;
            switch (type)
            {
                // 不正なリクエスト
                case BadRequest.BadNotFoundMultipart: return SmaPriLib.Properties.SmaPriResources.BadNotFoundMultipart;
                case BadRequest.BadInvalidInputValue: return SmaPriLib.Properties.SmaPriResources.BadInvalidInputValue;
                case BadRequest.BadFilenameTooLong: return SmaPriLib.Properties.SmaPriResources.BadFilenameTooLong;
                case BadRequest.BadNotFoundData: return SmaPriLib.Properties.SmaPriResources.BadNotFoundData;
                case BadRequest.BadNotFoundUploadFile: return SmaPriLib.Properties.SmaPriResources.BadNotFoundUploadFile;
                // Unknown and RESTNOPTION have no resource case here, so they fall back to the
                // enum name, for example "RESTNOPTION".
                default: return e.ToString();
            }
        }

        public static string ToCode(this BadRequest e)
        {
            // The numeric value as text; for example, BadNotFoundData gives "5".
            return ((int)e).ToString();
        }
    }

    /// <summary>
    /// 不正リクエスト
    /// </summary>
    public class BadRequestException : ApplicationException
    {
        /// <summary>
        /// リクエスト
        /// </summary>
        private List<string> _badRequest;
        public List<string> BadRequest { get { return _badRequest; } }

        /// <summary>
        /// 理由
        /// </summary>
        private List<string> _badReason;
        public List<string> BadReason { get { return _badReason; } }

        /// <summary>
        /// 理由コード
        /// </summary>
        private List<string> _badReasonCode;
        public List<string> BadReasonCode { get { return _badReasonCode; } }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="badRequest">リクエスト</param>
        /// <param name="badReason">理由</param>
        public BadRequestException(string badRequest, BadRequest badReason)
		{
            // Wraps the single item and reason in one-element lists, so this constructor gives the
            // same list shape as the others.
            var br = new List<string>();
            br.Add(badRequest);
            _badRequest = br;
            var brs = new List<string>();
            brs.Add(badReason.ToMessage());
            _badReason = brs;
            var brc = new List<string>();
            brc.Add(badReason.ToCode());
            _badReasonCode = brc;
		}

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="badRequest">リクエスト</param>
        /// <param name="badReason">理由</param>
        public BadRequestException(List<string> badRequest, List<BadRequest> badReason)
        {
            if (badReason.Count != badReason.Count)
            {
                throw new ArgumentException();
            }
            // The request list is kept as passed. Reasons are converted in order, so the message
            // and the code at the same index come from the same reason.
            _badRequest = badRequest;
            var brs = new List<string>();
            var brc = new List<string>();
            foreach (var br in badReason)
            {
                brs.Add(br.ToMessage());
                brc.Add(br.ToCode());
            }
            _badReason = brs;
            _badReasonCode = brc;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="badRequest">リクエスト</param>
        /// <param name="badReason">理由</param>
        /// <param name="badReasonCode">理由コード</param>
        public BadRequestException(List<string> badRequest, List<string> badReason, List<string> badReasonCode)
        {
            // All three lists are stored as given, without checking their lengths.
            _badRequest = badRequest;
            _badReason = badReason;
            _badReasonCode = badReasonCode;
        }

        public override string ToString()
        {
            StringBuilder temp = new StringBuilder();
            temp.Append("bad_request:");
            foreach (var str in _badRequest)
            {
                temp.Append(str + " ");
            }
            temp.Append("bad_reason:");
            foreach (var str in _badReason)
            {
                temp.Append(str + " ");
            }
            // The output starts with the enum name "BadRequest", for example "BadRequest
            // bad_request:Header bad_reason:<message> ". Reason codes are not included.
            return typeof(BadRequest).Name + " " + temp.ToString();
        }
    }
}
