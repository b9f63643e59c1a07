/*
 * Carries an HTTP status together with an error code, description, reason phrase and optional
 * stack trace text, which the controllers fill when they translate failures. The description also
 * becomes the Exception message through the base constructor.
 */
using System;
using System.Net;

namespace ixbenex.Exceptions
{
    public class CustomApiException : Exception
    {
        public int ErrorCode { get; set; }
        public string ErrorDescription { get; set; }
        public string ReasonPhrase { get; set; }
        public string ErrorStackTrace { get; set; }
        public HttpStatusCode HttpStatus { get; set; }

        public CustomApiException(HttpStatusCode httpStatus, int errorCode,string errorDescription, string reasonPhrase, string stackTrace = null)
            :base(errorDescription)
        {
            HttpStatus = httpStatus;
            ErrorCode = errorCode;
            ErrorDescription = errorDescription;
            ReasonPhrase = reasonPhrase;
            ErrorStackTrace = stackTrace;
        }
    }
}
