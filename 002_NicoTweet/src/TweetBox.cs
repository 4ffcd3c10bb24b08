// SKELETON: placeholder so the build compiles; replace with the real class.
using System;
using System.Threading;
using System.Windows.Forms;
using TweetData;
using Twitterizer;

namespace NicoTweet
{
    public class TweetBox : UserControl
    {
        public TextBox textBox1 = new TextBox();
        public TweetList parentForm;
        public bool Statuses;

        public TweetBox()
        {
        }

        public TweetBox(TweetList owner)
        {
        }

        public void BoxVisible(bool value)
        {
        }
    }
}
