// Stand-in for System.ServiceModel.Web.WebFaultException of the .NET Framework, which Mono's
// System.ServiceModel(.Web) does not hold: under Mono a method that throws it cannot be compiled at
// run time, so the whole operation fails before its first line. 023 takes this one instead (its
// reference to the framework's System.ServiceModel.Web carries an alias). A fault carrying the
// HTTP status code; Mono's web-HTTP dispatcher answers it, like any fault, with status 500.
using System.Net;

namespace System.ServiceModel.Web
{
    public class WebFaultException : FaultException
    {
        public HttpStatusCode StatusCode { get; private set; }

        public WebFaultException(HttpStatusCode statusCode) : base(statusCode.ToString())
        {
            StatusCode = statusCode;
        }
    }
}
