// Stand-in for BestHTTP.HTTPResponse (HTTP client plug-in): the body of a finished request.
using System.Text;

namespace BestHTTP
{
    public class HTTPResponse
    {
        /// <summary>
        /// The body as UTF-8 text.
        /// </summary>
        public string DataAsText { get; private set; }

        internal HTTPResponse(byte[] data)
        {
            DataAsText = Encoding.UTF8.GetString(data);
        }
    }
}
