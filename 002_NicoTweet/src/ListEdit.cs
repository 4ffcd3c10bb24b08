// SKELETON: placeholder so the build compiles; replace with the real class.
using System;
using System.Threading;
using System.Windows.Forms;
using TweetData;
using Twitterizer;

namespace NicoTweet
{
    public class ListEdit : Form
    {
        public ListEdit(OAuthTokens token, string userName, TweetList owner)
        {
        }

        public ListEdit(OAuthTokens token, string userName, TweetList owner, TwitterUser user)
        {
        }
    }
}
