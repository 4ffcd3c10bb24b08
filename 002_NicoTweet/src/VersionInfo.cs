// SKELETON: placeholder so the build compiles; replace with the real class.
using System;
using System.Threading;
using System.Windows.Forms;
using TweetData;
using Twitterizer;

namespace NicoTweet
{
    public class VersionInfo : Form
    {
        public VersionInfo(TweetList owner)
        {
        }
    }
}
