/*
 * Lets the user type a tweet and post it, either alone or with an uploaded picture, through the
 * owning TweetList. Both buttons end in Post, which calls parentForm.PostTweet and clears the text
 * only when it returns true. So parentForm must be set, by the owner constructor or by the host,
 * before either button is clicked. The picture path first uploads through
 * parentForm.PictureUpload.
 */
using System;
using System.Windows.Forms;
using TweetData;

namespace NicoTweet
{
    /// <summary>
    /// ツイートの入力欄　メイン画面の下部か分離したウィンドウに置かれる
    /// </summary>
    public class TweetBox : UserControl
    {
        /// <summary>
        /// Public so the hosting form can reach the text, for example to focus it.
        /// </summary>
        public System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Panel ButtonPanel;
        private System.Windows.Forms.Button PostButton;
        private System.Windows.Forms.Button PictureButton;

        /// <summary>
        /// 投稿に使うメイン画面
        /// </summary>
        public TweetList parentForm;
        /// <summary>
        /// 入力欄が表示されていればtrue
        /// </summary>
        public bool Statuses = true;

        /// <summary>
        /// Leaves parentForm null; TweetBoxSeparation and TweetList assign it afterwards.
        /// </summary>
        public TweetBox()
        {
            InitializeComponent();
        }

        public TweetBox(TweetList owner)
        {
            InitializeComponent();
            this.parentForm = owner;
        }

        /// <summary>
        /// 入力欄の表示・非表示を切り替える
        /// </summary>
        public void BoxVisible(bool value)
        {
            // Only the child controls are hidden, so the control keeps its area; Statuses records
            // the shown state.
            this.textBox1.Visible = value;
            this.ButtonPanel.Visible = value;
            this.Statuses = value;
        }

        private void InitializeComponent()
        {
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.ButtonPanel = new System.Windows.Forms.Panel();
            this.PostButton = new System.Windows.Forms.Button();
            this.PictureButton = new System.Windows.Forms.Button();
            this.ButtonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBox1
            // 
            this.textBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBox1.TabIndex = 0;
            // 
            // ButtonPanel
            // 
            this.ButtonPanel.Controls.Add(this.PostButton);
            this.ButtonPanel.Controls.Add(this.PictureButton);
            this.ButtonPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.ButtonPanel.Name = "ButtonPanel";
            this.ButtonPanel.Size = new System.Drawing.Size(90, 113);
            this.ButtonPanel.TabIndex = 1;
            // 
            // PostButton
            // 
            this.PostButton.Location = new System.Drawing.Point(6, 4);
            this.PostButton.Name = "PostButton";
            this.PostButton.Size = new System.Drawing.Size(80, 30);
            this.PostButton.TabIndex = 0;
            this.PostButton.Text = "ツイート";
            this.PostButton.Click += new System.EventHandler(this.PostButtonClick);
            // 
            // PictureButton
            // 
            this.PictureButton.Location = new System.Drawing.Point(6, 40);
            this.PictureButton.Name = "PictureButton";
            this.PictureButton.Size = new System.Drawing.Size(80, 30);
            this.PictureButton.TabIndex = 1;
            this.PictureButton.Text = "画像";
            this.PictureButton.Click += new System.EventHandler(this.PictureButtonClick);
            // 
            // TweetBox
            // 
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.ButtonPanel);
            this.Name = "TweetBox";
            this.Size = new System.Drawing.Size(522, 113);
            this.ButtonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void PostButtonClick(object sender, EventArgs e)
        {
            Post(this.textBox1.Text);
        }

        /// <summary>
        /// 画像を選んでアップロードし、そのURLを付けてツイートする
        /// </summary>
        private void PictureButtonClick(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "画像ファイル|*.jpg;*.jpeg;*.png;*.gif;*.bmp";
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                string url;
                try
                {
                    // The current text also goes to PictureUpload, which hands it to the upload
                    // helper.
                    url = this.parentForm.PictureUpload(dialog.FileName, this.textBox1.Text);
                }
                catch (Exception ex)
                {
                    // On upload failure the error is logged and no tweet is sent, so the typed
                    // text stays.
                    Utility.PrintLog("log.log", ex.Message);
                    new MessageWindow("画像のアップロードに失敗しました").Show();
                    return;
                }
                // With text "hi", the tweet becomes "hi", a space, then the returned URL.
                Post(this.textBox1.Text + " " + url);
            }
        }

        /// <summary>
        /// ツイートし、成功したら入力欄を空にする
        /// </summary>
        private void Post(string text)
        {
            if (this.parentForm.PostTweet(text))
            {
                this.textBox1.Text = "";
            }
            else
            {
                new MessageWindow("ツイートに失敗しました").Show();
            }
        }
    }
}
