/*
 * Starts the message loop with TweetList as the main form, so the application ends when that form
 * closes.
 */
using System;
using System.Windows.Forms;

namespace NicoTweet
{
    internal static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new TweetList());
        }
    }
}
