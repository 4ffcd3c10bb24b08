/*
 * These tests check how a tab-setting collection searches for and removes tabs by name, how reply
 * names are gathered from a tweet and how entities are unescaped, and how the binary settings
 * files save and load. The file tests cover a round trip, a missing file, a broken file and a file
 * that holds a foreign type. Every file is written under the fresh Dir folder that Ui makes for
 * each test. Stranger records whether it was ever deserialized, so a test can show that a loader
 * refused the file before building anything from it.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using CommonFunctions;
using TweetData;
using Xunit;

namespace Tests
{
    /// <summary>The rules that the tabs and the settings files rest on.</summary>
    public class RuleTests : Ui
    {
        /// <summary>A type that the settings files never hold; it notes when one is built from a file.</summary>
        [Serializable]
        public class Stranger
        {
            /// <summary>
            /// Only Loaded sets this, so it stays false unless some loader deserialized a Stranger.
            /// </summary>
            public static bool Built;

            /// <summary>
            /// BinaryFormatter calls this once it has rebuilt a Stranger.
            /// </summary>
            [OnDeserialized]
            void Loaded(StreamingContext context)
            {
                Built = true;
            }
        }

        /// <summary>
        /// The constructor arguments map to TweetForeColor Red, TweetBackColor Blue,
        /// TweetVisibleCheck true and AutoTweetCheck false, as the round trip in the file test
        /// asserts.
        /// </summary>
        static TabSettingClass Named(string name)
        {
            return new TabSettingClass(SystemFonts.DefaultFont, Color.Red, Color.Blue, true, false, name);
        }

        [Fact]
        public void TabSettingCollectionFindsAndRemovesTheFirstMatchByName()
        {
            var c = new TabSettingCollection();
            // Two separate objects share a name, so the assertions can tell which match Search and
            // Remove pick.
            TabSettingClass first = Named("Home"), second = Named("Home");
            c.Add(Named("Mentions"));
            c.Add(first);
            c.Add(second);
            // Mentions is at index 0, so the first Home is at index 1.
            Assert.Equal(1, c.Search("Home"));
            Assert.Equal(-1, c.Search("nothing"));
            Assert.Same(first, c.Get(c.Search("Home")));

            // A name that is not there removes nothing.
            c.Remove("nothing");
            Assert.Equal(3, c.Count);
            // Only the first Home goes, which leaves Mentions and then the second Home.
            c.Remove("Home");
            Assert.Equal(new[] { "Mentions", "Home" }, c.Cast<TabSettingClass>().Select(t => t.TabName));
            Assert.Same(second, c.Get(1));
            // Index 2 is past the two remaining items.
            Assert.Throws<ArgumentOutOfRangeException>(() => c.Get(2));
        }

        [Fact]
        public void ReplyUsersAreCollectedOnceWithoutTheOwnName()
        {
            // The own name "@alice " is dropped, and each collected name keeps a trailing space.
            Assert.Equal("@carol ", Utility.GetReplyTweetUsers("@alice @carol ランチ行きませんか？", "@alice "));
            // bob appears twice but is listed once, in order of first appearance.
            Assert.Equal("@bob @dave ", Utility.GetReplyTweetUsers("@bob hi @dave and @bob again", "@alice "));
            // A bare "@" with no name after it yields an empty string.
            Assert.Equal("", Utility.GetReplyTweetUsers("no names @", "@alice "));
            // Only &gt; and &lt; are decoded here, and &amp; is left as it is.
            Assert.Equal("a > b < c &amp; d", Utility.DescapeString("a &gt; b &lt; c &amp; d"));
        }

        [Fact]
        public void SettingsFilesRoundTripAndRejectBrokenData()
        {
            string ini = Path.Combine(Dir, "Setting.ini"), tabs = Path.Combine(Dir, "TabSettings.ini");
            var s = new ntSetting { AutoTweetCheckInterval = 1.5m, OnceVisibleTweetNum = 8, ThrowSpeedNum = 2, DefaultForeColor = Color.Green, PanelLocation = new Point(5, 6) };
            Assert.True(Utility.SaveToBinaryFile(s, ini));
            ntSetting read = Utility.LoadFromBinaryFile(ini);
            // OnceVisibleTweetNum reads back as the decimal 8m, while ThrowSpeedNum stays the int
            // 2.
            Assert.Equal(new object[] { 1.5m, 8m, 2, Color.Green, new Point(5, 6), s.DefaultFont.Name }, new object[] { read.AutoTweetCheckInterval, read.OnceVisibleTweetNum, read.ThrowSpeedNum, read.DefaultForeColor, read.PanelLocation, read.DefaultFont.Name });

            var c = new TabSettingCollection();
            c.Add(Named("Home"));
            Assert.True(Utility.SaveTabSettings(c, tabs));
            TabSettingClass t = Utility.LoadTabSettings(tabs).Get(0);
            Assert.Equal(new object[] { "Home", Color.Red, Color.Blue, true, false }, new object[] { t.TabName, t.TweetForeColor, t.TweetBackColor, t.TweetVisibleCheck, t.AutoTweetCheck });

            // A missing file gives null; a broken one gives no settings (null / an empty collection).
            Assert.Null(Utility.LoadFromBinaryFile(Path.Combine(Dir, "none.ini")));
            Assert.Null(Utility.LoadTabSettings(Path.Combine(Dir, "none.ini")));
            File.WriteAllText(ini, "broken");
            File.WriteAllText(tabs, "broken");
            Assert.Null(Utility.LoadFromBinaryFile(ini));
            // Unlike a missing file, a broken tab file gives an empty collection rather than null.
            Assert.Equal(0, Utility.LoadTabSettings(tabs).Count);

            // A file that holds another type is refused before anything of it is built.
            using (FileStream fs = File.Create(ini))
            {
                // This writes a valid serialized stream, but of a type neither loader expects.
                new BinaryFormatter().Serialize(fs, new Stranger());
            }
            File.Copy(ini, tabs, true);
            Assert.Null(Utility.LoadFromBinaryFile(ini));
            Assert.Equal(0, Utility.LoadTabSettings(tabs).Count);
            // The general loader also refuses the file when it is told to expect ntSetting.
            Assert.Null(CommonFunc.LoadFromBinaryFile(ini, typeof(ntSetting)));
            // Built still being false shows that none of the three loaders constructed the
            // Stranger.
            Assert.False(Stranger.Built);
        }
    }
}
