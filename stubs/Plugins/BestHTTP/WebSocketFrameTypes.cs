// Stand-in for BestHTTP.WebSocket.Frames.WebSocketFrameTypes (HTTP client plug-in): the type src names;
// src names none of its members.
namespace BestHTTP.WebSocket.Frames
{
    public enum WebSocketFrameTypes
    {
    }
}
