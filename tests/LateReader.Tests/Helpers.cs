using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using LateReader;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace LateReader.Tests
{
    /// <summary>
    /// The program keeps Settings.xml and Data/ beside LateReader.exe; each test starts from an
    /// empty folder there, pointed at the service stand-in.
    /// </summary>
    public class Home : IDisposable
    {
        public static readonly string Folder = Path.GetDirectoryName(typeof(LateReaderApp).Assembly.Location);
        public static string Data { get { return Path.Combine(Folder, "Data"); } }
        public static string Downloads { get { return Path.Combine(Data, "Downloads"); } }

        public readonly RilServer.Server Service;
        public readonly Site Site = new Site();

        public Home(bool withUser = true)
        {
            Clear();
            Service = new RilServer.Server(FreePort());
            Service.Start();
            LateReaderSettings settings = LateReaderSettings.LoadFromFolder(Folder);
            settings.ApiBaseURL = Service.BaseURL;
            settings.ApiTextBaseURL = Service.BaseURL;
            if (withUser)
            {
                Call("signup", "username=u&password=p");
                settings.rilUser = new User { Username = "u", Password = "p" };
            }
            settings.Save();
        }

        public static RILItem NewItem(string id, string title, RILItemState state, string tags = "", string site = null)
        {
            return new RILItem { UniqueID = id, URL = "http://" + (site ?? "s" + id + ".org") + "/p" + id, Title = title, Tags = tags, TimeAdded = id, TimeUpdated = id, State = state };
        }

        /// <summary>Writes a local store holding these items, as a sync would have left it.</summary>
        public static LateReaderDB Store(RILItem[] items, params RILItem[] archived)
        {
            Directory.CreateDirectory(Downloads);
            LateReaderDB db = LateReaderDB.LoadFromFolder(Data);
            db.DownloadsFolder = Downloads;
            foreach (RILItem i in items) db.ReadingList.ItemList.Add(i);
            db.Save();
            RILReadingList archive = new RILReadingList();
            foreach (RILItem i in archived) archive.ItemList.Add(i);
            db.SaveArchive(archive);
            return db;
        }

        public static void Clear()
        {
            if (Directory.Exists(Data)) Directory.Delete(Data, true);
            File.Delete(Path.Combine(Folder, "Settings.xml"));
        }

        public static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>Calls the service as a client other than the program would, returns its Status header.</summary>
        public string Call(string method, string query)
        {
            using (WebResponse r = WebRequest.Create(Service.BaseURL + method + "?" + query).GetResponse())
                return r.Headers["Status"];
        }

        /// <summary>The whole list as the service's get call returns it.</summary>
        public string List()
        {
            return new WebClient().DownloadString(Service.BaseURL + "get?username=u&password=p&since=0");
        }

        public string Add(string page, string title)
        {
            return Call("add", "username=u&password=p&url=" + Uri.EscapeDataString(Site.URL + page) + "&title=" + Uri.EscapeDataString(title));
        }

        public void Dispose()
        {
            Service.Stop();
            Site.Dispose();
            Clear();
        }
    }

    /// <summary>A web site on loopback with pages and a favicon, for the service's text method.</summary>
    public class Site : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        public readonly string URL;
        public readonly List<string> Requests = new List<string>();

        public Site()
        {
            URL = "http://127.0.0.1:" + Home.FreePort() + "/";
            listener.Prefixes.Add(URL);
            listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext c = listener.GetContext();
                        lock (Requests) Requests.Add(c.Request.Url.AbsolutePath);
                        byte[] body = c.Request.Url.AbsolutePath == "/favicon.ico" ? Icon()
                            : Encoding.UTF8.GetBytes("<html><head><title>T</title></head><body><h1>Head</h1><p>Text of " + c.Request.Url.AbsolutePath + "</p><div>more only</div></body></html>");
                        c.Response.OutputStream.Write(body, 0, body.Length);
                        c.Response.Close();
                    }
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
        }

        private static byte[] Icon()
        {
            using (System.Drawing.Bitmap b = new System.Drawing.Bitmap(16, 16))
            using (MemoryStream m = new MemoryStream())
            {
                System.Drawing.Icon.FromHandle(b.GetHicon()).Save(m);
                return m.ToArray();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }

    /// <summary>
    /// Plays the user: each step waits for the window it names to be on top, then acts on it.
    /// Actions run after the timer's tick, so one may open a further modal window.
    /// </summary>
    public class User32 : IDisposable
    {
        private readonly Queue<KeyValuePair<Func<Form, bool>, Action<Form>>> steps = new Queue<KeyValuePair<Func<Form, bool>, Action<Form>>>();
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 30 };
        public readonly List<string> Messages = new List<string>();
        public Exception Error;
        /// <summary>Windows whose step is still running (waiting on a window it opened).</summary>
        private readonly HashSet<Form> busy = new HashSet<Form>();

        public User32()
        {
            timer.Tick += Tick;
            timer.Start();
        }

        public User32 On<T>(Action<T> act) where T : Form
        {
            steps.Enqueue(new KeyValuePair<Func<Form, bool>, Action<Form>>(f => f is T, f => act((T)f)));
            return this;
        }

        /// <summary>Closes the next message box, keeping its text.</summary>
        public User32 Message(DialogResult answer = DialogResult.OK)
        {
            steps.Enqueue(new KeyValuePair<Func<Form, bool>, Action<Form>>(
                f => f.GetType().Name == "MessageBoxForm",
                f =>
                {
                    Messages.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
                    f.DialogResult = answer;
                }));
            return this;
        }

        public bool Done { get { return steps.Count == 0; } }

        private void Tick(object sender, EventArgs e)
        {
            Form top = null;
            foreach (Form f in Application.OpenForms)
                if (f.Visible) top = f;
            if (steps.Count == 0 || top == null || busy.Contains(top) || !steps.Peek().Key(top)) return;
            Action<Form> act = steps.Dequeue().Value;
            busy.Add(top);
            top.BeginInvoke((MethodInvoker)delegate
            {
                try { act(top); }
                catch (Exception x)
                {
                    Error = x;
                    steps.Clear();
                    foreach (Form f in Application.OpenForms.Cast<Form>().Reverse().ToList())
                        f.Close();
                    Application.Exit();
                }
                finally { busy.Remove(top); }
            });
        }

        public void Dispose()
        {
            timer.Dispose();
        }

        /// <summary>Pumps messages until the condition holds, at most ten seconds.</summary>
        public static void Until(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!condition() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Waits for a sync to end, then lets the worker's last status reports through, which
        /// it sends after clearing IsSyncing.
        /// </summary>
        public static void UntilSynced(LateReaderApp app)
        {
            Until(() => !app.IsSyncing);
            Wait(300);
        }

        /// <summary>Pumps messages for this long.</summary>
        public static void Wait(int millis)
        {
            DateTime end = DateTime.Now.AddMilliseconds(millis);
            Until(() => DateTime.Now > end);
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        /// <summary>A tap on a list item: the control's own mouse click.</summary>
        public static void Click(Control c)
        {
            c.GetType().GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(c, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0) });
        }

        /// <summary>
        /// Runs the program as Program.Main does with these steps played, then Exit; fails on a
        /// step's error or on a step never reached.
        /// </summary>
        public void Play(LateReaderApp app)
        {
            On<LateReaderMainForm>(f => app.CloseApplication());
            using (this)
                app.RunApplication();
            Xunit.Assert.Null(Error);
            Xunit.Assert.True(Done);
        }

        public static void Mouse(Control c, string method, int x, int y)
        {
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(c, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
        }

        /// <summary>Opens the context menu (its labels follow the item) and returns one of its items.</summary>
        public static MenuItem Menu(org.hs.ui.ScrollableControl c, int index)
        {
            typeof(ContextMenu).GetMethod("OnPopup", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(c.PopupMenu, new object[] { EventArgs.Empty });
            return c.PopupMenu.MenuItems[index];
        }

        /// <summary>A click on a label or link.</summary>
        public static void Press(Control c)
        {
            c.GetType().GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(c, new object[] { EventArgs.Empty });
        }

        /// <summary>What the window manager does when the window gets the focus.</summary>
        public static void Activate(Form f)
        {
            typeof(Form).GetMethod("OnActivated", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { EventArgs.Empty });
        }
    }
}
