/*
 * Shows tweets flowing across a borderless window whose magenta background is the transparency
 * key, so only the tweet panels are seen. The height is split into as many lanes as Worker has
 * slots, and each lane holds at most one running TweetObject thread. throwTweet reuses a lane once
 * its thread is missing or finished, and Clear removes every control and frees all lanes.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using TweetData;
using Twitterizer;

namespace NicoTweet
{
    /// <summary>
    /// 画面の上に重なる透明なウィンドウ。新しいツイートが右から左へ流れる
    /// </summary>
    public class MainForm : Form
    {
        public TweetList parentForm;
        public OAuthTokens accessToken;
        public System.Windows.Forms.Panel panel1;
        //レーンが分け合う高さ
        public int PanelHeight;
        //レーンごとに流れているツイートのスレッド
        public Thread[] Worker;

        public MainForm(TweetList owner, OAuthTokens token)
        {
            InitializeComponent();
            this.parentForm = owner;
            this.accessToken = token;
            this.PanelHeight = owner.ProgramSettings.PanelSize.Height;
            this.Worker = new Thread[(int)owner.ProgramSettings.OnceVisibleTweetNum];
        }

        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Magenta;
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Name = "panel1";
            // 
            // MainForm
            // 
            this.BackColor = System.Drawing.Color.Magenta;
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "MainForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "MainForm";
            this.TransparencyKey = System.Drawing.Color.Magenta;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// 空いているレーンにツイートを流す。空きがなければ流さない
        /// </summary>
        public void throwTweet(string text, string name, string iconPath, TwitterStatus status, TabSettingClass tsc)
        {
            // A lane is free when it was never used or its thread has ended. With a zero-length
            // Worker this is always -1, so nothing flows and the division below is never reached.
            int lane = Array.FindIndex(this.Worker, t => t == null || !t.IsAlive);
            if (lane == -1)
            {
                return;
            }
            Panel pl = new Panel();
            // X starts just past the right edge, and Y is the lane's share of PanelHeight: lane 2
            // of 5 with height 600 gives 2 * 600 / 5 = 240.
            pl.Location = new Point(this.panel1.Width, lane * this.PanelHeight / this.Worker.Length);
            TweetObject to = new TweetObject(text, pl, name, iconPath, status, this, tsc, this.parentForm.ProgramSettings.ThrowSpeedNum);
            try
            {
                to.UserIcon.Image = Image.FromFile(iconPath);
            }
            catch (Exception e)
            {
                Utility.PrintLog("log.log", e.Message);
            }
            this.panel1.Controls.Add(pl);
            //流すツイートもこのウィンドウに置き、そのInvokeが画面のスレッドに届くようにする
            this.panel1.Controls.Add(to);
            to.ThrowThreadStart();
            // Stored after the thread starts, so the lane stays busy until that thread ends.
            this.Worker[lane] = to.th;
        }

        /// <summary>
        /// 流れているツイートをすべて消す
        /// </summary>
        public void Clear()
        {
            while (this.panel1.Controls.Count > 0)
            {
                this.panel1.Controls[0].Dispose();
            }
            Array.Clear(this.Worker, 0, this.Worker.Length);
        }
    }
}
