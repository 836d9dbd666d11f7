/*
 * Separates plain HTTP from WebSocket; with no modifier the enum is internal.
 */
namespace BestHTTP
{
    enum SupportedProtocols
    {
        HTTP,
        WebSocket
    }
}
