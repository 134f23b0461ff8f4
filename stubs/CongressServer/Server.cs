// Stand-in for the congress web server the app loads its data from. It answers, on 127.0.0.1
// and the port given as its argument:
//   GET /program, /exhibitors, /satellites, /news   the JSON arrays of data/<name>.json
//   GET /profile/<code>                             the entry of data/profiles.json with that
//                                                   ProfileBarcode, 404 when there is none
// The files are read at each request, so a change to them shows at once.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

namespace CongressServer
{
    public class Server : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _data;

        public Server(int port, string data)
        {
            _data = data;
            _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            _listener.Start();
            Task.Run(Serve);
        }

        private async Task Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return; // stopped
                }
                string body = Answer(context.Request.Url.AbsolutePath.Trim('/'));
                context.Response.StatusCode = body == null ? 404 : 200;
                context.Response.ContentType = "application/json";
                var bytes = Encoding.UTF8.GetBytes(body ?? "{}");
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private string Answer(string path)
        {
            switch (path)
            {
                case "program":
                case "exhibitors":
                case "satellites":
                case "news":
                    return File.ReadAllText(Path.Combine(_data, path + ".json"));
            }
            if (!path.StartsWith("profile/"))
                return null;
            string code = path.Substring("profile/".Length);
            return JsonNode.Parse(File.ReadAllText(Path.Combine(_data, "profiles.json"))).AsArray()
                .FirstOrDefault(p => p["ProfileBarcode"].ToString() == code)?.ToJsonString();
        }

        public void Dispose()
        {
            _listener.Close();
        }

        public static void Main(string[] args)
        {
            int port;
            if (args.Length != 1 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: CongressServer <port>");
                Environment.Exit(2);
                return;
            }
            using (new Server(port, Path.Combine(AppContext.BaseDirectory, "data")))
            {
                Console.WriteLine("congress server on http://127.0.0.1:" + port + "/");
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
