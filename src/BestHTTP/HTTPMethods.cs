/*
 * Lists six HTTP request methods; Get is the zero-valued default.
 */
namespace BestHTTP
{
    public enum HTTPMethods { Get, Head, Post, Put, Delete, Patch }
}
