/*
 * Static helpers shared by the tweet views and the main form. GetContextMenuStrip builds the
 * per-tweet menu, whose item order TweetObject wires by index. The Twitter calls use Twitterizer
 * with the main form's access token. The Save and Load pairs persist settings with
 * BinaryFormatter, and GetUserIcon caches downloaded icons in a temp folder under names hashed
 * from the address. Failures caught inside the try blocks are logged to log.log through CommonFunc
 * and turned into false, null or a default value.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Net;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.RegularExpressions;

using Twitterizer;
using NicoTweet;
using CommonFunctions;

namespace TweetData {
    public class Utility {

        /// <summary>
        /// 新しく右クリックメニューを作ります
        /// </summary>
        /// <returns></returns>
        public static ContextMenuStrip GetContextMenuStrip() {

            // Item order is part of the contract: TweetObject attaches handlers to Items[0]
            // through Items[6], so inserting or reordering entries changes which action each one
            // runs.
            ContextMenuStrip ct = new ContextMenuStrip();
            ct.Items.Add("返信");
            ct.Items.Add("リツイート");
            ct.Items.Add("引用ツイート");
            ct.Items.Add("お気に入りに追加");
            ct.Items.Add("ツイートの詳細");
            ct.Items.Add("ユーザーの詳細");
            ct.Items.Add("消す");
            return ct;
        }

        /// <param name="logFile">保存するファイルのパス</param>
        /// <param name="Msg">ログメッセージ</param>
        public static void PrintLog(string logFile, string Msg) {
            CommonFunc.Printlog(logFile, Msg);
        }


        /// <summary>
        /// メッセージを送信します 成功したらtrue
        /// </summary>
        /// <param name="UserData">引数の情報</param>
        /// <param name="f">メインのフォーム</param>
        /// <returns></returns>
        public static bool SendMessage(TwitterUser UserData, MainForm f,TwitterStatus status) {

            // The mention comes from UserData, while the icon and quoted text come from status.
            // Unlike ReplyClick, no InReplyToStatusId is set. It returns false both when the
            // dialog is cancelled and when the request fails.
            bool DoSucceeded = false;

            string replyText = "@" + UserData.ScreenName + " ";

            ReplyBox rb = new ReplyBox(replyText, GetUserIcon(status.User.ProfileImageLocation), status.Text);

            if (rb.ShowDialog() == DialogResult.OK) {

                TwitterResponse<TwitterStatus> TR = TwitterStatus.Update(f.accessToken, rb.text);

                if (TR.Result == RequestResult.Success) {
                    DoSucceeded = true;
                } else {
                    DoSucceeded = false;
                }
            }
            rb.Dispose();
            return DoSucceeded;
        }

        /// <summary>
        /// 「ユーザーをフォローしたい」する関数 
        /// 成功したらtrue
        /// </summary>
        /// <param name="user">引数の情報</param>
        /// <param name="f">メインのフォーム</param>
        /// <returns></returns>
        public static bool SendFollowRequest(TwitterUser user, MainForm f) {

            // Returns true only when Twitterizer reports RequestResult.Success. Exceptions from
            // the call are not caught here.
            bool DoSucceeded = false;

            TwitterResponse<TwitterUser> tr = TwitterFriendship.Create(f.accessToken, user.Id);

            if (tr.Result == RequestResult.Success) {
                DoSucceeded = true;
            } else {
                DoSucceeded = false;
            }

            return DoSucceeded;
        }


        /// <summary>
        /// 指定した情報を、バイナリ形式のでセーブします
        /// </summary>
        /// <param name="obj">ファイルに書き込む情報</param>
        /// <param name="paths">ファイルのパス</param>
        /// <returns></returns>
        public static bool SaveToBinaryFile(Object obj, string paths) {
            
            // FileMode.Create truncates any existing file before serialization starts. Errors
            // opening the stream happen outside the try and reach the caller. A failed cast to
            // ntSetting or a serialization error is logged and gives false.
            FileStream fs = new FileStream(paths, FileMode.Create, FileAccess.Write);
            BinaryFormatter bFormatter = new BinaryFormatter();
            bool retValue = false;

            try {
                bFormatter.Serialize(fs, (ntSetting)obj);
                retValue = true;

            } catch (System.Exception ee) {
                PrintLog("log.log", ee.Message);
            } finally {

                fs.Close();
            }
            return retValue;
        }

        /// <summary>
        /// Same steps as SaveToBinaryFile, for a TabSettingCollection.
        /// </summary>
        public static bool SaveTabSettings(Object obj, string paths) {
            
            FileStream fs = new FileStream(paths, FileMode.Create, FileAccess.Write);
            BinaryFormatter bFormatter = new BinaryFormatter();
            bool retValue = false;

            try {

                bFormatter.Serialize(fs, (TabSettingCollection)obj);
                retValue = true;

            } catch (System.Exception ee) {
                PrintLog("log.log", ee.Message);
                
            } finally {
                fs.Close();
            }

            return retValue;
        }

        /// <summary>
        /// バイナリ形式のファイルから、保存されているルールの設定を読み込みまず
        /// 成功すると、ntSettings型の情報を返します
        /// </summary>
        /// <param name="path">読み込むバイナリファイルのファイルパス</param>
        /// <returns>ntSettings型の情報</returns>
        public static ntSetting LoadFromBinaryFile(string path) {
            

            // Returns null both when the file is missing and when deserialization fails, so
            // callers cannot tell the two apart. The formatter is given an AllowedTypesBinder
            // built from ntSetting and the listed System.Drawing types.
            if (!File.Exists(path))
                return null;

            FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read);
            BinaryFormatter bFormatter = new BinaryFormatter();
            bFormatter.Binder = new AllowedTypesBinder(typeof(ntSetting), typeof(System.Drawing.Font), typeof(System.Drawing.FontStyle),
                typeof(System.Drawing.GraphicsUnit), typeof(System.Drawing.Color), typeof(System.Drawing.Size), typeof(System.Drawing.Point));
            ntSetting ns = null;

            try {

                ns = (ntSetting)bFormatter.Deserialize(fs);
            } catch (System.Exception ee) {
                PrintLog("log.log", ee.Message);
                ns = null;
            } finally {
                fs.Close();
            }

            return ns;
        }




        /// <summary>
        /// バイナリ形式のファイルから、保存されているTabSettingの情報を読み込みます
        /// 成功すると、TabSettingCollection型の情報を返します
        /// </summary>
        /// <param name="path">読み込むバイナリファイルのファイルパス</param>
        /// <returns>TabSettingCollection型の情報</returns>
        public static TabSettingCollection LoadTabSettings(string path) {

            // Unlike LoadFromBinaryFile, a failed deserialization returns the freshly constructed
            // collection from the line above. Null therefore means only that the file does not
            // exist.
            if (!File.Exists(path)) return null;

            FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read);
            BinaryFormatter bFormatter = new BinaryFormatter();
            bFormatter.Binder = new AllowedTypesBinder(typeof(TabSettingCollection), typeof(System.Collections.ArrayList), typeof(TabSettingClass),
                typeof(System.Drawing.Font), typeof(System.Drawing.FontStyle), typeof(System.Drawing.GraphicsUnit), typeof(System.Drawing.Color));
            TabSettingCollection tsc = new TabSettingCollection();

            try {
                tsc = (TabSettingCollection)bFormatter.Deserialize(fs);

            } catch (System.Exception ee) {
                PrintLog("log.log", ee.Message);
                
            } finally {
                
                fs.Close();
            }
            return tsc;
        }


        /// <summary>
        /// ユーザーアイコンをある特定のフォルダに保存します
        /// </summary>
        /// <param name="address">アイコンのURL</param>
        /// <returns>ユーザーアイコンが保存されているパス</returns>
        public static string GetUserIcon(string address) {


            // The path is returned even when the address is not a valid URI or the download fails,
            // so the file it names may not exist. An existing file is reused without downloading
            // again.
            WebClient wc = new WebClient();

            Uri img = null;
            
            try {
                img = new Uri(address);
            } catch (System.Exception e) {
                PrintLog("log.log", e.Message);
            }

            // GetEnvironmentVariable returns null when TEMP is unset, and Path.Combine then
            // throws.
            string path = Path.Combine(System.Environment.GetEnvironmentVariable("TEMP"), "NicoTweet") + Path.DirectorySeparatorChar;

            if (!Directory.Exists(path)) {
                Directory.CreateDirectory(path);
            }

            // GetHash gives the MD5 of the address as lowercase hex, and the address's extension
            // is kept. For example, an address ending in icon.png becomes that hash followed by
            // .png, so the same URL always maps to the same file.
            path += GetHash(address);
            path += Path.GetExtension(address);

            if (!File.Exists(path) && img != null) {
                try {

                    wc.DownloadFile(img, path);
                } catch (System.Exception e) {
                    PrintLog("log.log", e.Message);
                }
            }
            wc.Dispose();
            img = null;
            return path;
        }


        /// <summary>
        /// 渡した文字列のハッシュ値を計算します
        /// </summary>
        /// <param name="address">ハッシュ値の計算の引数</param>
        /// <returns>計算した結果</returns>
        public static string GetHash(string address){
            
            // md5ハッシュ文字列生成
            return System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(address, "md5").ToLower();
        }


        /// <summary>
        /// textの言葉でツイートを検索します
        /// 失敗したらnull
        /// </summary>
        /// <param name="query">検索するキーワード</param>
        /// <param name="oauth">トークン</param>
        /// <param name="page">ページ番号</param>
        /// <returns></returns>
        public static TwitterSearchResultCollection TweetSearch(string query, OAuthTokens oauth, int Page) {

            // Page is passed as PageNumber. The method returns null when the search throws or when
            // the result is not Success.
            SearchOptions op;
            op = new SearchOptions {
                PageNumber = Page, APIBaseAddress = "http://search.twitter.com/search.json?q=<query>"
            };

            TwitterResponse<TwitterSearchResultCollection> TR;

            try {

                TR = TwitterSearch.Search(query, op);
                
            } catch (System.Exception e) {
                PrintLog("log.log", e.Message);
                return null;
            }
            
            if (TR.Result != RequestResult.Success) return null;
            

            return TR.ResponseObject;


        }

        /// <summary>
        /// "&gt;"→">" "&lt;"→"<"
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static string DescapeString(string source) {

            // Only &gt; and &lt; are converted; other entities such as &amp; pass through. For
            // example, "a &lt;b&gt;" becomes "a <b>".
            string ret;
            ret = source.Replace("&gt;", ">");
            ret = ret.Replace("&lt;", "<");
            return ret;
        }

        /// <summary>
        /// リプライの時に@なんとかさん@なんとかさんを抜き出す
        /// </summary>
        /// <param name="sourceText">引数</param>
        /// <param name="myUserName">人を避けるのい必要なやつ</param>
        /// <returns></returns>
        public static string GetReplyTweetUsers(string sourceText, string myUserName) {
            // A mention counts only when a space follows it, so "@carol" at the very end of the
            // text is not picked up. myUserName is excluded only if it includes the @ and the
            // trailing space. A mention already collected is added once.
            string users = "";
            MatchCollection mc = Regex.Matches(sourceText, "@([0-9]|[a-z]|[A-Z]|_|-|:)* ");

            for (int i = 0; i < mc.Count; i++) {

                if (myUserName != mc[i].Value) {
                    if (!Regex.IsMatch(users, mc[i].Value)) {
                        users += mc[i].Value;
                    }
                }
            }

            return users;
        }
    }
}
