/*
 * Shows a Twitter list's name, creator, description and counts, and can open its members or
 * followers as user tabs in the owning TweetList. The dialog only reads list data. Each button
 * builds a UserListTabType and hands it to owner.UserTabAdd, and the dialog stays open.
 */
using System;
using System.Windows.Forms;
using TweetData;
using Twitterizer;

namespace NicoTweet
{
    /// <summary>
    /// リストの詳細　メンバーとフォロワーの一覧をタブで開ける
    /// </summary>
    public class ListDetails : Form
    {
        private TwitterList list;
        private TweetList owner;
        private OAuthTokens token;

        private System.Windows.Forms.Label NameLabel;
        private System.Windows.Forms.Label DescriptionLabel;
        private System.Windows.Forms.Label CountLabel;
        private System.Windows.Forms.Button MembersButton;
        private System.Windows.Forms.Button FollowersButton;
        private System.Windows.Forms.Button CloseButton;

        public ListDetails(TwitterList list, TweetList owner, OAuthTokens token)
        {
            InitializeComponent();
            this.list = list;
            this.owner = owner;
            this.token = token;
            this.NameLabel.Text = list.Name + "（作成者 @" + list.User.ScreenName + "）";
            this.DescriptionLabel.Text = list.Description;
            this.CountLabel.Text = "メンバー " + list.NumberOfMembers + "　フォロワー " + list.NumberOfSubscribers;
        }

        private void InitializeComponent()
        {
            this.NameLabel = new System.Windows.Forms.Label();
            this.DescriptionLabel = new System.Windows.Forms.Label();
            this.CountLabel = new System.Windows.Forms.Label();
            this.MembersButton = new System.Windows.Forms.Button();
            this.FollowersButton = new System.Windows.Forms.Button();
            this.CloseButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // NameLabel
            // 
            this.NameLabel.Location = new System.Drawing.Point(12, 12);
            this.NameLabel.Name = "NameLabel";
            this.NameLabel.Size = new System.Drawing.Size(280, 20);
            // 
            // DescriptionLabel
            // 
            this.DescriptionLabel.Location = new System.Drawing.Point(12, 36);
            this.DescriptionLabel.Name = "DescriptionLabel";
            this.DescriptionLabel.Size = new System.Drawing.Size(280, 60);
            // 
            // CountLabel
            // 
            this.CountLabel.Location = new System.Drawing.Point(12, 100);
            this.CountLabel.Name = "CountLabel";
            this.CountLabel.Size = new System.Drawing.Size(280, 20);
            // 
            // MembersButton
            // 
            this.MembersButton.Location = new System.Drawing.Point(12, 126);
            this.MembersButton.Name = "MembersButton";
            this.MembersButton.Size = new System.Drawing.Size(75, 23);
            this.MembersButton.Text = "メンバー";
            this.MembersButton.Click += new System.EventHandler(this.MembersButtonClick);
            // 
            // FollowersButton
            // 
            this.FollowersButton.Location = new System.Drawing.Point(93, 126);
            this.FollowersButton.Name = "FollowersButton";
            this.FollowersButton.Size = new System.Drawing.Size(75, 23);
            this.FollowersButton.Text = "フォロワー";
            this.FollowersButton.Click += new System.EventHandler(this.FollowersButtonClick);
            // 
            // CloseButton
            // 
            this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CloseButton.Location = new System.Drawing.Point(217, 126);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(75, 23);
            this.CloseButton.Text = "閉じる";
            // 
            // ListDetails
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CloseButton;
            this.ClientSize = new System.Drawing.Size(304, 161);
            this.Controls.Add(this.NameLabel);
            this.Controls.Add(this.DescriptionLabel);
            this.Controls.Add(this.CountLabel);
            this.Controls.Add(this.MembersButton);
            this.Controls.Add(this.FollowersButton);
            this.Controls.Add(this.CloseButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ListDetails";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "リストの詳細";
            this.ResumeLayout(false);
        }

        private void MembersButtonClick(object sender, EventArgs e)
        {
            OpenUsers(TabTypes.ListMembers, this.list.Name + " のメンバー");
        }

        private void FollowersButtonClick(object sender, EventArgs e)
        {
            OpenUsers(TabTypes.ListFollowers, this.list.Name + " のフォロワー");
        }

        /// <summary>
        /// Both buttons end here and differ only in tab type and title; a list named A gives the
        /// tab title "A のメンバー".
        /// </summary>
        private void OpenUsers(TabTypes type, string tabName)
        {
            UserListTabType users = new UserListTabType(type);
            users.Token = this.token;
            // Option carries the list Id as a string, then the list creator's screen name, in that
            // order.
            users.Option = new object[] { this.list.Id.ToString(), this.list.User.ScreenName };
            this.owner.UserTabAdd(tabName, users);
        }
    }
}
