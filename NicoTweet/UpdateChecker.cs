/*
 * Downloads a version string from the configured update address, compares it as a number with the
 * running version and reports the result through MessageWindow. A newer version is announced
 * whether or not visibleFlg is set. The up-to-date and failure messages appear only when
 * visibleFlg is true.
 */
using System;
using System.Globalization;
using System.Net;
using TweetData;

namespace NicoTweet
{
    /// <summary>
    /// アップデートの確認　配布先に置かれた最新バージョン（"1.60" のような文字列）と比べる
    /// </summary>
    public class UpdateChecker
    {
        private string appName;
        private double version;
        /// <summary>
        /// trueなら最新のときと確認に失敗したときもメッセージを出す
        /// </summary>
        private bool visibleFlg;

        public UpdateChecker(string appName, double version, bool visibleFlg, TweetList owner)
        {
            this.appName = appName;
            this.version = version;
            this.visibleFlg = visibleFlg;
        }

        public void UpdateChecking()
        {
            string latest;
            bool newer;
            try
            {
                using (var wc = new WebClient())
                {
                    latest = wc.DownloadString(NicoTweet.Properties.Settings.Default.UpdateCheckAddress).Trim();
                }
                // The invariant culture parses "1.60" with a dot on any system locale. As a
                // double, 1.60 equals 1.6, so 1.6 is not newer but 1.61 is. Text that cannot be
                // parsed throws and goes to the catch.
                newer = double.Parse(latest, CultureInfo.InvariantCulture) > version;
            }
            catch (Exception exception)
            {
                // サーバが落ちている場合など
                Utility.PrintLog("log.log", exception.Message);
                if (visibleFlg)
                {
                    new MessageWindow("アップデートの確認に失敗しました").Show();
                }
                // Returning here is what lets latest and newer be read below without being
                // assigned in the failure path.
                return;
            }

            if (newer)
            {
                new MessageWindow(appName + " の新しいバージョン " + latest + " があります").Show();
            }
            else if (visibleFlg)
            {
                new MessageWindow(appName + " は最新バージョンです").Show();
            }
        }
    }
}
