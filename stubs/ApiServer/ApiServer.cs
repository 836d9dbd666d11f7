// Stand-in for the game's server, the REST API at AssetRestfulAPI.apiServerAddr: an HTTP listener on 127.0.0.1 that
// keeps and prints the last player data and version info it received and answers getPromise from its own setting.
// dotnet run --project stubs/ApiServer [-- PORT [ISENABLE]]   (or API_SERVER_PORT, API_SERVER_ISENABLE; 8765, false)
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

public class ApiServer : IDisposable
{
    private readonly HttpListener listener = new HttpListener();

    // "http://127.0.0.1:PORT/", the apiServerAddr that reaches it.
    public readonly string Address;

    // What channelControl/getPromise answers as isEnable.
    public volatile bool IsEnable;

    // The last bodies of playerDataContorl/setData (uniID, playerData) and versionInfoContorl/set (uniID, appVerCode,
    // appVerName, resVerCode, resVerName).
    public volatile Dictionary<string, string> PlayerData, VersionInfo;

    public ApiServer(int port, bool isEnable)
    {
        IsEnable = isEnable;
        Address = "http://127.0.0.1:" + port + "/";
        listener.Prefixes.Add(Address);
        listener.Start();
        Task.Run(Serve);
    }

    public static void Main(string[] args)
    {
        int port = int.Parse(args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("API_SERVER_PORT") ?? "8765");
        bool isEnable = bool.Parse(args.Length > 1 ? args[1] : Environment.GetEnvironmentVariable("API_SERVER_ISENABLE") ?? "false");
        using (ApiServer server = new ApiServer(port, isEnable))
        {
            Console.WriteLine("Listening on " + server.Address + " (isEnable " + isEnable + "); Ctrl+C ends.");
            Thread.Sleep(Timeout.Infinite);
        }
    }

    private async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await listener.GetContextAsync();
            }
            catch (Exception)
            {
                return; // stopped
            }
            Answer(context);
        }
    }

    private void Answer(HttpListenerContext context)
    {
        string path = context.Request.Url.AbsolutePath.Trim('/');
        string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
        Console.WriteLine(path + " " + body);
        string answer = "{}";
        try
        {
            switch (path)
            {
                case "playerDataContorl/setData":
                    PlayerData = JsonSerializer.Deserialize<Dictionary<string, string>>(body);
                    break;
                case "versionInfoContorl/set":
                    VersionInfo = JsonSerializer.Deserialize<Dictionary<string, string>>(body);
                    break;
                case "channelControl/getPromise":
                    answer = "{\"isEnable\":" + (IsEnable ? "true" : "false") + "}";
                    break;
                default:
                    context.Response.StatusCode = 404;
                    break;
            }
        }
        catch (JsonException)
        {
            context.Response.StatusCode = 400;
        }
        context.Response.ContentType = "application/json";
        context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(answer));
        context.Response.Close();
    }

    public void Dispose()
    {
        listener.Close();
    }
}
