/*
 * Checks the ways the program posts: the tweet box's post and picture buttons, the tweet box in
 * its own window, reply and quote from a tab's tweet menu, and direct messages from the message
 * and following tabs. Each test acts on the program's controls after Start. It then reads the
 * result back through Twitterizer, using the two helpers for user 1's newest status and for the
 * newest direct message an account has received.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using NicoTweet;
using Twitterizer;
using Xunit;

namespace Tests
{
    public class PostingTests : Ui
    {
        /// <summary>
        /// Newest status on user 1's timeline, read with alice's tokens; it is where the program's
        /// posts land.
        /// </summary>
        static TwitterStatus AlicesLastStatus()
        {
            return TwitterTimeline.UserTimeline(Tokens("alice"), new UserTimelineOptions { UserId = 1 }).ResponseObject.First();
        }

        /// <summary>
        /// Newest direct message received by the given account.
        /// </summary>
        static string LastMessageTo(string account)
        {
            return TwitterDirectMessage.DirectMessages(Tokens(account), new DirectMessagesOptions()).ResponseObject.First().Text;
        }

        [Fact]
        public void PostButtonPostsTheBoxAndUpdateShowsIt()
        {
            Start();
            Main.tBox.textBox1.Text = "ボタンから投稿";
            Click(Main.tBox, "PostButton");
            Assert.Equal("ボタンから投稿", AlicesLastStatus().Text);
            // A successful post empties the box.
            Assert.Equal("", Main.tBox.textBox1.Text);
            Control home = Tab("ホームタイムライン");
            ((TweetListTab)home).UpdateButton.PerformClick();
            Until(() => Rows(home).Any(r => r[2] == "ボタンから投稿"));

            // A second press with the now empty box fails and says so in the message.
            Click(Main.tBox, "PostButton");
            Assert.Equal("ツイートに失敗しました", Message());
        }

        [Fact]
        public void PictureButtonUploadsTheChosenFileAndPostsItsAddress()
        {
            Start();
            string picture = Path.Combine(Dir, "写真.png");
            using (Bitmap bitmap = new Bitmap(4, 4))
            {
                bitmap.Save(picture);
            }
            // Mono shows the file dialog as an internal form: type the path and press its Open button.
            // Pressing it while the dialog still makes its thumbnails deadlocks Mono, so wait a second;
            // it also hangs reopening at a remembered folder that is gone, so it forgets that first.
            File.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ".mono", "mwf_config"));
            // When the dialog was first seen visible; it goes back to null on any tick where the
            // dialog is not visible.
            DateTime? shown = null;
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == "DialogForm");
                shown = dialog == null ? (DateTime?)null : shown ?? DateTime.Now;
                // A null shown compares false, so the dialog is acted on only after it has been
                // visible for over a second; the timer is disposed first so this runs once.
                if (shown < DateTime.Now.AddSeconds(-1))
                {
                    timer.Dispose();
                    // The path goes into the editable combo box, and the dialog's accept button
                    // opens the file.
                    dialog.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = picture;
                    ((Button)dialog.AcceptButton).PerformClick();
                }
            };
            timer.Start();
            Main.tBox.textBox1.Text = "猫です";
            Click(Main.tBox, "PictureButton");

            // The post is the box text, a space, then the address the picture was uploaded to.
            Match posted = Regex.Match(AlicesLastStatus().Text, "^猫です (http://127.0.0.1:8765/p/\\S+)$");
            Assert.True(posted.Success);
            // Downloading that address returns the saved bitmap's bytes unchanged.
            Assert.Equal(File.ReadAllBytes(picture), new WebClient().DownloadData(posted.Groups[1].Value));
            Assert.Equal("", Main.tBox.textBox1.Text);
        }

        [Fact]
        public void TweetBoxDetachesPostsAndReattaches()
        {
            Start();
            ToolStripMenuItem menu = Main.tweetBoxを表示するToolStripMenuItem;
            // Splitter position before detaching, to check that it is restored when the box comes
            // back.
            int height = Main.splitContainer1.SplitterDistance;
            // Checking the menu item moves the tweet box into its own TweetBoxSeparation window.
            menu.PerformClick();
            TweetBoxSeparation window = Open<TweetBoxSeparation>();
            Assert.True(window.Visible && menu.Checked);
            TweetBox box = window.Controls.OfType<TweetBox>().First();
            box.textBox1.Text = "分離した窓から";
            Click(box, "PostButton");
            Assert.Equal("分離した窓から", AlicesLastStatus().Text);

            // Clicking again disposes the window, clears the check and puts tBox back into the
            // split container's second panel.
            menu.PerformClick();
            Assert.True(window.IsDisposed);
            Assert.False(menu.Checked);
            Assert.Same(Main.splitContainer1.Panel2, Main.tBox.Parent);
            Assert.Equal(height, Main.splitContainer1.SplitterDistance);

            menu.PerformClick();
            Open<TweetBoxSeparation>().Close();
            // Closing the detached window itself also clears the check once Pump has handled the
            // pending messages.
            Pump();
            Assert.False(menu.Checked);
        }

        [Fact]
        public void ReplyAndQuoteFromTheTweetMenu()
        {
            Start();
            TweetListTab home = (TweetListTab)Tab("ホームタイムライン");
            Select(home, 2, "おはようございます。今日もいい天気");
            OnDialog<ReplyBox>(rb =>
            {
                // The reply box starts with "@" and the author's screen name.
                Assert.Equal("@bob ", Find<TextBox>(rb, "ReplyText").Text);
                Find<TextBox>(rb, "ReplyText").Text = "@bob おはよう";
                Click(rb, "OKButton");
            });
            home.TweetMenu.Items[0].PerformClick();
            TwitterStatus reply = AlicesLastStatus();
            Assert.Equal("@bob おはよう", reply.Text);
            // The reply points at status 101, the selected tweet.
            Assert.Equal(101m, reply.InReplyToStatusId);

            // Items[2] quotes the tweet into the main box: a leading space, then "RT @bob " and
            // the text.
            home.TweetMenu.Items[2].PerformClick();
            Assert.Equal(" RT @bob おはようございます。今日もいい天気", Main.tBox.textBox1.Text);
        }

        [Fact]
        public void DirectMessageReplyFromTheMessageTab()
        {
            Start();
            Control messages = Tab("受信したダイレクトメッセージ");
            Select(messages, 2, "写真見た？");
            OnDialog<SendDirectMessage>(d =>
            {
                // An empty send is refused with a message and the dialog stays open.
                Click(d, "SendButton");
                Assert.Equal("メッセージを入力してください", Message());
                Assert.True(d.Visible);
                Find<TextBox>(d, "MessageText").Text = "見たよ";
                Click(d, "SendButton");
            });
            ((TweetListTab)messages).DirectMessageMenu.Items[0].PerformClick();
            Assert.Equal("見たよ", LastMessageTo("carol"));
            Assert.Equal("ダイレクトメッセージを送信しました", Message());
        }

        [Fact]
        public void DirectMessageFromTheFollowingTab()
        {
            Start();
            // The following tab is opened by invoking the private menu handler by reflection.
            typeof(TweetList).GetMethod("フォローしているToolStripMenuItemClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Main, new object[] { null, null });
            Control following = Tab("aliceがフォローしているユーザー");
            Select(following, 1, "bob/Bob 坊");
            OnDialog<SendDirectMessage>(d =>
            {
                Find<TextBox>(d, "MessageText").Text = "資料ありがとう";
                Click(d, "SendButton");
            });
            // Item 3 of the users list's context menu sends a direct message to the selected user.
            following.Controls.OfType<ListView>().First().ContextMenuStrip.Items[3].PerformClick();
            Assert.Equal("資料ありがとう", LastMessageTo("bob"));
        }
    }
}
