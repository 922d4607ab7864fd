// Stand-in for the game's switch server: an HTTP server on 127.0.0.1 (a free port) that answers
// GET /lwgame/get_game_switch?game=ID with {"code":"0","data":"<switch>"}, the switch given at start.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

/// <summary>
/// Listens on a port the system picks, which Url reads back; each connection is answered on its own
/// task from the request line alone, and Dispose ends the accept loop.
/// </summary>
public sealed class SwitchServer : IDisposable
{
    readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
    readonly string switchValue;

    /// <summary>The URL up to the game id, as the loader's setting takes it.</summary>
    public string Url => $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/lwgame/get_game_switch?game=";

    public SwitchServer(string switchValue)
    {
        this.switchValue = switchValue;
        listener.Start();
        Task.Run(Serve);
    }

    async Task Serve()
    {
        while (true)
        {
            TcpClient client;
            try { client = await listener.AcceptTcpClientAsync(); }
            catch (Exception) { return; }
            _ = Task.Run(() => Answer(client));
        }
    }

    void Answer(TcpClient client)
    {
        using (client)
        using (NetworkStream stream = client.GetStream())
        {
            var reader = new StreamReader(stream, Encoding.ASCII);
            string[] request = (reader.ReadLine() ?? "").Split(' ');
            while (!string.IsNullOrEmpty(reader.ReadLine())) { }
            string target = request.Length > 1 ? request[1] : "";
            bool found = request[0] == "GET" && target.StartsWith("/lwgame/get_game_switch?game=");
            string body = found ? "{\"code\":\"0\",\"data\":\"" + switchValue + "\"}" : "{\"code\":\"404\"}";
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            string head = $"HTTP/1.1 {(found ? "200 OK" : "404 Not Found")}\r\nContent-Type: application/json\r\nContent-Length: {bytes.Length}\r\nConnection: close\r\n\r\n";
            stream.Write(Encoding.ASCII.GetBytes(head));
            stream.Write(bytes);
        }
    }

    public void Dispose() => listener.Stop();
}
