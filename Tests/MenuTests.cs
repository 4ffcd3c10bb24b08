/*
 * Checks the main window's menus and tab buttons that act without a window of their own: View
 * toggles, tweet and message menus, retweet views, follower check boxes, list menus, paging with
 * More, failed fetches, refresh, transparency, top-most, logout and exit. Each test starts the
 * program with Start, acts through menu item names or control names, and reads results back both
 * from tab rows and from Twitterizer calls made with the account tokens. Some tests edit the JSON
 * store file named by TWITTERIZER_STORE, either before Start to give the account more users, lists
 * and followers, or during the test to remove data or make the store unreachable.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NicoTweet;
using TweetData;
using Twitterizer;
using Xunit;

namespace Tests
{
    /// <summary>The main window's menus that need no window of their own, against the stand-in.</summary>
    public class MenuTests : Ui
    {
        static readonly OAuthTokens Alice = Tokens("alice"), Bob = Tokens("bob");

        /// <summary>
        /// Tweet texts of a tab's rows, taken from column 2 of what Fetched returns.
        /// </summary>
        string[] Texts(string tab)
        {
            return Fetched(tab).Select(r => r[2]).ToArray();
        }

        [Fact]
        public void ViewTogglesCloseAndReopenTheirTabs()
        {
            Start();
            // Each View item toggles its tab: the first click closes the open home tab and clears
            // its check, and the second reopens it and fetches again.
            Menu("ホームタイムラインToolStripMenuItem");
            Assert.Null(Tab("ホームタイムライン"));
            Assert.False(Main.ホームタイムラインToolStripMenuItem.Checked);
            Menu("ホームタイムラインToolStripMenuItem");
            Assert.Contains("@bob じゃあ土曜日に #meetup", Texts("ホームタイムライン"));

            // Tabs that start closed open on their first click, each titled with the item's own
            // text.
            Menu("送信したダイレクトメッセージToolStripMenuItem");
            Assert.Equal(new[] { "ありがとう！" }, Texts("送信したダイレクトメッセージ"));
            Menu("お気に入りToolStripMenuItem");
            Assert.Equal(new[] { "猫の写真を撮りました #cats", "新しいカフェを見つけた #cafe" }, Texts("お気に入り"));

            // A tab's own close button clears its View check too.
            Click(Tab("お気に入り"), "TabClose");
            Assert.Null(Tab("お気に入り"));
            Assert.False(Main.お気に入りToolStripMenuItem.Checked);
        }

        [Fact]
        public void TabMenusRetweetFavourAndShowTheSender()
        {
            Start();
            TweetListTab home = (TweetListTab)Tab("ホームタイムライン");
            // Select picks the home row whose column 2 holds that text; it is bob's status 101.
            Select(home, 2, "おはようございます。今日もいい天気");
            OnDialog<Check>(c => c.DialogResult = DialogResult.OK);
            // Items[1] retweets once the Check confirmation returns OK, and the retweet shows in
            // RetweetedByMe as "RT @bob: " followed by the text.
            home.TweetMenu.Items[1].PerformClick();
            Assert.Equal("RT @bob: おはようございます。今日もいい天気", TwitterTimeline.RetweetedByMe(Alice, new TimelineOptions()).ResponseObject[0].Text);
            // Items[3] favours the same tweet, found by its id 101 in the account's favourites.
            home.TweetMenu.Items[3].PerformClick();
            Assert.Equal("お気に入りに追加しました", Message());
            Assert.Contains(TwitterFavorite.List(Alice, new ListFavoritesOptions()).ResponseObject, st => st.Id == 101);

            TweetListTab messages = (TweetListTab)Tab("受信したダイレクトメッセージ");
            Select(messages, 2, "写真見た？");
            string shown = null;
            OnDialog<UserInfo>(u => { shown = u.Controls.Find("NameLabel", true)[0].Text; u.Close(); });
            // Items[1] of the direct message menu opens UserInfo for the sender; the handler
            // records its name label and closes it.
            messages.DirectMessageMenu.Items[1].PerformClick();
            Assert.Equal("Carol 花蓮 / @carol", shown);
        }

        [Fact]
        public void RetweetViewsShowTheirRetweets()
        {
            Start();
            // Each retweet view opens a tab titled with the menu text, checked by the texts
            // fetched into it.
            Menu("あなたのリツイートToolStripMenuItem");
            Assert.Equal(new[] { "RT @carol: 猫の写真を撮りました #cats" }, Texts("あなたのリツイート"));
            Menu("リツイートされたあなたのツイートToolStripMenuItem");
            Assert.Equal(new[] { "動画を見ながらツイート中" }, Texts("リツイートされたあなたのツイート"));
            Menu("みんなのリツイートToolStripMenuItem");
            Assert.Equal(new[] { "RT @alice: 動画を見ながらツイート中", "RT @carol: 新しいカフェを見つけた #cafe" }, Texts("みんなのリツイート"));
        }

        [Fact]
        public void FollowersTabFollowsAndUnfollowsByCheckBox()
        {
            Start();
            Menu("フォローされているToolStripMenuItem");
            Control tab = Tab("aliceをフォローしているユーザー");
            ListView users = (ListView)tab.Controls.Find("Users", true)[0];
            // Three followers; a box is checked when the account already follows that user, so
            // only dave starts unchecked.
            Until(() => users.Items.Count == 3);
            ListViewItem dave = users.Items.Cast<ListViewItem>().Single(i => i.SubItems[1].Text.StartsWith("dave/"));
            Assert.False(dave.Checked);
            Assert.All(users.Items.Cast<ListViewItem>().Where(i => i != dave), i => Assert.True(i.Checked));

            dave.Selected = true;
            // Cancelling the Check confirmation leaves the friendship unchanged and sets the box
            // back to unchecked.
            OnDialog<Check>(c => c.DialogResult = DialogResult.Cancel);
            dave.Checked = true;
            Assert.False(dave.Checked);
            Assert.DoesNotContain(TwitterFriendship.Friends(Alice, new FriendsOptions { UserId = 1 }).ResponseObject, u => u.ScreenName == "dave");

            // The box that changed is acted on, not the selected row.
            users.Items.Cast<ListViewItem>().Single(i => i.SubItems[1].Text.StartsWith("bob/")).Selected = true;
            OnDialog<Check>(c => c.DialogResult = DialogResult.OK);
            // With OK the follow is made and announced in a two-line message naming the user.
            dave.Checked = true;
            Assert.Contains(TwitterFriendship.Friends(Alice, new FriendsOptions { UserId = 1 }).ResponseObject, u => u.ScreenName == "dave");
            Assert.Equal("dave さんを\r\nフォローしました", Message());

            // The following tab now lists him, checked; unchecking unfollows.
            Menu("フォローしているToolStripMenuItem");
            users = (ListView)Tab("aliceがフォローしているユーザー").Controls.Find("Users", true)[0];
            // After the follow, the following tab lists bob, carol and dave, each checked.
            Until(() => users.Items.Count == 3);
            dave = users.Items.Cast<ListViewItem>().Single(i => i.SubItems[1].Text.StartsWith("dave/"));
            Assert.True(dave.Checked);
            users.Items.Cast<ListViewItem>().Single(i => i.SubItems[1].Text.StartsWith("carol/")).Selected = true;
            OnDialog<Check>(c => c.DialogResult = DialogResult.OK);
            // Unchecking dave's box with OK unfollows him, leaving bob and carol as the account's
            // friends.
            dave.Checked = false;
            Assert.Equal(new[] { "bob", "carol" }, TwitterFriendship.Friends(Alice, new FriendsOptions { UserId = 1 }).ResponseObject.Select(u => u.ScreenName).OrderBy(n => n));

            // 更新 fetches again without doubling the rows.
            Click(Tab("aliceがフォローしているユーザー"), "UpdateButton");
            // The update leaves three rows in the list, the same count it showed before, not six.
            Assert.Equal(3, users.Items.Count);
            Click(Tab("aliceがフォローしているユーザー"), "TabClose");
            Assert.Null(Tab("aliceがフォローしているユーザー"));
        }

        [Fact]
        public void ListMenusOpenListTimelines()
        {
            Start();
            ToolStripMenuItem lists = Main.リストToolStripMenuItem;
            // The リスト menu shows the account's own lists by name first, then lists of other owners
            // as "name / owner"; a separate menu holds only the lists the account is a member of.
            Assert.Equal(new[] { "friends", "tech", "news / bob", "cats / carol" }, lists.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
            Assert.Equal(new[] { "news / bob" }, Field<ToolStripMenuItem>(Main, "あなたが登録されているリストToolStripMenuItem").DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));

            // The first item opens the friends list timeline, whose rows come only from its
            // members bob and carol.
            lists.DropDownItems[0].PerformClick();
            Assert.Contains("@alice 土曜日なら空いてます", Texts("friends"));
            Assert.All(Rows(Tab("friends")), r => Assert.True(r[1].StartsWith("bob/") || r[1].StartsWith("carol/")));

            // A subscribed list of another owner opens too.
            lists.DropDownItems[3].PerformClick();
            Assert.Contains("C#でWindowsフォームを書いています #dev", Texts("cats / carol"));

            // A name lookup that the service refuses without throwing gives an empty name.
            OAuthTokens token = Main.accessToken;
            // The token is swapped for one the service refuses, and restored afterwards so the
            // rest of the test runs as alice.
            Main.accessToken = Tokens("nobody");
            Assert.Equal("", Main.GetUserName());
            Main.accessToken = token;

            // An account with no lists of its own, and in none, still gets the lists it follows.
            Main.Close();
            // The first window is closed before Start opens a new one signed in as dave.
            Start("dave", "4");
            // The リストはありません item comes first when the account has no lists of its own, followed by
            // the list dave follows.
            Assert.Equal(new[] { "リストはありません", "news / bob" }, Main.リストToolStripMenuItem.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
        }

        [Fact]
        public void MembershipLabelsSplitIntoListAndOwner()
        {
            Start();
            // UserMembershipsListAdd takes a "list / owner" label and opens a tab of that list;
            // its Option holds the list id 303 found for the name news, with the owner bob.
            Main.UserMembershipsListAdd("news / bob");
            TweetListTab tab = (TweetListTab)Tab("news / bob");
            Assert.Equal(TabTypes.FollowingToMeList, tab.CoreObject.Type);
            Assert.Equal(new object[] { "303", "bob" }, tab.CoreObject.Option);
            Assert.Contains("猫の写真を撮りました #cats", Texts("news / bob"));

            // A label that names no list of the account's opens nothing.
            Main.UserMembershipsListAdd("nothing / bob");
            // No list named nothing belongs to bob among the account's memberships, so no tab is
            // added.
            Assert.Null(Tab("nothing / bob"));
        }

        [Fact]
        public void MoreLoadsTheNextPageOfATimeline()
        {
            // 25 new tweets from bob make the home timeline longer than one page of 20.
            for (int i = 0; i < 25; i++)
            {
                TwitterStatus.Update(Bob, "paging " + i);
            }
            Start();
            // The first page holds 20 rows, newest first.
            Assert.Equal(20, Rows(Tab("ホームタイムライン")).Length);
            Assert.Equal("paging 24", Rows(Tab("ホームタイムライン"))[0][2]);
            // The next page comes on a thread of its own, which touches the windows only through Invoke.
            Checked(() =>
            {
                Click(Tab("ホームタイムライン"), "ManyUpdate");
                // 36 is the 25 posted tweets plus the 11 the timeline already held, so the second
                // page adds the remaining 16 and ends with the oldest tweet.
                Until(() => Rows(Tab("ホームタイムライン")).Length == 25 + 11);
            });
            Assert.Equal("おはようございます。今日もいい天気", Rows(Tab("ホームタイムライン")).Last()[2]);
        }

        [Fact]
        public void MoreFollowsTheCursorOfUserAndListTabs()
        {
            TwitterUser.Show("alice");
            string store = Environment.GetEnvironmentVariable("TWITTERIZER_STORE");
            var json = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(store));
            // Each added user also becomes a subscriber of list 303 (news), which with its two
            // existing followers makes 47.
            var newsFollowers = (Newtonsoft.Json.Linq.JArray)json["Lists"].Single(l => (long)l["Id"] == 303)["Subscribers"];
            for (int i = 0; i < 45; i++)
            {
                // 45 users with ids 500 to 544; the first 25 follow user 1, so alice gains 25
                // followers.
                json["Users"].Last.AddAfterSelf(Newtonsoft.Json.Linq.JObject.FromObject(new
                {
                    Id = 500 + i, ScreenName = "fan" + i, Name = "Fan", Icon = "dave.png", Following = i < 25 ? new[] { 1 } : new int[0], Favorites = new int[0]
                }));
                newsFollowers.Add(500 + i);
                if (i < 25)
                {
                    // 25 lists owned by user 2, each with user 1 as a member, so alice is in 25
                    // more lists.
                    json["Lists"].Last.AddAfterSelf(Newtonsoft.Json.Linq.JObject.FromObject(new
                    {
                        Id = 600 + i, OwnerId = 2, Name = "l" + i, Slug = "l" + i, Members = new[] { 1 }, Subscribers = new int[0]
                    }));
                }
            }
            File.WriteAllText(store, json.ToString());
            // Start comes after the file is written, so the program reads the enlarged data.
            Start();

            Menu("フォローされているToolStripMenuItem");
            Control users = Tab("aliceをフォローしているユーザー");
            // A first page of 20 out of 28 followers: the 25 new ones and the 3 alice already had.
            Until(() => Rows(users).Length == 20);
            ListView view = (ListView)users.Controls.Find("Users", true)[0];
            view.Items[0].Selected = true;
            // The next page comes on a thread of its own, which touches the tab only through Invoke.
            Checked(() =>
            {
                Click(users, "ManyUpdate");
                Until(() => Rows(users).Length == 28);
            });
            // Loading the next page clears the selection made before it.
            Assert.Empty(view.SelectedItems);

            // ListCollections for alice gives 26 lists, the 25 added and news, so More adds the
            // last 6 after the first 20.
            Main.ListTabAdd("lists", new ListTabType(TabTypes.ListCollections) { Token = Main.accessToken, Option = new object[] { "alice" } });
            Control lists = Tab("lists");
            Until(() => Rows(lists).Length == 20);
            Click(lists, "ManyUpdate");
            Until(() => Rows(lists).Length == 26);

            // A list's 47 followers come in three pages.
            Main.UserTabAdd("news のフォロワー", new UserListTabType(TabTypes.ListFollowers) { Token = Main.accessToken, Option = new object[] { "303", "bob" } });
            Control followers = Tab("news のフォロワー");
            // Waiting for TabClose to be enabled again as well means the fetch has finished before
            // More is pressed.
            Until(() => Rows(followers).Length == 20 && Find<Button>(followers, "TabClose").Enabled);
            Click(followers, "ManyUpdate");
            Until(() => Rows(followers).Length == 40 && Find<Button>(followers, "TabClose").Enabled);
            Click(followers, "ManyUpdate");
            // 20, 40, then 47: the third page holds the last 7 followers.
            Until(() => Rows(followers).Length == 47);
        }

        [Fact]
        public void TabsWhoseFetchFailsCanStillBeClosed()
        {
            Start();
            Main.TweetTabAdd("猫", new TweetTabType(TabTypes.TweetSearch) { Token = Main.accessToken, Option = new object[] { "猫" } });
            // The search for 猫 finds two tweets while the store can still be read.
            Assert.Equal(2, Fetched("猫").Length);

            // The service can no longer be reached.
            Environment.SetEnvironmentVariable("TWITTERIZER_STORE", Path.Combine(Dir, "gone", "store.json"));
            // With the store path pointing into a missing folder, the update fails and the tab's
            // TabClose becomes enabled again; a lists tab opened after that ends with no rows.
            Checked(() =>
            {
                Click(Tab("猫"), "UpdateButton");
                Until(() => Find<Button>(Tab("猫"), "TabClose").Enabled);
                Main.ListTabAdd("lists", new ListTabType(TabTypes.ListCollections) { Token = Main.accessToken, Option = new object[] { "alice" } });
                Until(() => Find<Button>(Tab("lists"), "TabClose").Enabled);
            });
            Assert.Empty(Rows(Tab("lists")));
            // The tab is selected before its close button is clicked.
            Main.tabControl1.SelectTab("猫");
            Click(Tab("猫"), "TabClose");
            Assert.Null(Tab("猫"));
        }

        [Fact]
        public void RefreshesTransparencyAndTopMost()
        {
            Start();
            TwitterStatus.Update(Bob, "refresh me");
            // Refreshing the timeline puts the new tweet at the top of the home tab and flows no
            // panels.
            Menu("タイムラインリフレッシュToolStripMenuItem");
            Assert.Equal("refresh me", Rows(Tab("ホームタイムライン"))[0][2]);
            Assert.Empty(Main.MainTweetPanel.panel1.Controls);

            Menu("このウィンドウの透明化ToolStripMenuItem");
            // OnDeactivate and OnActivated are protected members of Form, so they are called by
            // reflection to act out losing and regaining focus; with transparency on, the key is
            // white while inactive, and gray with a Snow background while active.
            typeof(Form).GetMethod("OnDeactivate", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(Main, new object[] { EventArgs.Empty });
            Assert.Equal(System.Drawing.Color.White, Main.TransparencyKey);
            typeof(Form).GetMethod("OnActivated", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(Main, new object[] { EventArgs.Empty });
            Assert.Equal(System.Drawing.Color.Gray, Main.TransparencyKey);
            Assert.Equal(System.Drawing.Color.Snow, Main.BackColor);

            // TopMostCheck sets TopMost on both the main window and the flowing-tweet window;
            // unchecking it clears the main window's.
            Field<CheckBox>(Main, "TopMostCheck").Checked = true;
            Assert.True(Main.TopMost && Main.MainTweetPanel.TopMost);
            Field<CheckBox>(Main, "TopMostCheck").Checked = false;
            Assert.False(Main.TopMost);
            // The status bar shows the API count as a number out of 350.
            Assert.Matches(@"^API: \d+/350$", Field<ToolStripStatusLabel>(Main, "toolStripStatusLabel1").Text);
        }

        [Fact]
        public void LogoutClearsTheTokenAndRestartsTheProgram()
        {
            Start();
            // The restart is tried in the folder of the program that runs (here the test runner's,
            // which holds no NicoTweet.exe), and fails.
            Assert.Throws<Win32Exception>(() => Menu("ログアウトするLToolStripMenuItem"));
            // The token is cleared before the restart is tried, so it is empty even though Menu
            // threw.
            Assert.Equal("", NicoTweet.Properties.Settings.Default["AccessToken"]);
        }

        [Fact]
        public void ExitWritesBothSettingsFilesAndEmptiesTheIconCache()
        {
            Start();
            // Start has filled the icon cache folder under Dir's temp folder.
            string icons = Path.Combine(Dir, "temp", "NicoTweet");
            Assert.NotEmpty(Directory.GetFiles(icons));
            Menu("終了XToolStripMenuItem");
            // Exit writes Setting.ini and TabSettings.ini under the Documents\NicoTweet folder of
            // Dir's home folder, both readable by the program's loaders, and deletes every cached
            // icon.
            string settings = Path.Combine(Dir, "home") + "\\Documents\\NicoTweet\\";
            Assert.NotNull(Utility.LoadFromBinaryFile(settings + "Setting.ini"));
            Assert.NotNull(Utility.LoadTabSettings(settings + "TabSettings.ini"));
            Assert.Empty(Directory.GetFiles(icons));
        }
    }
}
