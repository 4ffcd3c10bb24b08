// SKELETON: placeholder so the build compiles; replace with the real class.
using System;
using System.Threading;
using System.Windows.Forms;
using TweetData;
using Twitterizer;

namespace NicoTweet
{
    public class TwitterUtils
    {
        public string PostPictureToTwitpic(byte[] data, string path, string message, string consumerKey, string consumerSecret, string accessToken, string accessTokenSecret, string apiKey, string contentType)
        {
            return "";
        }
    }
}
