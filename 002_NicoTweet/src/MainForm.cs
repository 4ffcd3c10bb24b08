// SKELETON: placeholder so the build compiles; replace with the real class.
using System;
using System.Threading;
using System.Windows.Forms;
using TweetData;
using Twitterizer;

namespace NicoTweet
{
    public class MainForm : Form
    {
        public TweetList parentForm;
        public OAuthTokens accessToken;
        public Panel panel1 = new Panel();
        public int CaptchaSize;
        public Thread[] Worker;

        public MainForm(TweetList owner, OAuthTokens token)
        {
        }

        public void throwTweet(string text, string name, string iconPath, TwitterStatus status, TabSettingClass tsc)
        {
        }

        public void Clear()
        {
        }
    }
}
