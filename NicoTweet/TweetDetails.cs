/*
 * Shows one status with its author's icon, name, date, text and reply target, and offers three
 * follow-up actions. Each button reuses the token and owner given to the constructor. Replying
 * goes through Utility.SendMessage with the owner's MainForm, the conversation button opens a
 * RelatedTweets tab on the owner, and the user button opens UserInfo.
 */
using System;
using System.Windows.Forms;
using TweetData;
using Twitterizer;

namespace NicoTweet
{
    /// <summary>
    /// ツイートの詳細　返信、会話の表示、ユーザーの詳細へ進める
    /// </summary>
    public class TweetDetails : Form
    {
        private TwitterStatus status;
        private OAuthTokens token;
        private TweetList owner;

        private System.Windows.Forms.PictureBox IconBox;
        private System.Windows.Forms.Label NameLabel;
        private System.Windows.Forms.Label DateLabel;
        private System.Windows.Forms.Label TextLabel;
        private System.Windows.Forms.Label ReplyToLabel;
        private System.Windows.Forms.Button ReplyButton;
        private System.Windows.Forms.Button ConversationButton;
        private System.Windows.Forms.Button UserButton;

        public TweetDetails(TwitterStatus status, OAuthTokens token, TweetList owner)
        {
            InitializeComponent();
            this.status = status;
            this.token = token;
            this.owner = owner;
            this.IconBox.ImageLocation = Utility.GetUserIcon(status.User.ProfileImageLocation);
            this.NameLabel.Text = status.User.Name + " / @" + status.User.ScreenName;
            this.DateLabel.Text = status.CreatedDate.ToString();
            // The status text passes through Utility.DescapeString before display.
            this.TextLabel.Text = Utility.DescapeString(status.Text);
            // When the status is not a reply, ReplyToLabel stays empty.
            if (status.InReplyToStatusId.HasValue)
            {
                // A reply to "someone" reads "@someone への返信".
                this.ReplyToLabel.Text = "@" + status.InReplyToScreenName + " への返信";
            }
        }

        private void InitializeComponent()
        {
            this.IconBox = new System.Windows.Forms.PictureBox();
            this.NameLabel = new System.Windows.Forms.Label();
            this.DateLabel = new System.Windows.Forms.Label();
            this.TextLabel = new System.Windows.Forms.Label();
            this.ReplyToLabel = new System.Windows.Forms.Label();
            this.ReplyButton = new System.Windows.Forms.Button();
            this.ConversationButton = new System.Windows.Forms.Button();
            this.UserButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.IconBox)).BeginInit();
            this.SuspendLayout();
            // 
            // IconBox
            // 
            this.IconBox.Location = new System.Drawing.Point(12, 12);
            this.IconBox.Name = "IconBox";
            this.IconBox.Size = new System.Drawing.Size(50, 50);
            this.IconBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // NameLabel
            // 
            this.NameLabel.Location = new System.Drawing.Point(68, 12);
            this.NameLabel.Name = "NameLabel";
            this.NameLabel.Size = new System.Drawing.Size(304, 20);
            // 
            // DateLabel
            // 
            this.DateLabel.Location = new System.Drawing.Point(68, 36);
            this.DateLabel.Name = "DateLabel";
            this.DateLabel.Size = new System.Drawing.Size(304, 20);
            // 
            // TextLabel
            // 
            this.TextLabel.Location = new System.Drawing.Point(12, 70);
            this.TextLabel.Name = "TextLabel";
            this.TextLabel.Size = new System.Drawing.Size(360, 80);
            // 
            // ReplyToLabel
            // 
            this.ReplyToLabel.Location = new System.Drawing.Point(12, 154);
            this.ReplyToLabel.Name = "ReplyToLabel";
            this.ReplyToLabel.Size = new System.Drawing.Size(360, 20);
            // 
            // ReplyButton
            // 
            this.ReplyButton.Location = new System.Drawing.Point(12, 180);
            this.ReplyButton.Name = "ReplyButton";
            this.ReplyButton.Size = new System.Drawing.Size(75, 23);
            this.ReplyButton.Text = "返信";
            this.ReplyButton.Click += new System.EventHandler(this.ReplyButtonClick);
            // 
            // ConversationButton
            // 
            this.ConversationButton.Location = new System.Drawing.Point(93, 180);
            this.ConversationButton.Name = "ConversationButton";
            this.ConversationButton.Size = new System.Drawing.Size(75, 23);
            this.ConversationButton.Text = "会話";
            this.ConversationButton.Click += new System.EventHandler(this.ConversationButtonClick);
            // 
            // UserButton
            // 
            this.UserButton.Location = new System.Drawing.Point(174, 180);
            this.UserButton.Name = "UserButton";
            this.UserButton.Size = new System.Drawing.Size(75, 23);
            this.UserButton.Text = "ユーザー";
            this.UserButton.Click += new System.EventHandler(this.UserButtonClick);
            // 
            // TweetDetails
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 215);
            this.Controls.Add(this.IconBox);
            this.Controls.Add(this.NameLabel);
            this.Controls.Add(this.DateLabel);
            this.Controls.Add(this.TextLabel);
            this.Controls.Add(this.ReplyToLabel);
            this.Controls.Add(this.ReplyButton);
            this.Controls.Add(this.ConversationButton);
            this.Controls.Add(this.UserButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "TweetDetails";
            this.Text = "ツイートの詳細";
            ((System.ComponentModel.ISupportInitialize)(this.IconBox)).EndInit();
            this.ResumeLayout(false);
        }

        private void ReplyButtonClick(object sender, EventArgs e)
        {
            // Either outcome only shows a message window, and this form stays open.
            if (Utility.SendMessage(this.status.User, this.owner.MainTweetPanel, this.status))
            {
                new MessageWindow("返信しました").Show();
            }
            else
            {
                new MessageWindow("返信しませんでした").Show();
            }
        }

        private void ConversationButtonClick(object sender, EventArgs e)
        {
            TweetTabType conversation = new TweetTabType(TabTypes.RelatedTweets);
            conversation.Token = this.token;
            // Option is a one-element array holding this status. TweetTabAdd titles the tab "@name
            // の会話" and fetches on a new thread.
            conversation.Option = new object[] { this.status };
            this.owner.TweetTabAdd("@" + this.status.User.ScreenName + " の会話", conversation);
        }

        private void UserButtonClick(object sender, EventArgs e)
        {
            new UserInfo(this.status.User, this.token, this.owner).Show();
        }
    }
}
