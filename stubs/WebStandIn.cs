// Stand-in for the outside web, which this machine cannot reach: a small HTTP server on the loopback
// address that the host names as the process's HTTP proxy when it runs online. Every page it is
// asked for is a plain web page of the host that was asked for.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WebStandIn : IDisposable
    {
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        public WebStandIn()
        {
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

        static void Answer(TcpClient client)
        {
            using (client)
            using (var stream = client.GetStream())
            {
                var reader = new StreamReader(stream, Encoding.ASCII);
                string requestLine = reader.ReadLine() ?? "";
                string line;
                while (!string.IsNullOrEmpty(line = reader.ReadLine())) { }
                string[] parts = requestLine.Split(' ');
                string host = parts.Length > 1 && Uri.TryCreate(parts[1], UriKind.Absolute, out var uri) ? uri.Host : "localhost";
                string body = "<!doctype html><html itemscope=\"\" itemtype=\"http://schema.org/WebPage\" lang=\"en\"><head><title>"
                    + host + "</title></head><body>" + host + "</body></html>";
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                string head = "HTTP/1.1 200 OK\r\nContent-Type: text/html; charset=utf-8\r\nContent-Length: " + bytes.Length + "\r\nConnection: close\r\n\r\n";
                byte[] headBytes = Encoding.ASCII.GetBytes(head);
                stream.Write(headBytes, 0, headBytes.Length);
                stream.Write(bytes, 0, bytes.Length);
            }
        }

        public void Dispose() { listener.Stop(); }
    }
}
