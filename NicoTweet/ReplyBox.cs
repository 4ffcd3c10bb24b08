/*
 * Reply dialog: shows the target tweet's text and icon, fills the box with the given text and puts
 * the caret at its end, and on the reply button copies the box into text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TweetData;

namespace NicoTweet
{
    /// <summary>
    /// 返信の入力ダイアログ　返信先のツイートとアイコンを表示する
    /// OKならDialogResult.OKで、textに入力した文章が入る
    /// </summary>
    public class ReplyBox : Form
    {
        private System.Windows.Forms.PictureBox IconBox;
        private System.Windows.Forms.Label OriginalLabel;
        private System.Windows.Forms.TextBox ReplyText;
        private System.Windows.Forms.Button OKButton;
        private System.Windows.Forms.Button CancelButton1;

        /// <summary>
        /// 返信する文章
        /// </summary>
        public string text;

        public ReplyBox(string text, string iconPath, string originalText)
        {
            InitializeComponent();
            this.OriginalLabel.Text = originalText;
            this.ReplyText.Text = text;
            // カーソルを文末に置く
            this.ReplyText.SelectionStart = text.Length;
            try
            {
                // A missing or unreadable file is only logged, and the icon stays empty.
                this.IconBox.Image = Image.FromFile(iconPath);
            }
            catch (Exception ex)
            {
                Utility.PrintLog("log.log", ex.Message);
            }
        }

        private void InitializeComponent()
        {
            this.IconBox = new System.Windows.Forms.PictureBox();
            this.OriginalLabel = new System.Windows.Forms.Label();
            this.ReplyText = new System.Windows.Forms.TextBox();
            this.OKButton = new System.Windows.Forms.Button();
            this.CancelButton1 = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.IconBox)).BeginInit();
            this.SuspendLayout();
            // 
            // IconBox
            // 
            this.IconBox.Location = new System.Drawing.Point(12, 12);
            this.IconBox.Name = "IconBox";
            this.IconBox.Size = new System.Drawing.Size(48, 48);
            this.IconBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            // 
            // OriginalLabel
            // 
            this.OriginalLabel.Location = new System.Drawing.Point(66, 12);
            this.OriginalLabel.Name = "OriginalLabel";
            this.OriginalLabel.Size = new System.Drawing.Size(302, 60);
            // 
            // ReplyText
            // 
            this.ReplyText.Location = new System.Drawing.Point(12, 78);
            this.ReplyText.Multiline = true;
            this.ReplyText.Name = "ReplyText";
            this.ReplyText.Size = new System.Drawing.Size(356, 70);
            this.ReplyText.TabIndex = 0;
            // 
            // OKButton
            // 
            this.OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OKButton.Location = new System.Drawing.Point(212, 156);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(75, 25);
            this.OKButton.TabIndex = 1;
            this.OKButton.Text = "返信";
            this.OKButton.Click += new System.EventHandler(this.OKButtonClick);
            // 
            // CancelButton1
            // 
            this.CancelButton1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelButton1.Location = new System.Drawing.Point(293, 156);
            this.CancelButton1.Name = "CancelButton1";
            this.CancelButton1.Size = new System.Drawing.Size(75, 25);
            this.CancelButton1.TabIndex = 2;
            this.CancelButton1.Text = "キャンセル";
            // 
            // ReplyBox
            // 
            this.CancelButton = this.CancelButton1;
            this.ClientSize = new System.Drawing.Size(380, 190);
            this.Controls.Add(this.IconBox);
            this.Controls.Add(this.OriginalLabel);
            this.Controls.Add(this.ReplyText);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.CancelButton1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ReplyBox";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "返信";
            ((System.ComponentModel.ISupportInitialize)(this.IconBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void OKButtonClick(object sender, EventArgs e)
        {
            // OKButton's DialogResult is OK, so the form closes after this handler and text is
            // already set when ShowDialog returns; Cancel leaves text null.
            this.text = this.ReplyText.Text;
        }
    }
}
