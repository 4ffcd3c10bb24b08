/*
 * Runs the PIN-based OAuth sign-in: the constructor gets a request token with the "oob" callback
 * and shows the authorization address in the link, the user opens it in a browser, and OK
 * exchanges that request token plus the typed PIN for an access token. The request token is kept
 * in a field between the two steps.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using TweetData;
using Twitterizer;

namespace NicoTweet
{
    /// <summary>
    /// 認証ダイアログ　認証用アドレスを表示し、ユーザーが入力したPINでアクセストークンを取得する
    /// </summary>
    public class LogInBox : Form
    {
        private const string ConsumerKey = "YOUR_CONSUMER_KEY";
        private const string ConsumerSecretKey = "YOUR_CONSUMER_SECRET";

        /// <summary>
        /// 取得したアクセストークン　OKで閉じたときだけ入っている
        /// </summary>
        public OAuthTokenResponse ret;

        private string requestToken;

        private System.Windows.Forms.Label InfoLabel;
        private System.Windows.Forms.LinkLabel AuthLink;
        private System.Windows.Forms.Label PinLabel;
        private System.Windows.Forms.TextBox PinBox;
        private System.Windows.Forms.Button OKButton;
        private System.Windows.Forms.Button CancelButton1;

        public LogInBox()
        {
            InitializeComponent();
            // This runs during construction, so if the request fails the constructor throws and no
            // dialog is created.
            requestToken = OAuthUtility.GetRequestToken(ConsumerKey, ConsumerSecretKey, "oob").Token;
            this.AuthLink.Text = OAuthUtility.BuildAuthorizationUri(requestToken).AbsoluteUri;
        }

        private void InitializeComponent()
        {
            this.InfoLabel = new System.Windows.Forms.Label();
            this.AuthLink = new System.Windows.Forms.LinkLabel();
            this.PinLabel = new System.Windows.Forms.Label();
            this.PinBox = new System.Windows.Forms.TextBox();
            this.OKButton = new System.Windows.Forms.Button();
            this.CancelButton1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // InfoLabel
            // 
            this.InfoLabel.Location = new System.Drawing.Point(12, 12);
            this.InfoLabel.Name = "InfoLabel";
            this.InfoLabel.Size = new System.Drawing.Size(360, 34);
            this.InfoLabel.Text = "下のアドレスをブラウザで開いてアプリケーションを許可し、\r\n表示されたPINを入力してください";
            // 
            // AuthLink
            // 
            this.AuthLink.Location = new System.Drawing.Point(12, 48);
            this.AuthLink.Name = "AuthLink";
            this.AuthLink.Size = new System.Drawing.Size(360, 34);
            this.AuthLink.TabIndex = 3;
            this.AuthLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.AuthLinkLinkClicked);
            // 
            // PinLabel
            // 
            this.PinLabel.Location = new System.Drawing.Point(12, 92);
            this.PinLabel.Name = "PinLabel";
            this.PinLabel.Size = new System.Drawing.Size(40, 20);
            this.PinLabel.Text = "PIN";
            // 
            // PinBox
            // 
            this.PinBox.Location = new System.Drawing.Point(58, 89);
            this.PinBox.Name = "PinBox";
            this.PinBox.Size = new System.Drawing.Size(150, 19);
            this.PinBox.TabIndex = 0;
            // 
            // OKButton
            // 
            this.OKButton.Location = new System.Drawing.Point(216, 87);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(75, 23);
            this.OKButton.TabIndex = 1;
            this.OKButton.Text = "OK";
            this.OKButton.Click += new System.EventHandler(this.OKButtonClick);
            // 
            // CancelButton1
            // 
            this.CancelButton1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelButton1.Location = new System.Drawing.Point(297, 87);
            this.CancelButton1.Name = "CancelButton1";
            this.CancelButton1.Size = new System.Drawing.Size(75, 23);
            this.CancelButton1.TabIndex = 2;
            this.CancelButton1.Text = "キャンセル";
            // 
            // LogInBox
            // 
            this.AcceptButton = this.OKButton;
            this.CancelButton = this.CancelButton1;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 122);
            this.Controls.Add(this.InfoLabel);
            this.Controls.Add(this.AuthLink);
            this.Controls.Add(this.PinLabel);
            this.Controls.Add(this.PinBox);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.CancelButton1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LogInBox";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "にこ ついーと - ログイン";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void AuthLinkLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Opens the address with the system's default handler; a failure is only logged.
                Process.Start(this.AuthLink.Text);
            }
            catch (Exception exception)
            {
                Utility.PrintLog("log.log", exception.Message);
            }
        }

        private void OKButtonClick(object sender, EventArgs e)
        {
            // Only an exactly empty box is refused; a PIN made of spaces is still sent.
            if (this.PinBox.Text == "")
            {
                new MessageWindow("PINを入力してください").Show();
                return;
            }
            try
            {
                ret = OAuthUtility.GetAccessToken(ConsumerKey, ConsumerSecretKey, requestToken, this.PinBox.Text);
            }
            catch (Exception)
            {
                // PINが違う場合は例外になる
                new MessageWindow("認証できませんでした\r\nPINを確かめてください").Show();
                return;
            }
            // OKButton has no DialogResult of its own, so the dialog closes only here, after ret
            // is set; a failed exchange leaves it open for another try.
            this.DialogResult = DialogResult.OK;
        }
    }
}
