/*
 * Lists form encoding choices; Automatic is the zero-valued default.
 */
namespace BestHTTP.Forms
{
    public enum HTTPFormUsage
    {
        Automatic,
        UrlEncoded,
        Multipart,
        Unity
    }
}
