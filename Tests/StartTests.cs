/*
 * These tests check that Start opens the three default tabs in order and fills them from the
 * store, and that an unreadable Setting.ini leaves the settings at their defaults.
 */
using System.IO;
using System.Linq;
using TweetData;
using Xunit;

namespace Tests
{
    public class StartTests : Ui
    {
        [Fact]
        public void StartOpensTheDefaultTabsFilledFromTheStore()
        {
            Start();
            Assert.Equal(new[] { "ホームタイムライン", "@メッセージ", "受信したダイレクトメッセージ" },
                Main.tabControl1.TabPages.Cast<System.Windows.Forms.TabPage>().Select(p => p.Name));
            Assert.Equal(3, Rows(Tab("受信したダイレクトメッセージ")).Length);
            Assert.Contains(Rows(Tab("@メッセージ")), r => r[2] == "@alice @carol ランチ行きませんか？");
        }

        [Fact]
        public void ASettingFileThatDoesNotLoadLeavesTheDefaults()
        {
            // This is the settings folder under the USERPROFILE that Ui points into Dir.
            string folder = Path.Combine(Dir, "home") + "\\Documents\\NicoTweet\\";
            Directory.CreateDirectory(folder);
            File.WriteAllText(folder + "temp.txt", "");
            File.WriteAllText(folder + "Setting.ini", "broken");
            Start();
            // The panel's lane count matches the default OnceVisibleTweetNum.
            Assert.Equal((int)new ntSetting().OnceVisibleTweetNum, Main.MainTweetPanel.Worker.Length);
        }
    }
}
