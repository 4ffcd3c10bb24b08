/*
 * A fixed dialog for entering search words. Pressing the search button, or Enter through
 * AcceptButton, copies the text box into SearchQuery before the dialog closes with OK.
 */
using System;
using System.Windows.Forms;

namespace NicoTweet
{
    /// <summary>
    /// ツイートの検索　OKで閉じたとき、入力した言葉がSearchQueryに入る
    /// </summary>
    public class TweetSearcher : Form
    {
        public string SearchQuery;

        private System.Windows.Forms.Label InfoLabel;
        private System.Windows.Forms.TextBox QueryBox;
        private System.Windows.Forms.Button OKButton;
        private System.Windows.Forms.Button CancelButton1;

        public TweetSearcher()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.InfoLabel = new System.Windows.Forms.Label();
            this.QueryBox = new System.Windows.Forms.TextBox();
            this.OKButton = new System.Windows.Forms.Button();
            this.CancelButton1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // InfoLabel
            // 
            this.InfoLabel.Location = new System.Drawing.Point(12, 12);
            this.InfoLabel.Name = "InfoLabel";
            this.InfoLabel.Size = new System.Drawing.Size(256, 20);
            this.InfoLabel.Text = "検索する言葉";
            // 
            // QueryBox
            // 
            this.QueryBox.Location = new System.Drawing.Point(12, 36);
            this.QueryBox.Name = "QueryBox";
            this.QueryBox.Size = new System.Drawing.Size(256, 19);
            // 
            // OKButton
            // 
            this.OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OKButton.Location = new System.Drawing.Point(112, 66);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(75, 23);
            this.OKButton.Text = "検索";
            this.OKButton.Click += new System.EventHandler(this.OKButtonClick);
            // 
            // CancelButton1
            // 
            this.CancelButton1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelButton1.Location = new System.Drawing.Point(193, 66);
            this.CancelButton1.Name = "CancelButton1";
            this.CancelButton1.Size = new System.Drawing.Size(75, 23);
            this.CancelButton1.Text = "キャンセル";
            // 
            // TweetSearcher
            // 
            this.AcceptButton = this.OKButton;
            this.CancelButton = this.CancelButton1;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(280, 101);
            this.Controls.Add(this.InfoLabel);
            this.Controls.Add(this.QueryBox);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.CancelButton1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TweetSearcher";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ツイートの検索";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void OKButtonClick(object sender, EventArgs e)
        {
            // Cancel skips this copy, so SearchQuery keeps its earlier value, which is null on a
            // new form.
            SearchQuery = this.QueryBox.Text;
        }
    }
}
