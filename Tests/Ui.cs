using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NicoTweet;
using Twitterizer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Runs the program's windows inside the test: a fresh copy of the stand-in's store and fresh
    /// TEMP / USERPROFILE folders for each test, a message pump, and answers for modal dialogs.
    /// </summary>
    public abstract class Ui : IDisposable
    {
        protected readonly string Dir = Path.Combine(Path.GetTempPath(), "nt-test-" + Guid.NewGuid().ToString("N"));
        protected TweetList Main;

        protected Ui()
        {
            Directory.CreateDirectory(Dir);
            Environment.SetEnvironmentVariable("TWITTERIZER_STORE", Path.Combine(Dir, "store.json"));
            Environment.SetEnvironmentVariable("TEMP", Path.Combine(Dir, "temp"));
            Environment.SetEnvironmentVariable("USERPROFILE", Path.Combine(Dir, "home"));
            Directory.CreateDirectory(Path.Combine(Dir, "temp"));
            Directory.CreateDirectory(Path.Combine(Dir, "home"));
        }

        /// <summary>Signs in with a stored token and opens the main window as the program does.</summary>
        protected TweetList Start(string account = "alice", string userId = "1")
        {
            var settings = NicoTweet.Properties.Settings.Default;
            settings["AccessToken"] = account + "-token";
            settings["AccessTokenSecret"] = account + "-secret";
            settings["UserId"] = userId;
            Main = new TweetList();
            Main.Show();
            Fetched("ホームタイムライン");
            Fetched("@メッセージ");
            Fetched("受信したダイレクトメッセージ");
            return Main;
        }

        /// <summary>The rows of a tweet tab once its first fetch has ended.</summary>
        protected string[][] Fetched(string name)
        {
            Until(() => Tab(name) is TweetListTab t && !t.CoreObject.FirstExecution && t.TabClose.Enabled);
            return Rows(Tab(name));
        }

        /// <summary>Pumps messages until the condition holds; fails after ten seconds.</summary>
        protected static void Until(Func<bool> condition, int seconds = 10)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        protected static void Pump(int milliseconds = 300)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Runs the steps with Windows Forms' cross-thread check on, and fails when a thread ends on
        /// an exception meanwhile (that check's or any other).
        /// </summary>
        protected static void Checked(Action steps)
        {
            Exception thrown = null;
            UnhandledExceptionEventHandler caught = (s, e) => thrown = (Exception)e.ExceptionObject;
            AppDomain.CurrentDomain.UnhandledException += caught;
            Control.CheckForIllegalCrossThreadCalls = true;
            try
            {
                steps();
                Pump();
            }
            finally
            {
                Control.CheckForIllegalCrossThreadCalls = false;
                AppDomain.CurrentDomain.UnhandledException -= caught;
            }
            Assert.Null(thrown);
        }

        /// <summary>Answers the next modal dialog of type T when it shows.</summary>
        protected static void OnDialog<T>(Action<T> answer) where T : Form
        {
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form != null)
                {
                    timer.Dispose();
                    answer(form);
                }
            };
            timer.Start();
        }

        protected static T Open<T>() where T : Form
        {
            return Application.OpenForms.OfType<T>().LastOrDefault();
        }

        protected static string Message()
        {
            MessageWindow mw = Open<MessageWindow>();
            return mw == null ? null : mw.Controls.OfType<Label>().First().Text;
        }

        protected Control Tab(string name)
        {
            TabPage page = Main.tabControl1.TabPages.Cast<TabPage>().FirstOrDefault(p => p.Name == name);
            return page == null ? null : page.Controls[0];
        }

        /// <summary>The rows of a tweet, user or list tab, as their cell texts.</summary>
        protected static string[][] Rows(Control tab)
        {
            ListView view = tab.Controls.OfType<ListView>().First();
            return view.Items.Cast<ListViewItem>().Select(i => i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(c => c.Text).ToArray()).ToArray();
        }

        protected static T Find<T>(Control owner, string name) where T : Control
        {
            return (T)owner.Controls.Find(name, true).First();
        }

        protected static void Click(Control owner, string name)
        {
            Find<Button>(owner, name).PerformClick();
        }

        /// <summary>Waits for the row with this text in the column and selects it.</summary>
        protected static void Select(Control tab, int column, string text)
        {
            Until(() => Rows(tab).Any(r => r[column] == text));
            tab.Controls.OfType<ListView>().First().Items.Cast<ListViewItem>().First(i => i.SubItems[column].Text == text).Selected = true;
        }

        /// <summary>A field of a window, private ones too (menu items, check boxes, labels).</summary>
        protected static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(owner);
        }

        protected void Menu(string name)
        {
            Field<ToolStripMenuItem>(Main, name).PerformClick();
        }

        protected static OAuthTokens Tokens(string account)
        {
            return new OAuthTokens { AccessToken = account + "-token", AccessTokenSecret = account + "-secret" };
        }

        public virtual void Dispose()
        {
            // Lets the tabs' fetch threads end (they disable a tab's close button meanwhile) before
            // the windows they fill go away.
            DateTime end = DateTime.Now.AddSeconds(5);
            while (DateTime.Now < end && Application.OpenForms.OfType<TweetList>().SelectMany(f => f.tabControl1.TabPages.Cast<TabPage>())
                .Any(p => !Find<Button>(p, "TabClose").Enabled))
            {
                Pump(20);
            }
            foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
            {
                f.Dispose();
            }
            Pump(50);
        }
    }
}
