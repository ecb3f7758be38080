// Stand-in for the mission script feed: on HttpListener, "feed" lists the .sqf files of a folder
// as JSON (Title and Slug from the file name, Revision from the first line "// rev:N",
// Description from the second), "raw/<slug>" answers that file's text, anything else 404.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

namespace ScriptFeed
{
    public class FeedServer
    {
        private HttpListener _listener = new HttpListener();
        private string _folder;

        public FeedServer(string prefix, string folder)
        {
            _listener.Prefixes.Add(prefix);
            _folder = folder;
        }

        public void Start()
        {
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            _listener.Close();
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    // Stop closes the listener, which ends a waiting GetContext.
                    return;
                }
                Answer(context);
            }
        }

        private void Answer(HttpListenerContext context)
        {
            var path = context.Request.Url.AbsolutePath.Trim('/');
            string text = null;
            if (path == "feed")
            {
                text = JsonConvert.SerializeObject(Files().Select(f => Entry(f)), Formatting.Indented);
            }
            else if (path.StartsWith("raw/"))
            {
                var file = Files().FirstOrDefault(f => Slug(f) == path.Substring("raw/".Length));
                if (file != null)
                {
                    text = File.ReadAllText(file);
                }
            }

            if (text == null)
            {
                context.Response.StatusCode = 404;
                text = "Not found";
            }
            var body = Encoding.UTF8.GetBytes(text);
            context.Response.ContentType = "text/plain; charset=utf-8";
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        private IEnumerable<string> Files()
        {
            return Directory.GetFiles(_folder, "*.sqf").OrderBy(f => f);
        }

        private static string Slug(string file)
        {
            return Path.GetFileNameWithoutExtension(file).ToLowerInvariant();
        }

        private static Dictionary<string, object> Entry(string file)
        {
            var lines = File.ReadLines(file).Take(2).ToArray();
            return new Dictionary<string, object>
                       {
                           { "Title", Path.GetFileNameWithoutExtension(file) },
                           { "Slug", Slug(file) },
                           { "Revision", int.Parse(lines[0].Split(':')[1]) },
                           { "Description", lines.Length > 1 ? lines[1].TrimStart('/', ' ') : "" },
                       };
        }
    }
}
