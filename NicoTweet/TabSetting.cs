/*
 * Edits one tab's display settings. The sample label is loaded from the given TabSettingClass and
 * keeps the font and colors as they are picked, and the check boxes keep the two flags. OK builds
 * a new TabSettingClass from them with the tab name carried over unchanged. Cancel leaves ret
 * null, so callers should read it only after OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TweetData;

namespace NicoTweet
{
    /// <summary>
    /// タブの設定　文字の書体と色、流すかどうか、自動更新するかどうか
    /// OKで閉じるとretに新しい設定が入る
    /// </summary>
    public class TabSetting : Form
    {
        public TabSettingClass ret;
        private string tabName;

        //見本のラベルが選んだ書体と色を持つ
        private System.Windows.Forms.Label SampleLabel;
        private System.Windows.Forms.Button FontButton;
        private System.Windows.Forms.Button ForeColorButton;
        private System.Windows.Forms.Button BackColorButton;
        private System.Windows.Forms.CheckBox TweetVisibleCheck;
        private System.Windows.Forms.CheckBox AutoTweetCheck;
        private System.Windows.Forms.Button OKButton;
        private System.Windows.Forms.Button CancelButton1;

        public TabSetting(TabSettingClass settings)
        {
            InitializeComponent();
            // Kept so that the new settings get the same tab name.
            this.tabName = settings.TabName;
            this.Text = settings.TabName + " の設定";
            this.SampleLabel.Font = settings.TweetFont;
            this.SampleLabel.ForeColor = settings.TweetForeColor;
            this.SampleLabel.BackColor = settings.TweetBackColor;
            this.TweetVisibleCheck.Checked = settings.TweetVisibleCheck;
            this.AutoTweetCheck.Checked = settings.AutoTweetCheck;
        }

        private void InitializeComponent()
        {
            this.SampleLabel = new System.Windows.Forms.Label();
            this.FontButton = new System.Windows.Forms.Button();
            this.ForeColorButton = new System.Windows.Forms.Button();
            this.BackColorButton = new System.Windows.Forms.Button();
            this.TweetVisibleCheck = new System.Windows.Forms.CheckBox();
            this.AutoTweetCheck = new System.Windows.Forms.CheckBox();
            this.OKButton = new System.Windows.Forms.Button();
            this.CancelButton1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // SampleLabel
            // 
            this.SampleLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.SampleLabel.Location = new System.Drawing.Point(12, 12);
            this.SampleLabel.Name = "SampleLabel";
            this.SampleLabel.Size = new System.Drawing.Size(260, 40);
            this.SampleLabel.Text = "ツイートの見本";
            this.SampleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // FontButton
            // 
            this.FontButton.Location = new System.Drawing.Point(12, 60);
            this.FontButton.Name = "FontButton";
            this.FontButton.Size = new System.Drawing.Size(80, 23);
            this.FontButton.Text = "書体";
            this.FontButton.Click += new System.EventHandler(this.FontButtonClick);
            // 
            // ForeColorButton
            // 
            this.ForeColorButton.Location = new System.Drawing.Point(102, 60);
            this.ForeColorButton.Name = "ForeColorButton";
            this.ForeColorButton.Size = new System.Drawing.Size(80, 23);
            this.ForeColorButton.Text = "文字色";
            this.ForeColorButton.Click += new System.EventHandler(this.ForeColorButtonClick);
            // 
            // BackColorButton
            // 
            this.BackColorButton.Location = new System.Drawing.Point(192, 60);
            this.BackColorButton.Name = "BackColorButton";
            this.BackColorButton.Size = new System.Drawing.Size(80, 23);
            this.BackColorButton.Text = "背景色";
            this.BackColorButton.Click += new System.EventHandler(this.BackColorButtonClick);
            // 
            // TweetVisibleCheck
            // 
            this.TweetVisibleCheck.Location = new System.Drawing.Point(12, 92);
            this.TweetVisibleCheck.Name = "TweetVisibleCheck";
            this.TweetVisibleCheck.Size = new System.Drawing.Size(120, 20);
            this.TweetVisibleCheck.Text = "流す";
            // 
            // AutoTweetCheck
            // 
            this.AutoTweetCheck.Location = new System.Drawing.Point(142, 92);
            this.AutoTweetCheck.Name = "AutoTweetCheck";
            this.AutoTweetCheck.Size = new System.Drawing.Size(120, 20);
            this.AutoTweetCheck.Text = "自動更新";
            // 
            // OKButton
            // 
            this.OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OKButton.Location = new System.Drawing.Point(116, 122);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(75, 23);
            this.OKButton.Text = "OK";
            this.OKButton.Click += new System.EventHandler(this.OKButtonClick);
            // 
            // CancelButton1
            // 
            this.CancelButton1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelButton1.Location = new System.Drawing.Point(197, 122);
            this.CancelButton1.Name = "CancelButton1";
            this.CancelButton1.Size = new System.Drawing.Size(75, 23);
            this.CancelButton1.Text = "キャンセル";
            // 
            // TabSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AcceptButton = this.OKButton;
            this.CancelButton = this.CancelButton1;
            this.ClientSize = new System.Drawing.Size(284, 157);
            this.Controls.Add(this.SampleLabel);
            this.Controls.Add(this.FontButton);
            this.Controls.Add(this.ForeColorButton);
            this.Controls.Add(this.BackColorButton);
            this.Controls.Add(this.TweetVisibleCheck);
            this.Controls.Add(this.AutoTweetCheck);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.CancelButton1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TabSetting";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }

        private void FontButtonClick(object sender, EventArgs e)
        {
            using (FontDialog fd = new FontDialog())
            {
                // The dialog opens on the current font; cancelling leaves the sample unchanged.
                fd.Font = this.SampleLabel.Font;
                if (fd.ShowDialog() == DialogResult.OK)
                {
                    this.SampleLabel.Font = fd.Font;
                }
            }
        }

        private void ForeColorButtonClick(object sender, EventArgs e)
        {
            this.SampleLabel.ForeColor = PickColor(this.SampleLabel.ForeColor);
        }

        private void BackColorButtonClick(object sender, EventArgs e)
        {
            this.SampleLabel.BackColor = PickColor(this.SampleLabel.BackColor);
        }

        /// <summary>
        /// Shared by both color buttons: it returns the picked color on OK and the given one
        /// otherwise, so cancelling keeps the current color.
        /// </summary>
        private static Color PickColor(Color current)
        {
            using (ColorDialog cd = new ColorDialog())
            {
                cd.Color = current;
                return cd.ShowDialog() == DialogResult.OK ? cd.Color : current;
            }
        }

        private void OKButtonClick(object sender, EventArgs e)
        {
            // OKButton's DialogResult closes the form after this Click handler, so ret is set
            // before ShowDialog returns OK.
            this.ret = new TabSettingClass(this.SampleLabel.Font, this.SampleLabel.ForeColor, this.SampleLabel.BackColor,
                this.TweetVisibleCheck.Checked, this.AutoTweetCheck.Checked, this.tabName);
        }
    }
}
