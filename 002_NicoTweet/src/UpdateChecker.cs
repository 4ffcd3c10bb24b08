// SKELETON: placeholder so the build compiles; replace with the real class.
using System;
using System.Threading;
using System.Windows.Forms;
using TweetData;
using Twitterizer;

namespace NicoTweet
{
    public class UpdateChecker
    {
        public UpdateChecker(string appName, double version, bool visibleFlg, TweetList owner)
        {
        }

        public void UpdateChecking()
        {
        }
    }
}
