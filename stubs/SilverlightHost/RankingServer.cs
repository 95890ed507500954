// Stand-in of the game's ranking server (ranking.cgi), in memory, on loopback in the host's process.
// It takes the form fields that GameHelper.Ranking posts: name, score, mode and hoge (not checked).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using System.Xml.Linq;

namespace SilverlightHost
{
    public sealed class RankingServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly List<(string Date, string Name, uint Score, string Host)> entries = new List<(string, string, uint, string)>();
        private readonly string path;

        public RankingServer(Uri address)
        {
            path = address.AbsolutePath;
            listener.Prefixes.Add(new Uri(address, "/").AbsoluteUri);
            listener.Start();
            Task.Run(Serve);
        }

        public void Dispose() => listener.Close();

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception) when (!listener.IsListening)
                {
                    return;
                }
                Answer(context);
            }
        }

        /// <summary>mode=regist keeps a valid entry; every OK answer lists the entries, highest first.</summary>
        private void Answer(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            if (context.Request.Url.AbsolutePath != path)
            {
                response.StatusCode = 404;
                response.Close();
                return;
            }
            NameValueCollection form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
            string result = "OK";
            if (form["mode"] == "regist")
            {
                if (string.IsNullOrEmpty(form["name"]))
                {
                    result = "The name is empty.";
                }
                else if (!uint.TryParse(form["score"], NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out uint score))
                {
                    result = "The score is not a number.";
                }
                else
                {
                    entries.Add((DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture), form["name"], score, context.Request.RemoteEndPoint.Address.ToString()));
                }
            }
            var answer = new XElement("ranking_response", new XElement("result", result));
            if (result == "OK")
            {
                answer.Add(entries.OrderByDescending(e => e.Score).Select(e => new XElement("ranking",
                    new XAttribute("date", e.Date), new XAttribute("name", e.Name), new XAttribute("score", e.Score), new XAttribute("host", e.Host))));
            }
            byte[] body = Encoding.UTF8.GetBytes(answer.ToString());
            response.ContentType = "text/xml; charset=utf-8";
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }
    }
}
