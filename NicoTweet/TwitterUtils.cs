/*
 * Uploads an image as a multipart/form-data POST to the configured upload address and returns the
 * image URL taken from the JSON reply. Authentication uses OAuth Echo. OAuthHeader signs a GET to
 * the Twitter credentials address with HMAC-SHA1, and the upload request carries both that header
 * and the address, so the upload service can repeat the check itself. Encode supplies the
 * percent-encoding that the base string, the signing key and the header all rely on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace NicoTweet
{
    /// <summary>
    /// 画像投稿サービスへのアップロード
    /// </summary>
    public class TwitterUtils
    {
        /// <summary>
        /// OAuth Echoで画像投稿サービスに確認させるTwitterのアドレス
        /// </summary>
        private const string ServiceProvider = "https://api.twitter.com/1/account/verify_credentials.json";

        /// <summary>
        /// 画像をmultipart/form-dataで投稿し、返ってきたJSONの"url"（画像のアドレス）を返す
        /// </summary>
        public string PostPictureToTwitpic(byte[] data, string path, string message, string consumerKey, string consumerSecret, string accessToken, string accessTokenSecret, string apiKey, string contentType)
        {
            // The tick count in hex gives each call its own boundary, and the same value is reused
            // in the Content-Type header and in the closing tail.
            string boundary = "----------" + DateTime.Now.Ticks.ToString("x");
            StringBuilder head = new StringBuilder();
            foreach (string[] field in new[] { new[] { "key", apiKey }, new[] { "message", message } })
            {
                // Each text part is made of the boundary line, its disposition header, a blank
                // line, the value and a CRLF.
                head.Append("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + field[0] + "\"\r\n\r\n" + field[1] + "\r\n");
            }
            head.Append("--" + boundary + "\r\nContent-Disposition: form-data; name=\"media\"; filename=\"" + Path.GetFileName(path) + "\"\r\n");
            // The blank line after Content-Type ends the part headers, so the raw image bytes
            // written next begin the file content directly.
            head.Append("Content-Type: " + contentType + "\r\n\r\n");
            byte[] headBytes = Encoding.UTF8.GetBytes(head.ToString());
            // The leading CRLF ends the image part, and the trailing "--" marks the final
            // boundary.
            byte[] tailBytes = Encoding.UTF8.GetBytes("\r\n--" + boundary + "--\r\n");

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Properties.Settings.Default.PictureUploadAddress);
            request.Method = "POST";
            request.ContentType = "multipart/form-data; boundary=" + boundary;
            request.Headers.Add("X-Auth-Service-Provider", ServiceProvider);
            request.Headers.Add("X-Verify-Credentials-Authorization", OAuthHeader(consumerKey, consumerSecret, accessToken, accessTokenSecret));
            // ContentLength must equal the three writes exactly. Head and tail are counted as
            // UTF-8 bytes rather than characters, so a non-ASCII message or file name still adds
            // up.
            request.ContentLength = headBytes.Length + data.Length + tailBytes.Length;
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(headBytes, 0, headBytes.Length);
                stream.Write(data, 0, data.Length);
                stream.Write(tailBytes, 0, tailBytes.Length);
            }

            string answer;
            using (WebResponse response = request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
            {
                answer = reader.ReadToEnd();
            }
            // Takes the first "url" string value by regex instead of a JSON parser and turns the
            // escaped "\/" into "/" (a\/b becomes a/b). With no match, Groups[1].Value is empty,
            // so an empty string is returned.
            return Regex.Match(answer, "\"url\"\\s*:\\s*\"([^\"]*)\"").Groups[1].Value.Replace("\\/", "/");
        }

        /// <summary>
        /// ServiceProviderへのGETに対するOAuth 1.0aのAuthorizationヘッダーの値（RFC 5849）
        /// </summary>
        private static string OAuthHeader(string consumerKey, string consumerSecret, string token, string tokenSecret)
        {
            // Ordinal ordering sorts the names by byte value, which the parameter normalization
            // needs. The timestamp is whole seconds since the Unix epoch, with the fraction cut
            // off.
            SortedDictionary<string, string> parameters = new SortedDictionary<string, string>(StringComparer.Ordinal)
            {
                { "oauth_consumer_key", consumerKey },
                { "oauth_nonce", Guid.NewGuid().ToString("N") },
                { "oauth_signature_method", "HMAC-SHA1" },
                { "oauth_timestamp", ((long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString() },
                { "oauth_token", token },
                { "oauth_version", "1.0" },
            };
            // 署名対象文字列　メソッド&URL&並べたパラメーター（3.4.1）
            string normalized = string.Join("&", parameters.Select(p => Encode(p.Key) + "=" + Encode(p.Value)));
            // The URL and the joined parameter string are encoded again here, so the "=" and "&"
            // inside normalized become %3D and %26 in the base string.
            string baseString = "GET&" + Encode(ServiceProvider) + "&" + Encode(normalized);
            string signature;
            // The key is the encoded consumer secret and token secret joined by "&". Encode emits
            // only ASCII, so ASCII bytes lose nothing.
            using (HMACSHA1 hmac = new HMACSHA1(Encoding.ASCII.GetBytes(Encode(consumerSecret) + "&" + Encode(tokenSecret))))
            {
                signature = Convert.ToBase64String(hmac.ComputeHash(Encoding.ASCII.GetBytes(baseString)));
            }
            // The signature is added only after signing, so it is not part of its own base string.
            // Under ordinal order it falls between oauth_nonce and oauth_signature_method in the
            // header.
            parameters.Add("oauth_signature", signature);
            // Header values are encoded again, so the "+", "/" and "=" of the base64 signature
            // appear as %2B, %2F and %3D.
            return "OAuth " + string.Join(", ", parameters.Select(p => Encode(p.Key) + "=\"" + Encode(p.Value) + "\""));
        }

        /// <summary>
        /// RFC 3986の非予約文字以外をUTF-8の%XXにする（3.6）
        /// </summary>
        private static string Encode(string value)
        {
            StringBuilder encoded = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(value))
            {
                // Casting each UTF-8 byte to char is enough for this ASCII test, since every byte
                // of a multi-byte sequence is 0x80 or above and fails all checks. For example, "é"
                // becomes %C3%A9.
                char c = (char)b;
                if ((c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c >= '0' && c <= '9') || "-._~".IndexOf(c) >= 0)
                {
                    encoded.Append(c);
                }
                else
                {
                    encoded.Append('%').Append(b.ToString("X2"));
                }
            }
            return encoded.ToString();
        }
    }
}
