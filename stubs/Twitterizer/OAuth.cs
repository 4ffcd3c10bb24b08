/*
 * Stand-in for the Twitterizer library's OAuth sign-in. The service's part is played by the
 * Store: the PIN that the user types names the seed account to sign in (README), and the access
 * token pair handed back is that account's, which every later call carries.
 */
using System;

namespace Twitterizer
{
    public class OAuthTokens
    {
        public string AccessToken { get; set; }
        public string AccessTokenSecret { get; set; }
        public string ConsumerKey { get; set; }
        public string ConsumerSecret { get; set; }
    }

    public class OAuthTokenResponse
    {
        public string Token { get; set; }
        public string TokenSecret { get; set; }
        public decimal UserId { get; set; }
    }

    public static class OAuthUtility
    {
        public static OAuthTokenResponse GetRequestToken(string consumerKey, string consumerSecret, string callbackAddress)
        {
            return new OAuthTokenResponse { Token = Guid.NewGuid().ToString("N") };
        }

        public static Uri BuildAuthorizationUri(string requestToken)
        {
            return new Uri("https://api.twitter.com/oauth/authorize?oauth_token=" + Uri.EscapeDataString(requestToken));
        }

        /// <summary>Exchanges the PIN for the access token pair of the account it belongs to; a wrong PIN throws.</summary>
        public static OAuthTokenResponse GetAccessToken(string consumerKey, string consumerSecret, string requestToken, string verifier)
        {
            TwitterResponse<OAuthTokenResponse> r = Store.Call(null, (s, me) =>
            {
                UserRec u = s.Users.Find(x => x.Pin == verifier);
                return u == null ? null : new OAuthTokenResponse { Token = u.Token, TokenSecret = u.Secret, UserId = u.Id };
            });
            if (r.Result != RequestResult.Success)
            {
                throw new InvalidOperationException("The PIN was not accepted.");
            }
            return r.ResponseObject;
        }
    }
}
