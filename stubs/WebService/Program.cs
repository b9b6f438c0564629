// Stand-in for the maker's web service (the hosts that RalteTec.Config/src/UrlConfig.cs names).
// It is not that service: a small HTTP/1.1 listener on 127.0.0.1 that the program reaches through
// its own proxy setting (Settings -> proxy: 127.0.0.1 and the port given here). Proxied requests
// carry the absolute URL in their request line; Service answers them by their path.
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace WebService
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            TcpListener listener = Start(int.Parse(args[0]));
            Console.WriteLine("Web service stand-in on 127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + ", files in " + Service.DataFolder);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Listens on the loopback address only (port 0 takes a free port) and answers each
        /// connection on its own background thread, one request per connection.
        /// </summary>
        public static TcpListener Start(int port)
        {
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        /// <summary>
        /// A connection the caller drops (the program quitting with a request in flight), or a
        /// request that can't be read (cut in its headers, no Host), ends only its own request.
        /// </summary>
        private static void Serve(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                try
                {
                    Request request = Request.Read(stream);
                    if (request == null)
                    {
                        return;
                    }
                    (int status, string type, byte[] body) = Service.Answer(request);
                    byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + (status == 200 ? " OK" : " Error") + "\r\nContent-Type: " + type +
                        "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
                    stream.Write(head, 0, head.Length);
                    stream.Write(body, 0, body.Length);
                }
                catch (Exception e)
                {
                    Console.WriteLine("Request ended: " + e.Message);
                }
            }
        }
    }

    /// <summary>
    /// One request: its URL, headers and body, with the JSON or multipart fields the callers send.
    /// </summary>
    public class Request
    {
        /// <summary>
        /// Keeps every byte as one char, so multipart file data survives the string splitting.
        /// </summary>
        private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);

        public Uri Url;
        public Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public JObject Json;
        public Dictionary<string, (string FileName, byte[] Data)> Parts = new Dictionary<string, (string, byte[])>();
        public byte[] Body = new byte[0];

        public string Header(string name) => Headers.TryGetValue(name, out string value) ? value : null;

        public string Query(string name)
        {
            Match match = Regex.Match(Url.Query, "[?&]" + name + "=([^&]*)");
            return match.Success ? Uri.UnescapeDataString(match.Groups[1].Value) : null;
        }

        /// <summary>
        /// A JSON property or a text part of a multipart body.
        /// </summary>
        public string Field(string name)
        {
            if (Json?[name] != null)
            {
                return Json[name].Type == JTokenType.Null ? null : Json[name].ToString();
            }
            return Parts.TryGetValue(name, out var part) ? Encoding.UTF8.GetString(part.Data) : null;
        }

        public static Request Read(Stream stream)
        {
            string[] line = ReadLine(stream)?.Split(' ');
            if (line == null || line.Length < 2)
            {
                return null;
            }
            var request = new Request();
            for (string header = ReadLine(stream); !string.IsNullOrEmpty(header); header = ReadLine(stream))
            {
                int colon = header.IndexOf(':');
                request.Headers[header.Substring(0, colon)] = header.Substring(colon + 1).Trim();
            }
            // A proxied request names the whole URL; a direct one only the path.
            request.Url = new Uri(line[1].StartsWith("/") ? "http://" + request.Header("Host") + line[1] : line[1]);
            if (string.Equals(request.Header("Expect"), "100-continue", StringComparison.OrdinalIgnoreCase))
            {
                byte[] goOn = Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n");
                stream.Write(goOn, 0, goOn.Length);
            }
            request.Body = new byte[int.Parse(request.Header("Content-Length") ?? "0")];
            for (int read = 0; read < request.Body.Length;)
            {
                int count = stream.Read(request.Body, read, request.Body.Length - read);
                read += count > 0 ? count : throw new EndOfStreamException();
            }
            string type = request.Header("Content-Type") ?? "";
            if (type.Contains("json") && request.Body.Length > 0)
            {
                request.Json = JObject.Parse(Encoding.UTF8.GetString(request.Body));
            }
            else if (type.Contains("multipart"))
            {
                string boundary = "--" + Regex.Match(type, "boundary=\"?([^\";]+)").Groups[1].Value;
                foreach (string section in Latin1.GetString(request.Body).Split(new[] { boundary }, StringSplitOptions.None))
                {
                    int split = section.IndexOf("\r\n\r\n");
                    if (split > 0)
                    {
                        string head = section.Substring(0, split);
                        Match file = Regex.Match(head, "filename=\"?([^\";\r\n]*)");
                        request.Parts[Regex.Match(head, "; name=\"?([^\";\r\n]*)").Groups[1].Value] =
                            (file.Success ? file.Groups[1].Value : null, Latin1.GetBytes(section.Substring(split + 4, section.Length - split - 6)));
                    }
                }
            }
            return request;
        }

        private static string ReadLine(Stream stream)
        {
            var line = new StringBuilder();
            int b;
            while ((b = stream.ReadByte()) >= 0 && b != '\n')
            {
                if (b != '\r')
                {
                    line.Append((char)b);
                }
            }
            return b < 0 && line.Length == 0 ? null : line.ToString();
        }
    }
}
