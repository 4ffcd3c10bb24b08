/*
 * Drives the running main window through the Ui base's helpers to check flowing tweets, the tweet
 * and user detail windows, the list windows and saved tab settings. Each test calls Start first
 * and then acts on the program's own controls and menu items. It checks results both in what the
 * windows show and in what Twitterizer calls read back for the test accounts. Dialogs are answered
 * by a handler registered with OnDialog before the click that opens them, and fetched rows are
 * awaited with Until before they are read.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using NicoTweet;
using TweetData;
using Twitterizer;
using Xunit;

namespace Tests
{
    /// <summary>The flowing tweets, the detail windows and the tab settings, opened as the program opens them.</summary>
    public class DetailsTests : Ui
    {
        /// <summary>
        /// Tokens for the two test accounts; replies the program posts are read back from user 1's
        /// timeline with Alice's tokens.
        /// </summary>
        static readonly OAuthTokens Alice = Tokens("alice"), Bob = Tokens("bob");

        /// <summary>
        /// Picks one column from every row Rows gives for the tab; in these tests column 1 holds
        /// the user label and column 2 the tweet text.
        /// </summary>
        static string[] Column(Control tab, int column)
        {
            return Rows(tab).Select(r => r[column]).ToArray();
        }

        [Fact]
        public void NewTweetsFlowInFreeLanesUntilTheScreenIsRefreshed()
        {
            Start();
            // A speed of 20 for these six tweets, so the first panel is seen moving and then
            // leaving the screen within the waits below; the mention later is flowed at 5.
            Main.ProgramSettings.ThrowSpeedNum = 20;
            for (int i = 1; i <= 6; i++)
            {
                TwitterStatus.Update(Bob, "流れる" + i);
            }
            Click(Tab("ホームタイムライン"), "UpdateButton");
            // Row 0 holds the newest tweet, so finding 流れる6 there means all six have been fetched.
            Until(() => Rows(Tab("ホームタイムライン"))[0][2] == "流れる6");

            // Five lanes: the sixth tweet finds none free and is skipped.
            Control.ControlCollection panels = Main.MainTweetPanel.panel1.Controls;
            // Each lane's panel holds the tweet text in Controls[0], and the panels come in the
            // order the tweets were posted, oldest first.
            Assert.Equal(new[] { "流れる1", "流れる2", "流れる3", "流れる4", "流れる5" }, panels.OfType<Panel>().Select(p => p.Controls[0].Text));
            Panel first = panels.OfType<Panel>().First();
            // Controls[2] holds the author as screen name, slash, display name.
            Assert.Equal("bob/Bob 坊", first.Controls[2].Text);
            int x = first.Left;
            // Each tweet slides on its own thread while the window goes on answering, and is
            // released once it has left the screen.
            var watch = System.Diagnostics.Stopwatch.StartNew();
            Until(() => first.Left < x);
            // The panel must start moving within two seconds, counted from here.
            Assert.InRange(watch.ElapsedMilliseconds, 0, 2000);
            Until(() => first.IsDisposed);
            // Besides being disposed, the panel is removed from the lane container.
            Assert.DoesNotContain(first, panels.Cast<Control>());

            // Refreshing the screen removes every flowing panel and leaves each entry of Worker
            // null.
            Menu("画面をリフレッシュToolStripMenuItem");
            Assert.Empty(panels);
            Assert.All(Main.MainTweetPanel.Worker, Assert.Null);

            Main.ProgramSettings.ThrowSpeedNum = 5;
            // posted keeps the mention's id, which the reply at the end must point to.
            TwitterStatus posted = TwitterStatus.Update(Bob, "@alice 流れるメンション").ResponseObject;
            // The @メッセージ tab is selected before its update; the mention it fetches is flowed as a
            // panel and announced in the status message.
            Main.tabControl1.SelectTab("@メッセージ");
            Click(Tab("@メッセージ"), "UpdateButton");
            Until(() => panels.OfType<Panel>().Count() == 1);
            Panel mention = panels.OfType<Panel>().Single();
            Assert.Equal("@alice 流れるメンション", mention.Controls[0].Text);
            Assert.Equal("メッセージを受信しました", Message());

            // A retweet that the service refuses (the second of the same tweet) says so.
            OnDialog<Check>(c => c.DialogResult = DialogResult.OK);
            // Items[1] of the panel's menu is retweet; the Check confirmation is answered OK by
            // the handler registered just before.
            mention.ContextMenuStrip.Items[1].PerformClick();
            Assert.Equal("あなたのフォロワーにリツイートしました", Message());
            OnDialog<Check>(c => c.DialogResult = DialogResult.OK);
            mention.ContextMenuStrip.Items[1].PerformClick();
            Assert.Equal("リツイートに失敗しました", Message());

            // The flowing tweet's ユーザーの詳細 opens the author for the main window.
            mention.ContextMenuStrip.Items[5].PerformClick();
            // Items[5] of the panel's menu opened UserInfo for bob; its TweetsButton fills a tab
            // of bob's tweets that must include the mention.
            Click(Open<UserInfo>(), "TweetsButton");
            Assert.Contains("@alice 流れるメンション", Fetched("@bob のツイート").Select(r => r[2]));

            // 消す releases it at once; a reply confirmed after that still answers the tweet.
            OnDialog<ReplyBox>(box =>
            {
                // This runs inside the reply dialog opened by Items[0] below, so the panel is
                // released while the reply is still being written.
                mention.ContextMenuStrip.Items[6].PerformClick();
                Assert.True(mention.IsDisposed);
                Find<TextBox>(box, "ReplyText").Text = "@bob 流れた後の返信";
                Click(box, "OKButton");
            });
            // Items[0] is reply; it opens the ReplyBox handled above.
            mention.ContextMenuStrip.Items[0].PerformClick();
            Assert.Equal("返信しました", Message());
            TwitterStatus reply = TwitterTimeline.UserTimeline(Alice, new UserTimelineOptions { UserId = 1 }).ResponseObject.First();
            Assert.Equal("@bob 流れた後の返信", reply.Text);
            // The reply carries the flowed tweet's id even though its panel was disposed before OK
            // was pressed.
            Assert.Equal(posted.Id, reply.InReplyToStatusId);
            Assert.Empty(panels);
        }

        [Fact]
        public void TweetDetailsShowsTheConversationRepliesAndOpensTheUser()
        {
            Start();
            TweetListTab home = (TweetListTab)Tab("ホームタイムライン");
            home.TimeLine.Items.Cast<ListViewItem>().Single(i => i.SubItems[2].Text == "@bob じゃあ土曜日に #meetup").Selected = true;
            // Items[4] of the tab's tweet menu opens TweetDetails for the selected row.
            home.TweetMenu.Items[4].PerformClick();
            TweetDetails details = Open<TweetDetails>();

            Click(details, "ConversationButton");
            Control talk = Tab("@alice の会話");
            // The conversation holds the chosen tweet and the two it answers in turn, newest
            // first.
            Until(() => Rows(talk).Length == 3);
            Assert.Equal(new[] { "@bob じゃあ土曜日に #meetup", "@alice 土曜日なら空いてます", "@bob 週末の予定はどうですか？" }, Column(talk, 2));

            // With the first tweet deleted, the conversation shows what is left of it.
            Click(talk, "TabClose");
            // The old tab is closed so that the next Tab lookup finds the newly opened one; status
            // 103 is then removed by editing the JSON file named by TWITTERIZER_STORE directly.
            string store = System.Environment.GetEnvironmentVariable("TWITTERIZER_STORE");
            var json = Newtonsoft.Json.Linq.JObject.Parse(System.IO.File.ReadAllText(store));
            json["Statuses"].Single(st => (long)st["Id"] == 103).Remove();
            System.IO.File.WriteAllText(store, json.ToString());
            // ConversationButton fetches the conversation again into a fresh tab.
            Click(details, "ConversationButton");
            Until(() => Rows(Tab("@alice の会話")).Length == 2);
            Assert.Equal(new[] { "@bob じゃあ土曜日に #meetup", "@alice 土曜日なら空いてます" }, Column(Tab("@alice の会話"), 2));

            // The reply box comes filled with "@alice "; its edited text is posted.
            OnDialog<ReplyBox>(box =>
            {
                Find<TextBox>(box, "ReplyText").Text = "@alice 返信のテスト";
                Click(box, "OKButton");
            });
            // ReplyButton opens the ReplyBox handled above; the reply is checked as the newest
            // status on user 1's timeline.
            Click(details, "ReplyButton");
            Assert.Equal("返信しました", Message());
            Assert.Equal("@alice 返信のテスト", TwitterTimeline.UserTimeline(Alice, new UserTimelineOptions { UserId = 1 }).ResponseObject.First().Text);

            Click(details, "UserButton");
            // UserButton opens the author; NameLabel shows the display name, a slash and the @
            // screen name.
            Assert.Equal("Alice 有栖 / @alice", Open<UserInfo>().Controls.Find("NameLabel", true)[0].Text);
        }

        [Fact]
        public void UserInfoFollowsTheUserAndOpensTheirTweets()
        {
            Start();
            // SeachUser opens UserInfo for the screen name given.
            Main.SeachUser("dave");
            UserInfo info = Open<UserInfo>();
            Click(info, "FollowButton");
            Assert.Equal("@dave をフォローしました", Message());
            // The follow is checked among the account's friends as read back, and then as a row in
            // the following tab opened from the menu.
            Assert.Contains(TwitterFriendship.Friends(Alice, new FriendsOptions { UserId = 1 }).ResponseObject, u => u.ScreenName == "dave");
            Menu("フォローしているToolStripMenuItem");
            Until(() => Column(Tab("aliceがフォローしているユーザー"), 1).Contains("dave/Dave 大輔"));

            // TweetsButton opens a tab of dave's tweets, newest first.
            Click(info, "TweetsButton");
            Until(() => Rows(Tab("@dave のツイート")).Length == 2);
            Assert.Equal(new[] { "C#でWindowsフォームを書いています #dev", "@alice はじめまして！フォローしました" }, Column(Tab("@dave のツイート"), 2));
        }

        [Fact]
        public void UserListsLeadToListDetailsAndTheListsUsers()
        {
            Start();
            Menu("ユーザー情報ToolStripMenuItem");
            // ListsButton opens the lists that contain the account; each row shows the list name
            // and owner as "news / bob".
            Click(Open<UserInfo>(), "ListsButton");
            Control lists = Tab("@alice が登録されているリスト");
            Until(() => Rows(lists).Length == 1);
            Assert.Equal("news / bob", Rows(lists)[0][1]);

            ((ListView)lists.Controls.Find("Lists", true)[0]).Items[0].Selected = true;
            // DetailButton opens ListDetails for the selected list; the handler opens both the
            // member and follower tabs before closing it, and their rows are checked after the
            // click returns.
            OnDialog<ListDetails>(d =>
            {
                Click(d, "MembersButton");
                Click(d, "FollowersButton");
                d.Close();
            });
            Click(lists, "DetailButton");
            Until(() => Rows(Tab("news のメンバー")).Length == 2 && Rows(Tab("news のフォロワー")).Length == 2);
            // Only the screen name before '/' is compared, sorted, so the order of the rows does
            // not matter.
            Assert.Equal(new[] { "alice", "carol" }, Column(Tab("news のメンバー"), 1).Select(n => n.Split('/')[0]).OrderBy(n => n));
            Assert.Equal(new[] { "alice", "dave" }, Column(Tab("news のフォロワー"), 1).Select(n => n.Split('/')[0]).OrderBy(n => n));
        }

        [Fact]
        public void TabSettingIsAppliedSavedAtExitAndLoadedAtTheNextStart()
        {
            Start();
            TweetListTab home = (TweetListTab)Tab("ホームタイムライン");
            // The dialog opened by the tab's Setting button is edited and confirmed; with
            // AutoTweetCheck off the tab's UpdateTimer stops.
            OnDialog<TabSetting>(d =>
            {
                ((CheckBox)d.Controls.Find("TweetVisibleCheck", true)[0]).Checked = false;
                ((CheckBox)d.Controls.Find("AutoTweetCheck", true)[0]).Checked = false;
                // Mono's ColorDialog offers no way to pick a colour from code: the sample it sets is set here.
                d.Controls.Find("SampleLabel", true)[0].ForeColor = Color.Red;
                Click(d, "OKButton");
            });
            Click(home, "Setting");
            Assert.False(home.TweetSettings.TweetVisibleCheck);
            Assert.False(home.UpdateTimer.Enabled);
            // The chosen tweet colour shows as the background of the tab's pictureBox1.
            Assert.Equal(Color.Red, home.pictureBox1.BackColor);

            // Closing the main window writes the tab settings to TabSettings.ini under the
            // profile's Documents\NicoTweet folder, read back here with the program's own loader.
            Main.Close();
            TabSettingCollection saved = Utility.LoadTabSettings(System.Environment.GetEnvironmentVariable("USERPROFILE") + "\\Documents\\NicoTweet\\TabSettings.ini");
            // Search finds the home tab's entry by its name for Get.
            TabSettingClass kept = saved.Get(saved.Search("ホームタイムライン"));
            Assert.False(kept.TweetVisibleCheck || kept.AutoTweetCheck);
            Assert.Equal(Color.Red, kept.TweetForeColor);

            // A second Start loads the saved file, so the home tab comes back with both boxes off
            // and the red colour.
            Start();
            home = (TweetListTab)Tab("ホームタイムライン");
            Assert.False(home.TweetSettings.TweetVisibleCheck || home.TweetSettings.AutoTweetCheck);
            Assert.Equal(Color.Red, home.pictureBox1.BackColor);
        }
    }
}
