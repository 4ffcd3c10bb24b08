/*
 * Shows one Twitter user's name, icon, location, description and counts in a fixed window that
 * offers three actions. Follow passes the user and the owner's main tweet panel to
 * Utility.SendFollowRequest and reports the result. The other two buttons each build a tab
 * description that carries the stored token and hand it to the owner TweetList to open as a new
 * tab.
 */
using System;
using System.Windows.Forms;
using TweetData;
using Twitterizer;

namespace NicoTweet
{
    /// <summary>
    /// ユーザーのプロフィール　フォロー、ツイート一覧、登録されているリストへ進める
    /// </summary>
    public class UserInfo : Form
    {
        private TwitterUser user;
        private OAuthTokens token;
        private TweetList owner;

        private System.Windows.Forms.PictureBox IconBox;
        private System.Windows.Forms.Label NameLabel;
        private System.Windows.Forms.Label LocationLabel;
        private System.Windows.Forms.Label DescriptionLabel;
        private System.Windows.Forms.Label CountLabel;
        private System.Windows.Forms.Button FollowButton;
        private System.Windows.Forms.Button TweetsButton;
        private System.Windows.Forms.Button ListsButton;

        /// <summary>
        /// ユーザーがnullなら例外になる（ユーザー検索はこれで「存在しない」と伝える）
        /// </summary>
        public UserInfo(TwitterUser user, OAuthTokens token, TweetList owner)
        {
            InitializeComponent();
            this.user = user;
            this.token = token;
            this.owner = owner;
            this.NameLabel.Text = user.Name + " / @" + user.ScreenName;
            // Setting ImageLocation makes the PictureBox load the image from the path or URL
            // returned by Utility.GetUserIcon.
            this.IconBox.ImageLocation = Utility.GetUserIcon(user.ProfileImageLocation);
            this.LocationLabel.Text = user.Location;
            this.DescriptionLabel.Text = user.Description;
            this.CountLabel.Text = "ツイート " + user.NumberOfStatuses + "　フォロー " + user.NumberOfFriends + "　フォロワー " + user.NumberOfFollowers;
        }

        private void InitializeComponent()
        {
            this.IconBox = new System.Windows.Forms.PictureBox();
            this.NameLabel = new System.Windows.Forms.Label();
            this.LocationLabel = new System.Windows.Forms.Label();
            this.DescriptionLabel = new System.Windows.Forms.Label();
            this.CountLabel = new System.Windows.Forms.Label();
            this.FollowButton = new System.Windows.Forms.Button();
            this.TweetsButton = new System.Windows.Forms.Button();
            this.ListsButton = new System.Windows.Forms.Button();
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
            // LocationLabel
            // 
            this.LocationLabel.Location = new System.Drawing.Point(68, 36);
            this.LocationLabel.Name = "LocationLabel";
            this.LocationLabel.Size = new System.Drawing.Size(304, 20);
            // 
            // DescriptionLabel
            // 
            this.DescriptionLabel.Location = new System.Drawing.Point(12, 70);
            this.DescriptionLabel.Name = "DescriptionLabel";
            this.DescriptionLabel.Size = new System.Drawing.Size(360, 80);
            // 
            // CountLabel
            // 
            this.CountLabel.Location = new System.Drawing.Point(12, 154);
            this.CountLabel.Name = "CountLabel";
            this.CountLabel.Size = new System.Drawing.Size(360, 20);
            // 
            // FollowButton
            // 
            this.FollowButton.Location = new System.Drawing.Point(12, 180);
            this.FollowButton.Name = "FollowButton";
            this.FollowButton.Size = new System.Drawing.Size(75, 23);
            this.FollowButton.Text = "フォローする";
            this.FollowButton.Click += new System.EventHandler(this.FollowButtonClick);
            // 
            // TweetsButton
            // 
            this.TweetsButton.Location = new System.Drawing.Point(93, 180);
            this.TweetsButton.Name = "TweetsButton";
            this.TweetsButton.Size = new System.Drawing.Size(75, 23);
            this.TweetsButton.Text = "ツイート";
            this.TweetsButton.Click += new System.EventHandler(this.TweetsButtonClick);
            // 
            // ListsButton
            // 
            this.ListsButton.Location = new System.Drawing.Point(174, 180);
            this.ListsButton.Name = "ListsButton";
            this.ListsButton.Size = new System.Drawing.Size(75, 23);
            this.ListsButton.Text = "リスト";
            this.ListsButton.Click += new System.EventHandler(this.ListsButtonClick);
            // 
            // UserInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 215);
            this.Controls.Add(this.IconBox);
            this.Controls.Add(this.NameLabel);
            this.Controls.Add(this.LocationLabel);
            this.Controls.Add(this.DescriptionLabel);
            this.Controls.Add(this.CountLabel);
            this.Controls.Add(this.FollowButton);
            this.Controls.Add(this.TweetsButton);
            this.Controls.Add(this.ListsButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "UserInfo";
            this.Text = "ユーザーの詳細";
            ((System.ComponentModel.ISupportInitialize)(this.IconBox)).EndInit();
            this.ResumeLayout(false);
        }

        private void FollowButtonClick(object sender, EventArgs e)
        {
            // The returned bool only decides which message is shown; the button stays enabled
            // afterwards, so it can be pressed again.
            if (Utility.SendFollowRequest(this.user, this.owner.MainTweetPanel))
            {
                new MessageWindow("@" + this.user.ScreenName + " をフォローしました").Show();
            }
            else
            {
                new MessageWindow("フォローできませんでした").Show();
            }
        }

        private void TweetsButtonClick(object sender, EventArgs e)
        {
            TweetTabType tweets = new TweetTabType(TabTypes.UserTimeLine);
            tweets.Token = this.token;
            // The user timeline tab is given the numeric Id, while the lists tab below is given
            // the screen name.
            tweets.Option = new object[] { this.user.Id };
            // Each press adds another tab, because this method does not look for one that is
            // already open.
            this.owner.TweetTabAdd("@" + this.user.ScreenName + " のツイート", tweets);
        }

        private void ListsButtonClick(object sender, EventArgs e)
        {
            ListTabType lists = new ListTabType(TabTypes.ListCollections);
            lists.Token = this.token;
            lists.Option = new object[] { this.user.ScreenName };
            this.owner.ListTabAdd("@" + this.user.ScreenName + " が登録されているリスト", lists);
        }
    }
}
