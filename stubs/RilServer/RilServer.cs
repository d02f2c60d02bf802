// Stand-in for the read-it-later web service that RILAPI calls: a small HTTP server on
// 127.0.0.1 with the methods auth, signup, add, send, get and text. Users and their lists live
// in memory while it runs. The outcome of each call is the HTTP status and the Status header
// ("200 OK", or 400, 401 with the reason in X-Error), as RILAPI.ProcessResponseHeader reads it.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using HtmlAgilityPack;

namespace RilServer
{
    public class Item
    {
        public int Id;
        public string Url;
        public string Title = "";
        public string Tags = "";
        public long TimeAdded;
        public long TimeUpdated;
        public long Changed;
        public int State;
    }

    public class User
    {
        public string Password;
        public List<Item> Items = new List<Item>();
    }

    public class Server
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, User> users = new Dictionary<string, User>();
        private int nextId = 1;
        private long lastStamp;

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
            Server server = new Server(port);
            Console.WriteLine("Read-it-later service stand-in on " + server.BaseURL);
            server.Run();
        }

        public string BaseURL { get; private set; }

        public Server(int port)
        {
            BaseURL = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(BaseURL);
            listener.Start();
        }

        /// <summary>Serves requests on a background thread until Stop.</summary>
        public void Start()
        {
            Thread thread = new Thread(Run);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        public void Run()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                Serve(context);
            }
        }

        private static long Now()
        {
            return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
        }

        /// <summary>
        /// The time of a change in ticks, later than every earlier one, so a get's since tells
        /// exactly which changes came after it.
        /// </summary>
        private long Stamp()
        {
            lastStamp = Math.Max(lastStamp + 1, DateTime.UtcNow.Ticks);
            return lastStamp;
        }

        private void Serve(HttpListenerContext context)
        {
            NameValueCollection query = System.Web.HttpUtility.ParseQueryString(context.Request.Url.Query);
            string method = context.Request.Url.AbsolutePath.TrimEnd('/');
            method = method.Substring(method.LastIndexOf('/') + 1);
            string status = "200 OK";
            string error = null;
            string body = "";
            HttpListenerResponse response = context.Response;
            try
            {
                lock (users)
                {
                    User user;
                    users.TryGetValue(query["username"] ?? "", out user);
                    // Only the username and password are checked. No apikey parameter is read,
                    // unlike the public service, which refuses calls without a valid apikey.
                    bool known = user != null && user.Password == query["password"];
                    if (method == "signup")
                    {
                        if (string.IsNullOrEmpty(query["username"]) || string.IsNullOrEmpty(query["password"]))
                            Refuse(out status, out error, "400 Invalid request", "Username and password are required");
                        else if (user != null)
                            Refuse(out status, out error, "400 Invalid request", "A user with this username already exists");
                        else
                            users[query["username"]] = new User { Password = query["password"] };
                    }
                    else if (method == "text")
                        body = Text(query["url"], query["mode"] != "more", response);
                    else if (!known)
                        Refuse(out status, out error, "401 Invalid credentials", "Username and/or password are incorrect");
                    else if (method == "add")
                        Put(user, query["url"], query["title"]);
                    else if (method == "send")
                        Send(user, query);
                    else if (method == "get")
                        body = Get(user, query["since"], Stamp());
                    else if (method != "auth")
                        Refuse(out status, out error, "400 Invalid request", "Unknown method " + method);
                }
            }
            catch (Exception e)
            {
                Refuse(out status, out error, "400 Invalid request", e.Message);
                body = "";
            }
            response.StatusCode = int.Parse(status.Substring(0, 3));
            response.Headers["Status"] = status;
            if (error != null)
                response.Headers["X-Error"] = Ascii(error);
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }

        private static void Refuse(out string status, out string error, string s, string e)
        {
            status = s;
            error = e;
        }

        private static string Ascii(string s)
        {
            return Regex.Replace(s, @"[^\x20-\x7E]", "?");
        }

        /// <summary>Stores a new item, or brings back an existing one for the same url as unread.</summary>
        private void Put(User user, string url, string title)
        {
            if (string.IsNullOrEmpty(url))
                throw new ArgumentException("url is required");
            Item item = user.Items.FirstOrDefault(i => i.Url == url);
            if (item == null)
            {
                item = new Item { Id = nextId++, Url = url, TimeAdded = Now() };
                user.Items.Add(item);
            }
            if (title != null)
                item.Title = title;
            item.State = 0;
            item.TimeUpdated = Now();
            item.Changed = Stamp();
        }

        /// <summary>
        /// Applies the lists RILItemList writes: { "0":{"url":"a", "title":"b" }, ... }, with
        /// quotes and backslashes in the values escaped.
        /// </summary>
        private void Send(User user, NameValueCollection query)
        {
            foreach (Dictionary<string, string> entry in Entries(query["new"]))
                Put(user, entry["url"], entry.ContainsKey("title") ? entry["title"] : null);
            foreach (string list in new[] { "read", "update_title", "update_tags" })
            {
                foreach (Dictionary<string, string> entry in Entries(query[list]))
                {
                    Item item = user.Items.FirstOrDefault(i => i.Url == entry["url"]);
                    if (item == null)
                        continue;
                    if (list == "read")
                        item.State = 1;
                    else if (list == "update_title")
                        item.Title = entry["title"];
                    else
                        item.Tags = entry["tags"];
                    item.TimeUpdated = Now();
                    item.Changed = Stamp();
                }
            }
        }

        private static IEnumerable<Dictionary<string, string>> Entries(string json)
        {
            if (json == null)
                yield break;
            foreach (Match m in Regex.Matches(json, "\"\\d+\":\\{(.*?)\\s*\\}(?=\\s*(,\\s*\"\\d+\":\\{|\\}\\s*$))"))
            {
                Dictionary<string, string> entry = new Dictionary<string, string>();
                foreach (Match f in Regex.Matches(m.Groups[1].Value, "\"(\\w+)\":\"((?:[^\"\\\\]|\\\\.)*)\"(?=\\s*(,\\s*\"\\w+\":\"|$))"))
                    entry[f.Groups[1].Value] = Regex.Replace(f.Groups[2].Value, "\\\\(.)", "$1");
                if (entry.ContainsKey("url"))
                    yield return entry;
            }
        }

        /// <summary>The items changed since the given time, as RILReadingList.LoadFromResponse reads them.</summary>
        private static string Get(User user, string since, long now)
        {
            // Only since is used. The public get method's state, count, page and tags filters are
            // ignored in this stub.
            long from = string.IsNullOrEmpty(since) ? 0 : long.Parse(since);
            List<Item> changed = user.Items.Where(i => i.Changed > from).ToList();
            StringBuilder xml = new StringBuilder("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n");
            xml.Append("<status>").Append(changed.Count > 0 ? 1 : 2).Append("</status>\n");
            xml.Append("<since>").Append(now).Append("</since>\n<list>\n");
            foreach (Item i in changed)
            {
                xml.Append("<item><item_id>").Append(i.Id).Append("</item_id><url>").Append(SecurityElement.Escape(i.Url))
                   .Append("</url><title>").Append(SecurityElement.Escape(i.Title)).Append("</title><tags>")
                   .Append(SecurityElement.Escape(i.Tags)).Append("</tags><time_added>").Append(i.TimeAdded)
                   .Append("</time_added><time_updated>").Append(i.TimeUpdated).Append("</time_updated><state>")
                   .Append(i.State).Append("</state></item>\n");
            }
            return xml.Append("</list>\n").ToString();
        }

        /// <summary>
        /// Fetches the page and returns its text as HTML: in less mode only the paragraphs,
        /// headers and preformatted blocks, in more mode the whole body without scripts.
        /// </summary>
        private static string Text(string url, bool isLessMode, HttpListenerResponse response)
        {
            string html;
            using (WebClient client = new WebClient())
            {
                client.Encoding = Encoding.UTF8;
                html = client.DownloadString(url);
            }
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(html);
            HtmlNode title = doc.DocumentNode.SelectSingleNode("//title");
            if (title != null)
                response.Headers["X-Title"] = Ascii(HtmlEntity.DeEntitize(title.InnerText).Trim());
            foreach (HtmlNode node in doc.DocumentNode.Descendants().Where(n => n.Name == "script" || n.Name == "style" || n.NodeType == HtmlNodeType.Comment).ToList())
                node.Remove();
            response.ContentType = "text/html; charset=utf-8";
            HtmlNode body = doc.DocumentNode.SelectSingleNode("//body") ?? doc.DocumentNode;
            if (!isLessMode)
                return body.InnerHtml;
            string[] blocks = { "p", "pre", "h1", "h2", "h3", "h4", "h5", "h6" };
            StringBuilder text = new StringBuilder();
            foreach (HtmlNode node in body.Descendants().Where(n => blocks.Contains(n.Name)))
            {
                if (!node.Ancestors().Any(a => blocks.Contains(a.Name)))
                    text.Append(node.OuterHtml).Append('\n');
            }
            return text.ToString();
        }
    }
}
