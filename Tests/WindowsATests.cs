/*
 * These tests drive the program's dialogs by registering an OnDialog answer first and then making
 * the call that shows the dialog. The answer runs on a timer tick while the modal loop pumps, and
 * the assertions after the opening call run once the dialog has closed. Drag and Mouse feed
 * Control's protected mouse handlers through reflection, so panels move and resize without real
 * input. Each test saves and restores any shared setting it changes.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NicoTweet;
using TweetData;
using Twitterizer;
using Xunit;

namespace Tests
{
    /// <summary>Sign-in, help, options, user search, list editor and tweet search windows.</summary>
    public class WindowsATests : Ui
    {
        /// <summary>
        /// These flags also reach non-public methods, both the protected mouse handlers and a
        /// private click handler.
        /// </summary>
        const BindingFlags AnyField = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        /// <summary>
        /// These tokens match the ones Start stores for its default account, so the tests can query
        /// list data directly.
        /// </summary>
        static readonly OAuthTokens Alice = Tokens("alice");

        /// <summary>Presses the left button at (x, y) of the control, moves it by (dx, dy) and lets go.</summary>
        static void Drag(Control c, int x, int y, int dx, int dy)
        {
            // For example, Drag(c, 50, 50, 30, 20) presses at (50, 50), then moves to and releases
            // at (80, 70).
            Mouse(c, "OnMouseDown", x, y);
            Mouse(c, "OnMouseMove", x + dx, y + dy);
            Mouse(c, "OnMouseUp", x + dx, y + dy);
        }

        static void Mouse(Control c, string handler, int x, int y)
        {
            // Calls the handler directly with the left button, one click and a wheel delta of 0.
            typeof(Control).GetMethod(handler, AnyField).Invoke(c, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
        }

        [Fact]
        public void SignInWithAPinOpensTheMainWindowAsThatUser()
        {
            var settings = NicoTweet.Properties.Settings.Default;
            // With empty tokens, opening TweetList asks for a PIN through LogInBox.
            settings["AccessToken"] = "";
            settings["AccessTokenSecret"] = "";
            settings["UserId"] = "";
            string refused = null;
            // Abort is only a starting value; the assertion expects None, meaning the empty PIN
            // left the box open.
            DialogResult afterEmpty = DialogResult.Abort;
            OnDialog<LogInBox>(box =>
            {
                Click(box, "OKButton");
                refused = Message();
                afterEmpty = box.DialogResult;
                // The assertions below expect PIN 2222 to sign in as bob with user id 2.
                Find<TextBox>(box, "PinBox").Text = "2222";
                Click(box, "OKButton");
            });
            try
            {
                Main = new TweetList();
                Main.Show();
                Fetched("ホームタイムライン");
                Assert.Equal("PINを入力してください", refused);
                Assert.Equal(DialogResult.None, afterEmpty);
                Assert.Equal("bob", Main.GetUserName());
                // Reload rereads the saved settings, which shows the token was persisted and not
                // only held in memory.
                settings.Reload();
                Assert.Equal("bob-token", settings["AccessToken"]);
                Assert.Equal("2", settings["UserId"]);
            }
            finally
            {
                // Returns the settings to their defaults even if an assertion fails.
                settings.Reset();
            }
        }

        [Fact]
        public void VersionInfoShowsProductNameAndVersion()
        {
            Start();
            Menu("バージョン情報AToolStripMenuItem");
            VersionInfo info = Open<VersionInfo>();
            // The label holds the product name and the version line, separated by CRLF.
            Assert.Equal("NicoTweet\r\nバージョン 1.5.0", Find<Label>(info, "InfoLabel").Text);
            Click(info, "OKButton");
            Assert.True(info.IsDisposed);
        }

        [Fact]
        public void UpdateCheckSaysNewerUpToDateOrFailed()
        {
            var settings = NicoTweet.Properties.Settings.Default;
            string address = settings.UpdateCheckAddress;
            string same = Path.Combine(Dir, "version.txt");
            // This local file, reached through a file URI, serves as the version source for the
            // first check.
            File.WriteAllText(same, "1.50\n");
            settings["UpdateCheckAddress"] = new Uri(same).AbsoluteUri;
            try
            {
                // The start-up check says nothing when the program is up to date.
                Start();
                // The check at start-up shows no message when no newer version is found.
                Assert.Null(Message());
                Menu("アップデートの確認ToolStripMenuItem");
                Assert.Equal("にこついーと は最新バージョンです", Message());

                // The assertion expects the configured address to report 1.60.
                settings["UpdateCheckAddress"] = address;
                Menu("アップデートの確認ToolStripMenuItem");
                Assert.Equal("にこついーと の新しいバージョン 1.60 があります", Message());

                // The request to this port fails, which gives the failure message.
                settings["UpdateCheckAddress"] = "http://127.0.0.1:1/version";
                Menu("アップデートの確認ToolStripMenuItem");
                Assert.Equal("アップデートの確認に失敗しました", Message());
            }
            finally
            {
                settings["UpdateCheckAddress"] = address;
            }
        }

        [Fact]
        public void OptionsApplyToTabsLanesPanelAndSettingFile()
        {
            Start();
            MainForm panel = Main.MainTweetPanel;
            // The inner panel's screen position is taken before the drag, so the saved location
            // can be checked against it.
            Point origin = panel.PointToScreen(panel.panel1.Location);
            Size size = panel.panel1.Size;
            OnDialog<DetailSettings>(d =>
            {
                // The modal loop disables the other windows; the frame's window must take the mouse again (Mono's XplatUI).
                MethodInfo isEnabled = typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUI").GetMethod("IsEnabled", BindingFlags.Static | BindingFlags.NonPublic);
                Assert.True((bool)isEnabled.Invoke(null, new object[] { panel.Handle }));
                // An interval of 1.5 minutes becomes 1.5 × 60 × 1000 = 90000 ms on every tab's
                // timer.
                Find<NumericUpDown>(d, "IntervalNum").Value = 1.5m;
                Find<NumericUpDown>(d, "LaneNum").Value = 8;
                // Dragging the inside of the flowing panel moves it.
                Drag(panel.panel1, 50, 50, 30, 20);
                Click(d, "OKButton");
            });
            Menu("オプションOToolStripMenuItem");

            Assert.All(Main.tabControl1.TabPages.Cast<TabPage>(), p => Assert.Equal(90000, ((TweetListTab)p.Controls[0]).UpdateTimer.Interval));
            Assert.Equal(8, panel.Worker.Length);
            // After OK the inner panel goes back to filling its form.
            Assert.Equal(DockStyle.Fill, panel.panel1.Dock);
            string folder = Environment.GetEnvironmentVariable("USERPROFILE") + "\\Documents\\NicoTweet\\";
            ntSetting saved = Utility.LoadFromBinaryFile(folder + "Setting.ini");
            Assert.Equal(1.5m, saved.AutoTweetCheckInterval);
            Assert.Equal(8m, saved.OnceVisibleTweetNum);
            Assert.Equal(new Point(origin.X + 30, origin.Y + 20), saved.PanelLocation);
            Assert.Equal(saved.PanelLocation, panel.Location);
            Assert.Equal(size, saved.PanelSize);

            // A second Start reads the saved file back into ProgramSettings.
            Start();
            Assert.Equal(1.5m, Main.ProgramSettings.AutoTweetCheckInterval);
            Assert.Equal(8m, Main.ProgramSettings.OnceVisibleTweetNum);
        }

        [Fact]
        public void PanelBorderResizesDownToTheMinimumAndCancelKeepsEverything()
        {
            Start();
            Panel p = Main.MainTweetPanel.panel1;
            Size before = Size.Empty, resized = Size.Empty, smallest = Size.Empty;
            OnDialog<DetailSettings>(d =>
            {
                // Cancel should discard this 10, which leaves the interval at 3m.
                Find<NumericUpDown>(d, "IntervalNum").Value = 10;
                before = p.Size;
                // Pressing 3 px inside the bottom-right corner grabs the border, so the drag
                // shrinks the panel by 20 × 10.
                Drag(p, p.Width - 3, p.Height - 3, -20, -10);
                resized = p.Size;
                // A drag far past zero stops at MovableController's MinimumSize.
                Drag(p, p.Width - 3, p.Height - 3, -5000, -5000);
                smallest = p.Size;
                Click(d, "CancelButton1");
            });
            Menu("オプションOToolStripMenuItem");

            Assert.Equal(new Size(before.Width - 20, before.Height - 10), resized);
            Assert.Equal(new MovableController().MinimumSize, smallest);
            Assert.Equal(DockStyle.Fill, p.Dock);
            Assert.Equal(3m, Main.ProgramSettings.AutoTweetCheckInterval);
        }

        [Fact]
        public void UserSearchOpensTheProfileOrSaysTheUserIsMissing()
        {
            Start();
            SearchUser("bob");
            // A known user opens a UserInfo window.
            Until(() => Open<UserInfo>() != null);
            SearchUser("nobody");
            // An unknown user gives this message instead.
            Assert.Equal("ユーザーが存在していないか、Twitterサーバからの応答がありませんでした", Message());
        }

        void SearchUser(string name)
        {
            // The dialog's public textBox1 field is set directly.
            OnDialog<UserSeacher>(d =>
            {
                d.textBox1.Text = name;
                Click(d, "OKButton");
            });
            Menu("ユーザーの検索ToolStripMenuItem");
        }

        [Fact]
        public void ListEditorCreatesDeletesAndAddsAFollowedUser()
        {
            Start();
            Menu("リストエディタToolStripMenuItem");
            ListEdit editor = Open<ListEdit>();
            Find<TextBox>(editor, "NameBox").Text = "games";
            Find<TextBox>(editor, "DescriptionBox").Text = "ゲームの話";
            Click(editor, "CreateButton");
            Assert.Equal("リスト「games」を作成しました", Message());
            Assert.Contains(Rows(editor), r => r[0] == "games" && r[1] == "ゲームの話");

            // This resolves to the ListEdit overload below, not Ui.Select.
            Select(editor, "tech");
            // The confirmation that DeleteButton raises is answered OK.
            OnDialog<Check>(c => c.DialogResult = DialogResult.OK);
            Click(editor, "DeleteButton");
            // The server now holds friends and games, with tech removed, and the editor's rows
            // match.
            Assert.Equal(new[] { "friends", "games" }, TwitterList.GetLists(Alice, "alice").ResponseObject.Select(l => l.Name));
            Assert.Equal(new[] { "friends", "games" }, Rows(editor).Select(r => r[0]));

            Menu("フォローしているToolStripMenuItem");
            Control tab = Tab("aliceがフォローしているユーザー");
            ListView users = Find<ListView>(tab, "Users");
            Until(() => users.Items.Count == 2);
            // Column 1 of bob's row starts with "bob/".
            users.Items.Cast<ListViewItem>().Single(i => i.SubItems[1].Text.StartsWith("bob/")).Selected = true;
            Field<ToolStripMenuItem>(tab, "リストに追加するToolStripMenuItem").PerformClick();
            ListEdit adder = Open<ListEdit>();
            // Adding to a list opens a new ListEdit window, not the existing editor.
            Assert.NotSame(editor, adder);
            Select(adder, "games");
            Click(adder, "AddButton");
            Assert.Equal(new[] { "bob" }, TwitterList.GetMembers(Alice, "alice", "games").ResponseObject.Select(u => u.ScreenName));
            // Column 3 of the games row shows its member count, which is now 1.
            Assert.Contains(Rows(adder), r => r[0] == "games" && r[3] == "1");
        }

        static void Select(ListEdit editor, string list)
        {
            // Single fails if the list name is missing or appears twice in column 0.
            Find<ListView>(editor, "Lists").Items.Cast<ListViewItem>().Single(i => i.Text == list).Selected = true;
        }

        [Fact]
        public void HiddenTweetSearchOpensATabOfMatchingTweets()
        {
            Start();
            OnDialog<TweetSearcher>(d =>
            {
                Find<TextBox>(d, "QueryBox").Text = "猫";
                Click(d, "OKButton");
            });
            // The click handler is invoked through reflection with a null sender, without using
            // the menu item.
            typeof(TweetList).GetMethod("ツイート検索ToolStripMenuItem_Click_1", AnyField).Invoke(Main, new object[] { null, EventArgs.Empty });
            // The new tab is named after the query, and it should hold 2 tweets that contain it.
            Assert.Equal(2, Fetched("猫").Length);
            Assert.All(Rows(Tab("猫")), r => Assert.Contains("猫", r[2]));
        }
    }
}
