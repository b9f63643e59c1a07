// Stand-in for norsatec_common_lib (Common.Exceptions): the maker's library can't be had here.
using System;

namespace norsatec_common_lib.Common.Exceptions
{
    public class CustomInternalException : Exception
    {
        public int ErrorCode { get; set; }
        public string ErrorDescription { get; set; }
        public string ReasonPhrase { get; set; }
        public string ErrorStackTrace { get; set; }

        public CustomInternalException(int _errorCode, string _errorDescription, string _stackTrace)
            : base(_errorDescription)
        {
            ErrorCode = _errorCode;
            ErrorDescription = _errorDescription;
            ErrorStackTrace = _stackTrace;
        }
    }
}
