// SKELETON: placeholder so the build compiles; replace with the real class.
using System;
using System.Threading;
using System.Windows.Forms;
using TweetData;
using Twitterizer;

namespace NicoTweet
{
    public class UserSeacher : Form
    {
        public TextBox textBox1 = new TextBox();
    }
}
