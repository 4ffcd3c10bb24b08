/*
 * Hosts a detached TweetBox in its own window, linked to the same TweetList as the docked box.
 */
using System;
using System.Windows.Forms;

namespace NicoTweet
{
    /// <summary>
    /// メイン画面から分離したツイート入力欄のウィンドウ
    /// </summary>
    public class TweetBoxSeparation : Form
    {
        private NicoTweet.TweetBox tBox;
        private TweetList owner;

        public TweetBoxSeparation(TweetList owner)
        {
            InitializeComponent();
            this.owner = owner;
            this.tBox.parentForm = owner;
        }

        private void InitializeComponent()
        {
            this.tBox = new NicoTweet.TweetBox();
            this.SuspendLayout();
            // 
            // tBox
            // 
            this.tBox.BackColor = System.Drawing.Color.White;
            this.tBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tBox.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.tBox.Name = "tBox";
            this.tBox.TabIndex = 0;
            // 
            // TweetBoxSeparation
            // 
            this.ClientSize = new System.Drawing.Size(522, 113);
            this.Controls.Add(this.tBox);
            this.Name = "TweetBoxSeparation";
            this.Text = "ツイート";
            this.Disposed += new System.EventHandler(this.TweetBoxSeparationDisposed);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// 閉じたときも統合で破棄されたときも、メイン画面のメニューのチェックを外す
        /// </summary>
        private void TweetBoxSeparationDisposed(object sender, EventArgs e)
        {
            // Runs whether the user closed the window or tBoxIntegration disposed it.
            this.owner.SeparationTweetBoxDelete();
        }
    }
}
