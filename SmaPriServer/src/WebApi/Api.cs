/*
 * Routes each HTTP request by its URL-decoded path and its method to a handler object, and sends
 * that handler's GetResponseMessage text as the response body. The sysinfo route and the
 * job-status GET route are answered before any credential check. Every other route first needs
 * AuthHelper to accept the headers as a local ID login; otherwise an authentication request is
 * sent and no route runs. Exceptions from the handlers become JSON error bodies:
 * BadRequestException gives 400, and InternalServerException or any other exception gives 500.
 * Each body builder also sets the response status, so the last builder called decides the status
 * that goes out with Send.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using HttpServer;
using SmaPri.Server.WebApi.Exception;
using SmaPri.Server.WebApi.Helper;
using SmaPri.Server.WebApi.Store;
using Jaf.Logging;
using SmaPri.Server.Authentication;

namespace SmaPri.Server.WebApi
{
    /// <summary>
    /// HTTP要求を解析し、要求に対する応答を行なうクラス
    /// </summary>
    public class Api
    {
        private static readonly Logger logger = LoggerFactory.getLogger(typeof(Api));

        /// <summary>
        /// 要求
        /// </summary>
        private IHttpRequest _req;

        /// <summary>
        /// 応答
        /// </summary>
        private IHttpResponse _res;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="req">要求</param>
        /// <param name="res">応答</param>
        public Api(IHttpRequest req, IHttpResponse res)
        {
            _req = req;
            _res = res;
        }

        /// <summary>
        /// APIに対応する処理を実行する
        /// </summary>
        public void Start()
        {
            // The message stays null until a route or an error handler builds a body. If it is
            // still null after the try/catch, no route matched and the response is an empty 404.
            byte[] message = null;

            try
            {
                //PATH取得
                string path = _req.Uri.AbsolutePath.TrimStart(new char[] { '/' });
                // All leading slashes are removed before decoding, so "//sysinfo" becomes
                // "sysinfo". Decoding then lets "print%2Fjobs/..." match the same route as the
                // plain form.
                path = HttpUtility.UrlDecode(path, Encoding.UTF8);

                //バージョン情報
                if (path.Equals("sysinfo", StringComparison.OrdinalIgnoreCase) && _req.Method.Equals("GET", StringComparison.Ordinal))
                {
                    logger.Trace(SmaPriLib.Properties.SmaPriResources.TraceApiPath + path);
                    logger.Debug(SmaPriLib.Properties.SmaPriResources.DebugClientVersion  + GetClientVersion());
                    var core = new SysInfo();
                    message = SetMessage(core.GetResponseMessage());
                }

                //ジョブ状態取得
                else if (IsPrintJobs(path) && _req.Method.Equals("GET", StringComparison.Ordinal))
                {
                    logger.Trace(SmaPriLib.Properties.SmaPriResources.TraceApiPath + path);
                    logger.Debug(SmaPriLib.Properties.SmaPriResources.DebugClientVersion + GetClientVersion());
                    // IsPrintJobs has already checked the shape of the path, so GetJobid returns
                    // the 8-4-4-4-12 id at its end.
                    var core = new PrintJobsStatus(GetJobid(path));
                    message = SetMessage(core.GetResponseMessage());
                }

                // Only the two routes above can have set message by this point. Returning early
                // here is what lets them skip authentication.
                if (message != null)
                {
                    Send(message);
                    return;
                }
                var auth = new AuthHelper(_req, _res);
                // A request with no authorization headers, or whose credentials fail the local
                // login, gets an authentication request instead of a route result.
                if (auth.IsAuthHeadersNull() || !auth.IsLocalIdLogin())
                {
                    auth.SendRequestAuth();
                    return;
                }
                // These entries are written only after authentication succeeds, so rejected
                // requests on these paths are not traced.
                logger.Trace(SmaPriLib.Properties.SmaPriResources.TraceApiPath + path);
                logger.Debug(SmaPriLib.Properties.SmaPriResources.DebugClientVersion + GetClientVersion());
                //既定プリンタ
                if (path.Equals("default_printer", StringComparison.OrdinalIgnoreCase) && _req.Method.Equals("GET", StringComparison.Ordinal))
                {
                    // The handlers below get the AuthHelper so they can act with the caller's id,
                    // password and domain.
                    var core = new DefaultPrinter(auth);
                    message = SetMessage(core.GetResponseMessage());
                }
                //プリンタ一覧
                else if (path.Equals("printers", StringComparison.OrdinalIgnoreCase) && _req.Method.Equals("GET", StringComparison.Ordinal))
                {
                    var core = new Printers(auth);
                    message = SetMessage(core.GetResponseMessage());
                }
                //対応アプリケーション
                else if (path.Equals("apps", StringComparison.OrdinalIgnoreCase) && _req.Method.Equals("GET", StringComparison.Ordinal))
                {
                    var core = new Apps(auth);
                    message = SetMessage(core.GetResponseMessage());
                }
                //印刷予約
                else if (path.Equals("print/reserve", StringComparison.OrdinalIgnoreCase) && _req.Method.Equals("POST", StringComparison.Ordinal))
                {
                    // The body is read in full first. An empty body throws BadRequestException
                    // (BadNotFoundData) before PrintReserve is built. The client's remote address
                    // is passed as text.
                    var core = new PrintReserve(GetRequestBody(), auth, _req.RemoteEndPoint.Address.ToString());
                    message = SetMessage(core.GetResponseMessage());
                }
                //ジョブキャンセル
                else if (IsPrintJobs(path) && _req.Method.Equals("POST", StringComparison.OrdinalIgnoreCase))
                {
                    // The action query value chooses between cancel and execute. Any other
                    // non-null value leaves message null, so the request ends as a 404.
                    var action = _req.QueryString["action"].Value;
                    //3.3 ジョブのキャンセル
                    if (action != null && action.Equals("cancel", StringComparison.InvariantCultureIgnoreCase))
                    {
                        var core = new PrintJobsCancel(GetJobid(path));
                        message = SetMessage(core.GetResponseMessage());
                    }
                    else if(action == null) //3.1 印刷実行
                    {
                        // Running a job needs a multipart/form-data body. Without one, the request
                        // fails as a 400 with BadNotFoundMultipart.
                        if (!IsMultipartFormdata())
                        {
                            throw new BadRequestException("Header", BadRequest.BadNotFoundMultipart);
                        }
                        // The final false marks a first run. The PUT route below passes true for a
                        // re-run of the same job id.
                        var core = new PrintJobsExecute(GetJobid(path), _req, auth, false);
                        message = SetMessage(core.GetResponseMessage());
                    }
                }
                //印刷再実行
                else if (IsPrintJobs(path) && _req.Method.Equals("PUT", StringComparison.OrdinalIgnoreCase))
                {
                    // In this route and the POST job route, the method is compared ignoring case,
                    // so "put" also matches. The earlier routes use an exact comparison.
                    var core = new PrintJobsExecute(GetJobid(path), _req, auth, true);
                    message = SetMessage(core.GetResponseMessage());
                }
            }
            catch (BadRequestException be)
            {
                logger.Error(be + Environment.NewLine + GetClientVersion());
                var errorstore = new BadRequestErrorStore();
                // The reason codes, not the reason message texts, are placed in the store's
                // BadReason field.
                errorstore.BadRequest = be.BadRequest;
                errorstore.BadReason = be.BadReasonCode;
                // Sets status 400 and turns the store into a JSON body.
                message = this.SetErrorMessage<BadRequestErrorStore>(errorstore, HttpStatusCode.BadRequest);
            }
            catch (InternalServerException ie)
            {
                logger.Error(ie + Environment.NewLine + GetClientVersion());
                var errorstore = new InternalServerErrorStore();
                errorstore.Error = ie.Error;
                errorstore.Message = ie.MessageCode;
                message = this.SetErrorMessage<InternalServerErrorStore>(errorstore, HttpStatusCode.InternalServerError);
            }
            catch (System.Exception e)
            {
                logger.Error(e + Environment.NewLine + GetClientVersion());
                // Any exception of another type is reported as Error.Unknown, so the exception's
                // own text appears only in the log and not in the response.
                var error = Error.Unknown;
                var errorstore = new InternalServerErrorStore();
                errorstore.Error = error.ToStringExt();
                errorstore.Message = error.ToCode();
                message = this.SetErrorMessage<InternalServerErrorStore>(errorstore, HttpStatusCode.InternalServerError);
            }

            //いずれの処理にも当てはまらないAPI
            if (message == null)
            {
                // An empty body sent with status 404.
                message = SetErrorMessage(string.Empty, HttpStatusCode.NotFound);
            }
            Send(message);
            return;
        }

        /// <summary>
        /// 応答を送る
        /// </summary>
        /// <param name="body">本文</param>
        private void Send(byte[] body)
        {
            // Writes the whole array and then sends. The status must already be set, which every
            // SetMessage and SetErrorMessage overload does.
            _res.Body.Write(body, 0, body.Length);
            _res.Send();
        }

        /// <summary>
        /// Content-TypeがMultipartFormdataかどうかを判定する。
        /// </summary>
        /// <returns>true：はい　false：いいえ</returns>
        private bool IsMultipartFormdata()
        {
            var content = _req.Headers["content-type"];
            if (content == null)
            {
                return false;
            }
            // This regex is case-sensitive and needs the semicolon. So a bare
            // "multipart/form-data" or "Multipart/Form-Data; boundary=x" returns false.
            var match = new System.Text.RegularExpressions.Regex("^multipart/form-data;");
            return match.IsMatch(content);
        }

        /// <summary>
        /// 印刷ジョブURLかどうかを判定する。
        /// </summary>
        /// <param name="path">PATH</param>
        /// <returns>true:ジョブURL　false:ジョブURLではない</returns>
        private bool IsPrintJobs(string path)
        {
            // The pattern is anchored at both ends, so a path with extra text after the
            // 8-4-4-4-12 id is no job URL.
            var match = new System.Text.RegularExpressions.Regex("^print/jobs/\\w{8}-\\w{4}-\\w{4}-\\w{4}-\\w{12}$");
            // \w matches any letter, digit or underscore, not only hex digits, so
            // "print/jobs/zzzzzzzz-zzzz-zzzz-zzzz-zzzzzzzzzzzz" also counts as a job URL.
            return match.IsMatch(path);
        }

        /// <summary>
        /// ジョブID取得
        /// </summary>
        /// <param name="path">PATH</param>
        /// <returns>ジョブID</returns>
        private string GetJobid(string path)
        {
            // Takes the text after the last slash; for "print/jobs/{id}", the only job URL that
            // IsPrintJobs accepts, that is the id.
            return path.Substring(path.LastIndexOf("/") + 1);
        }

        /// <summary>
        /// 要求からbodyを取得する。
        /// </summary>
        /// <returns>bodyの中身</returns>
        private string GetRequestBody()
        {
            var body = string.Empty;
            var stream = _req.Body;
            // Disposing the reader at the end of the using block also closes the request body
            // stream.
            using (System.IO.StreamReader reader = new System.IO.StreamReader(stream, System.Text.Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            // Only a zero-length body is rejected, as 400 BadNotFoundData. Whitespace-only text
            // passes.
            if (body.Length <= 0)
            {
                throw new BadRequestException("body", BadRequest.BadNotFoundData);
            }
            return body;
        }

        /// <summary>
        /// 応答メッセージを組み立てる
        /// </summary>
        /// <param name="message">メッセージ本文</param>
        /// <returns>応答メッセージ</returns>
        private byte[] SetMessage(string message)
        {
            // Every successful route reaches the response through here, which sets status 200.
            _res.Status = HttpStatusCode.OK;
            return Encoding.UTF8.GetBytes(message);
        }

        /// <summary>
        /// 応答メッセージを組み立てる
        /// </summary>
        /// <typeparam name="T">変換先の型</typeparam>
        /// <param name="message">メッセージ本文</param>
        /// <returns>応答メッセージ</returns>
        private byte[] SetMessage<T>(object message)
        {
            _res.Status = HttpStatusCode.OK;
            var jsonHelper = new JsonHelper();
            // The object is cast to T before it is serialized, so an object of any other type
            // throws InvalidCastException.
            return Encoding.UTF8.GetBytes(jsonHelper.ObjectToJson<T>((T)message));
        }

        /// <summary>
        /// エラー応答メッセージを組み立てる
        /// </summary>
        /// <param name="message">メッセージ本文</param>
        /// <param name="code">ステータスコード</param>
        /// <returns>応答メッセージ</returns>
        private byte[] SetErrorMessage(string message, HttpStatusCode code)
        {
            // The status comes from the caller, for example 404 for an unmatched route.
            _res.Status = code;
            return Encoding.UTF8.GetBytes(message);
        }

        /// <summary>
        /// エラー応答メッセージを組み立てる
        /// </summary>
        /// <typeparam name="T">変換先の型</typeparam>
        /// <param name="message">メッセージ本文</param>
        /// <param name="code">ステータスコード</param>
        /// <returns>応答メッセージ</returns>
        private byte[] SetErrorMessage<T>(object message, HttpStatusCode code)
        {
            _res.Status = code;
            var jsonHelper = new JsonHelper();
            return Encoding.UTF8.GetBytes(jsonHelper.ObjectToJson<T>((T)message));
        }

        /// <summary>
        /// クライアントのバージョンを取得する
        /// </summary>
        /// <returns>クライアントバージョン</returns>
        private string GetClientVersion()
        {
            var version = string.Empty;
            // Both headers must be present; otherwise the log gets an empty string. For example,
            // version "2.1" with OS "iOS" gives "2.1(iOS)".
            if (_req.Headers["X-KantanMobilePrint-Client-Version"] != null && _req.Headers["X-KantanMobilePrint-Client-OS"] != null)
            {
                version = _req.Headers["X-KantanMobilePrint-Client-Version"] + "(" + _req.Headers["X-KantanMobilePrint-Client-OS"] + ")";
            }
            return version;
        }
    }
}
