/*
 * An about dialog showing the owner window's product name and its assembly version to three parts;
 * the OK button, which Enter also presses, closes it.
 */
using System;
using System.Windows.Forms;

namespace NicoTweet
{
    /// <summary>
    /// バージョン情報　製品名とバージョンを表示する
    /// </summary>
    public class VersionInfo : Form
    {
        private System.Windows.Forms.Label InfoLabel;
        private System.Windows.Forms.Button OKButton;

        public VersionInfo(TweetList owner)
        {
            InitializeComponent();
            // MonoのProductVersionはアセンブリのバージョンを読めず 1.0.0.0 を返すので、アセンブリ名から取る
            this.InfoLabel.Text = owner.ProductName + "\r\nバージョン " + owner.GetType().Assembly.GetName().Version.ToString(3);
        }

        private void InitializeComponent()
        {
            this.InfoLabel = new System.Windows.Forms.Label();
            this.OKButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // InfoLabel
            // 
            this.InfoLabel.Location = new System.Drawing.Point(12, 12);
            this.InfoLabel.Name = "InfoLabel";
            this.InfoLabel.Size = new System.Drawing.Size(236, 50);
            this.InfoLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // OKButton
            // 
            this.OKButton.Location = new System.Drawing.Point(92, 70);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(75, 23);
            this.OKButton.Text = "OK";
            this.OKButton.Click += new System.EventHandler(this.OKButtonClick);
            // 
            // VersionInfo
            // 
            this.AcceptButton = this.OKButton;
            this.ClientSize = new System.Drawing.Size(260, 105);
            this.Controls.Add(this.InfoLabel);
            this.Controls.Add(this.OKButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "VersionInfo";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "バージョン情報";
            this.ResumeLayout(false);
        }

        private void OKButtonClick(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
