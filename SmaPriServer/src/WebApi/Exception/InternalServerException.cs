/*
 * Carries an Error value as its name, message and code, plus an optional extra message, for Start
 * to turn into a 500 JSON body. Message is overridden to return the error's own message, and
 * ToString adds the extra message and the stack trace for the log.
 */
using System;
using SmaPri.Server.WebApi;

namespace SmaPri.Server.WebApi.Exception
{
    /// <summary>
    /// エラーメッセージ
    /// </summary>
    public class InternalServerException : ApplicationException
    {
        /// <summary>
        /// エラー
        /// </summary>
        private string _error;
        public string Error { get { return _error; } }

        /// <summary>
        /// メッセージ
        /// </summary>
        private string _message;
        public override string Message
        {
            get
            {
                return _message;
            }
        }
        
        /// <summary>
        /// メッセージコード
        /// </summary>
        private string _messageCode;
        public string MessageCode { get { return _messageCode; } }

        /// <summary>
        /// メッセージ
        /// </summary>
        private string _innerMesage;
        public string InnerMessage { get { return _innerMesage; } }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="error">エラー</param>
        public InternalServerException(Error error)
        {
            // The name, message and code are all taken from the Error value when the exception is
            // built, and they never change afterwards.
            _error = error.ToStringExt();
            _message = error.ToMessage();
            _messageCode = error.ToCode();
        }

        /// <summary>
        /// The extra text shows up only in ToString and InnerMessage. Start puts just Error and
        /// MessageCode into the response.
        /// </summary>
        public InternalServerException(Error error, string innerMessage)
        {
            _error = error.ToStringExt();
            _message = error.ToMessage();
            _messageCode = error.ToCode();
            _innerMesage = innerMessage;
        }

        public override string ToString()
        {
            // The message and the extra text are joined with no separator. A null extra message
            // adds nothing.
            return typeof(InternalServerException).Name + " " + _message + _innerMesage + Environment.NewLine + base.StackTrace;
        }
    }
}
