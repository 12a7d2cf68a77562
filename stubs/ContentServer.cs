// Stand-in for the showroom download server and YouTube's streams: serves stubs/content over HTTP on a loopback port (origin or proxy form, GET and HEAD).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class ContentServer
{
    TcpListener listener;
    readonly string root;
    int port;

    public ContentServer(string root)
    {
        this.root = root;
        Start();
    }

    public string Url => "http://127.0.0.1:" + port + "/";

    // Listens again on the same port after a Stop.
    public void Start()
    {
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        port = ((IPEndPoint)listener.LocalEndpoint).Port;
        var current = listener;
        new Thread(() => Accept(current)) { IsBackground = true }.Start();
    }

    // Starts a server on the content folder beside the program and points http_proxy and YOUTUBE_STREAMS at it.
    public static ContentServer StartForApp()
    {
        var server = new ContentServer(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "content"));
        Environment.SetEnvironmentVariable("http_proxy", server.Url);
        Environment.SetEnvironmentVariable("YOUTUBE_STREAMS", "http://youtube.example/youtube/");
        return server;
    }

    public void Stop() => listener.Stop();

    void Accept(TcpListener current)
    {
        try
        {
            while (true)
            {
                var client = current.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }
        catch (Exception) { }
    }

    void Serve(TcpClient client)
    {
        using (client)
        using (var stream = client.GetStream())
        {
            var reader = new StreamReader(stream, Encoding.ASCII);
            var parts = (reader.ReadLine() ?? "").Split(' ');
            string line;
            while (!string.IsNullOrEmpty(line = reader.ReadLine())) { }
            if (parts.Length < 2) return;
            string path = parts[1];
            if (path.StartsWith("http://")) path = path.Substring(path.IndexOf('/', 7));
            string file = Path.Combine(root, Uri.UnescapeDataString(path).TrimStart('/'));
            byte[] body = File.Exists(file) && !path.Contains("..") ? File.ReadAllBytes(file) : null;
            string head = body == null ? "HTTP/1.0 404 Not Found\r\nContent-Length: 0\r\n\r\n"
                : "HTTP/1.0 200 OK\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
            var h = Encoding.ASCII.GetBytes(head);
            stream.Write(h, 0, h.Length);
            if (body != null && parts[0] == "GET") stream.Write(body, 0, body.Length);
        }
    }
}
