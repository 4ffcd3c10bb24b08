/*
 * A fixed dialog for a screen name. It keeps no result field, so a caller reads the public
 * textBox1 after the dialog closes with OK.
 */
using System;
using System.Windows.Forms;

namespace NicoTweet
{
    /// <summary>
    /// ユーザーの検索　調べたいユーザーのスクリーンネームを入力する
    /// </summary>
    public class UserSeacher : Form
    {
        public System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Label InfoLabel;
        private System.Windows.Forms.Button OKButton;
        private System.Windows.Forms.Button CancelButton1;

        public UserSeacher()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.InfoLabel = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.OKButton = new System.Windows.Forms.Button();
            this.CancelButton1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // InfoLabel
            // 
            this.InfoLabel.Location = new System.Drawing.Point(12, 12);
            this.InfoLabel.Name = "InfoLabel";
            this.InfoLabel.Size = new System.Drawing.Size(256, 20);
            this.InfoLabel.Text = "ユーザー名（@は不要です）";
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(12, 36);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(256, 19);
            // 
            // OKButton
            // 
            this.OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OKButton.Location = new System.Drawing.Point(112, 66);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(75, 23);
            this.OKButton.Text = "検索";
            // 
            // CancelButton1
            // 
            this.CancelButton1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelButton1.Location = new System.Drawing.Point(193, 66);
            this.CancelButton1.Name = "CancelButton1";
            this.CancelButton1.Size = new System.Drawing.Size(75, 23);
            this.CancelButton1.Text = "キャンセル";
            // 
            // UserSeacher
            // 
            this.AcceptButton = this.OKButton;
            this.CancelButton = this.CancelButton1;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(280, 101);
            this.Controls.Add(this.InfoLabel);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.CancelButton1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UserSeacher";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "@ユーザーの検索";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
