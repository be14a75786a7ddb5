using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Xunit;

// The program keeps its state in statics and in files next to the assembly.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Easy3D.Tests
{
    /// <summary>
    /// Drives the dialogs that the code under test shows modally: a WinForms timer on the test
    /// thread ticks inside their modal loops. Each message box is recorded and closed, and every
    /// other new form is handed to the action once. ProgressForm closes on its own.
    /// </summary>
    sealed class FormDriver : IDisposable
    {
        readonly Timer timer = new Timer { Interval = 100 };
        readonly HashSet<Form> seen = new HashSet<Form>();
        public readonly List<string> Messages = new List<string>();

        public FormDriver(Action<Form> onForm = null)
        {
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (form is ProgressForm || !form.Visible || !seen.Add(form))
                        continue;
                    FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (text != null)
                    {
                        Messages.Add((string)text.GetValue(form));
                        form.Close();
                    }
                    else if (onForm != null)
                        // Run from the form's message loop, not inside this tick, so that the
                        // timer ticks again in the dialogs that the action opens.
                        form.BeginInvoke(onForm, form);
                }
            };
            timer.Start();
        }

        public void Dispose()
        {
            timer.Dispose();
            // Let the BackgroundWorkers of this test's dialogs end and report on this thread, as
            // they do while the program's dialog is open, and not in the next test's dialog.
            for (int i = 0; i < 10; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(50);
            }
        }
    }

    /// <summary>
    /// A portal that answers each request, in turn, with the next of its answers ("404 not ready"),
    /// and closes the connection unanswered once they have run out.
    /// </summary>
    sealed class ScriptedPortal : IDisposable
    {
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        readonly Queue<string> answers;

        public ScriptedPortal(params string[] answers)
        {
            this.answers = new Queue<string>(answers);
            listener.Start();
            new System.Threading.Thread(Serve) { IsBackground = true }.Start();
        }

        public string Port
        {
            get { return ((IPEndPoint)listener.LocalEndpoint).Port.ToString(); }
        }

        void Serve()
        {
            try
            {
                while (true)
                    using (TcpClient client = listener.AcceptTcpClient())
                    {
                        StreamReader request = new StreamReader(client.GetStream());
                        while (!string.IsNullOrEmpty(request.ReadLine())) { }
                        if (answers.Count == 0)
                            continue;
                        string answer = answers.Dequeue();
                        string[] statusAndBody = answer.Split(new[] { ' ' }, 2);
                        byte[] body = Encoding.UTF8.GetBytes(statusAndBody[1]);
                        // HTTP/1.0, as the stand-in answers: through a proxy, Mono keeps an HTTP/1.1
                        // connection whatever its Connection header says, and reuses it as it closes.
                        byte[] head = Encoding.ASCII.GetBytes("HTTP/1.0 " + statusAndBody[0] + " Scripted\r\nContent-Length: " + body.Length + "\r\n\r\n");
                        client.GetStream().Write(head, 0, head.Length);
                        client.GetStream().Write(body, 0, body.Length);
                    }
            }
            catch (SocketException)
            {
                // Stopped by Dispose.
            }
        }

        public void Dispose()
        {
            listener.Stop();
        }
    }

    static class TestSupport
    {
        public static readonly string BaseDir = AppDomain.CurrentDomain.BaseDirectory;
        public static readonly string PreferencesFile = Path.Combine(BaseDir, "Data.Preferences.xml");

        /// <summary>A file of the repository, found upward from the test assembly.</summary>
        public static string RepoFile(string path)
        {
            DirectoryInfo dir = new DirectoryInfo(BaseDir);
            while (!Directory.Exists(Path.Combine(dir.FullName, "stubs")))
                dir = dir.Parent;
            return Path.Combine(dir.FullName, path);
        }

        public static string Text(string key)
        {
            return LanguageEngine.LanguageItem(key);
        }

        /// <summary>
        /// Italian texts, and a preferences file whose proxy is the portal stand-in that
        /// stubs/setup starts, read into Preferenze as the program does at its start.
        /// </summary>
        public static void UsePortal(string host = "127.0.0.1", string port = "8765")
        {
            // As on the program's main thread, where WinForms installs its own context, a
            // BackgroundWorker reports its completion through the message loop.
            System.Threading.SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            // One connection to the portal: a response left open stalls the next request.
            System.Net.ServicePointManager.DefaultConnectionLimit = 1;
            LanguageEngine.bInizializzaLingua("it");
            File.WriteAllText(PreferencesFile,
                "<Preferenze><NomeUtente value=\"\" /><Email value=\"\" /><FormatoCad value=\"\" /><ProxyServer>" +
                "<UseProxy value=\"True\" /><ProxyDomain value=\"lan\" /><ProxyHost value=\"" + host + "\" />" +
                "<ProxyPort value=\"" + port + "\" /><ProxyUser value=\"tester\" /><ProxyPassword value=\"secret\" />" +
                "</ProxyServer></Preferenze>");
            Preferenze.ParsePropertiesXml();
        }

        public static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        /// <summary>Runs a form's event handler, as a click on its control does.</summary>
        public static void Click(Form form, string handler)
        {
            form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, EventArgs.Empty });
        }

        public static T FindForm<T>() where T : Form
        {
            return Application.OpenForms.OfType<T>().Last();
        }

        /// <summary>The messages in the portal stand-in's outbox.</summary>
        public static string[] Mails()
        {
            string outbox = RepoFile("stubs/portal/outbox");
            return Directory.Exists(outbox) ? Directory.GetFiles(outbox) : new string[0];
        }

        /// <summary>The lines that the stand-in browser logged during the action.</summary>
        public static string[] Browsed(Action action)
        {
            string log = RepoFile("stubs/browser.log");
            int before = File.Exists(log) ? File.ReadAllLines(log).Length : 0;
            action();
            // xdg-open runs in its own process: give it a moment to write.
            for (int i = 0; i < 50 && (!File.Exists(log) || File.ReadAllLines(log).Length == before); i++)
                System.Threading.Thread.Sleep(100);
            return File.ReadAllLines(log).Skip(before).ToArray();
        }
    }
}
