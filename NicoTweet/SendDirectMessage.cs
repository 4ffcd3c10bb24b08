/*
 * Sends a direct message to one screen name with the given tokens. The dialog closes only after a
 * successful send and shows a notice either way.
 */
using System;
using System.Windows.Forms;
using Twitterizer;

namespace NicoTweet
{
    /// <summary>
    /// ダイレクトメッセージの送信ダイアログ　送信できたら閉じる
    /// </summary>
    public class SendDirectMessage : Form
    {
        private System.Windows.Forms.Label ToLabel;
        private System.Windows.Forms.TextBox MessageText;
        private System.Windows.Forms.Button SendButton;
        private System.Windows.Forms.Button CancelButton1;

        private string screenName;
        private OAuthTokens token;

        public SendDirectMessage(string screenName, OAuthTokens token)
        {
            InitializeComponent();
            this.screenName = screenName;
            this.token = token;
            this.ToLabel.Text = "@" + screenName + " へのダイレクトメッセージ";
        }

        private void InitializeComponent()
        {
            this.ToLabel = new System.Windows.Forms.Label();
            this.MessageText = new System.Windows.Forms.TextBox();
            this.SendButton = new System.Windows.Forms.Button();
            this.CancelButton1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // ToLabel
            // 
            this.ToLabel.Location = new System.Drawing.Point(12, 12);
            this.ToLabel.Name = "ToLabel";
            this.ToLabel.Size = new System.Drawing.Size(356, 20);
            // 
            // MessageText
            // 
            this.MessageText.Location = new System.Drawing.Point(12, 36);
            this.MessageText.Multiline = true;
            this.MessageText.Name = "MessageText";
            this.MessageText.Size = new System.Drawing.Size(356, 80);
            this.MessageText.TabIndex = 0;
            // 
            // SendButton
            // 
            this.SendButton.Location = new System.Drawing.Point(212, 124);
            this.SendButton.Name = "SendButton";
            this.SendButton.Size = new System.Drawing.Size(75, 25);
            this.SendButton.TabIndex = 1;
            this.SendButton.Text = "送信";
            this.SendButton.Click += new System.EventHandler(this.SendButtonClick);
            // 
            // CancelButton1
            // 
            this.CancelButton1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelButton1.Location = new System.Drawing.Point(293, 124);
            this.CancelButton1.Name = "CancelButton1";
            this.CancelButton1.Size = new System.Drawing.Size(75, 25);
            this.CancelButton1.TabIndex = 2;
            this.CancelButton1.Text = "キャンセル";
            // 
            // SendDirectMessage
            // 
            this.CancelButton = this.CancelButton1;
            this.ClientSize = new System.Drawing.Size(380, 158);
            this.Controls.Add(this.ToLabel);
            this.Controls.Add(this.MessageText);
            this.Controls.Add(this.SendButton);
            this.Controls.Add(this.CancelButton1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SendDirectMessage";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ダイレクトメッセージ";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void SendButtonClick(object sender, EventArgs e)
        {
            // Only an exactly empty box is refused; whitespace is sent as it is.
            if (this.MessageText.Text == "")
            {
                new MessageWindow("メッセージを入力してください").Show();
                return;
            }
            // Any result other than Success keeps the dialog open with the text intact, so the
            // user can try again.
            if (TwitterDirectMessage.Send(this.token, this.screenName, this.MessageText.Text).Result == RequestResult.Success)
            {
                new MessageWindow("ダイレクトメッセージを送信しました").Show();
                // SendButton has no DialogResult, so this assignment is what closes the dialog.
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                new MessageWindow("ダイレクトメッセージを送信できませんでした").Show();
            }
        }
    }
}
