/*
 * Manages userName's lists through Twitterizer calls made directly on the UI thread. ShowLists
 * fills the ListView and stores each list's Id as a string in the item Tag, which the delete and
 * add handlers read back. Every create, delete and add goes through Done, which reports the
 * outcome and reloads the whole view. The second constructor chains to the first, so the lists are
 * loaded before user and the add controls are set.
 */
using System;
using System.Windows.Forms;
using Twitterizer;

namespace NicoTweet
{
    /// <summary>
    /// リストエディタ　自分のリストの作成と削除
    /// ユーザーを渡して開いた場合は、そのユーザーを選んだリストに追加できる
    /// </summary>
    public class ListEdit : Form
    {
        private OAuthTokens token;
        private string userName;
        /// <summary>
        /// リストに追加するユーザー　ない場合はnull
        /// </summary>
        private TwitterUser user;

        private System.Windows.Forms.ListView Lists;
        private System.Windows.Forms.ColumnHeader NameColumn;
        private System.Windows.Forms.ColumnHeader DescriptionColumn;
        private System.Windows.Forms.ColumnHeader PublicColumn;
        private System.Windows.Forms.ColumnHeader MembersColumn;
        private System.Windows.Forms.Button DeleteButton;
        private System.Windows.Forms.Label UserLabel;
        private System.Windows.Forms.Button AddButton;
        private System.Windows.Forms.GroupBox NewListGroup;
        private System.Windows.Forms.Label NameLabel;
        private System.Windows.Forms.TextBox NameBox;
        private System.Windows.Forms.Label DescriptionLabel;
        private System.Windows.Forms.TextBox DescriptionBox;
        private System.Windows.Forms.CheckBox PublicCheck;
        private System.Windows.Forms.Button CreateButton;

        public ListEdit(OAuthTokens token, string userName, TweetList owner)
        {
            InitializeComponent();
            this.token = token;
            this.userName = userName;
            ShowLists();
        }

        public ListEdit(OAuthTokens token, string userName, TweetList owner, TwitterUser user)
            : this(token, userName, owner)
        {
            this.user = user;
            this.UserLabel.Text = user.ScreenName + " さんを選んだリストに追加します";
            // UserLabel and AddButton stay hidden otherwise, so AddButtonClick can only run when
            // user is set.
            this.UserLabel.Visible = true;
            this.AddButton.Visible = true;
        }

        private void InitializeComponent()
        {
            this.Lists = new System.Windows.Forms.ListView();
            this.NameColumn = new System.Windows.Forms.ColumnHeader();
            this.DescriptionColumn = new System.Windows.Forms.ColumnHeader();
            this.PublicColumn = new System.Windows.Forms.ColumnHeader();
            this.MembersColumn = new System.Windows.Forms.ColumnHeader();
            this.DeleteButton = new System.Windows.Forms.Button();
            this.UserLabel = new System.Windows.Forms.Label();
            this.AddButton = new System.Windows.Forms.Button();
            this.NewListGroup = new System.Windows.Forms.GroupBox();
            this.NameLabel = new System.Windows.Forms.Label();
            this.NameBox = new System.Windows.Forms.TextBox();
            this.DescriptionLabel = new System.Windows.Forms.Label();
            this.DescriptionBox = new System.Windows.Forms.TextBox();
            this.PublicCheck = new System.Windows.Forms.CheckBox();
            this.CreateButton = new System.Windows.Forms.Button();
            this.NewListGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // Lists
            // 
            this.Lists.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.NameColumn,
            this.DescriptionColumn,
            this.PublicColumn,
            this.MembersColumn});
            this.Lists.FullRowSelect = true;
            this.Lists.HideSelection = false;
            this.Lists.Location = new System.Drawing.Point(12, 12);
            this.Lists.MultiSelect = false;
            this.Lists.Name = "Lists";
            this.Lists.Size = new System.Drawing.Size(400, 160);
            this.Lists.View = System.Windows.Forms.View.Details;
            // 
            // NameColumn
            // 
            this.NameColumn.Text = "リスト名";
            this.NameColumn.Width = 100;
            // 
            // DescriptionColumn
            // 
            this.DescriptionColumn.Text = "説明";
            this.DescriptionColumn.Width = 170;
            // 
            // PublicColumn
            // 
            this.PublicColumn.Text = "公開";
            this.PublicColumn.Width = 55;
            // 
            // MembersColumn
            // 
            this.MembersColumn.Text = "メンバー";
            this.MembersColumn.Width = 60;
            // 
            // DeleteButton
            // 
            this.DeleteButton.Location = new System.Drawing.Point(312, 178);
            this.DeleteButton.Name = "DeleteButton";
            this.DeleteButton.Size = new System.Drawing.Size(100, 23);
            this.DeleteButton.Text = "リストを削除";
            this.DeleteButton.Click += new System.EventHandler(this.DeleteButtonClick);
            // 
            // UserLabel
            // 
            this.UserLabel.Location = new System.Drawing.Point(12, 183);
            this.UserLabel.Name = "UserLabel";
            this.UserLabel.Size = new System.Drawing.Size(188, 18);
            this.UserLabel.Visible = false;
            // 
            // AddButton
            // 
            this.AddButton.Location = new System.Drawing.Point(206, 178);
            this.AddButton.Name = "AddButton";
            this.AddButton.Size = new System.Drawing.Size(100, 23);
            this.AddButton.Text = "リストに追加";
            this.AddButton.Visible = false;
            this.AddButton.Click += new System.EventHandler(this.AddButtonClick);
            // 
            // NewListGroup
            // 
            this.NewListGroup.Controls.Add(this.NameLabel);
            this.NewListGroup.Controls.Add(this.NameBox);
            this.NewListGroup.Controls.Add(this.DescriptionLabel);
            this.NewListGroup.Controls.Add(this.DescriptionBox);
            this.NewListGroup.Controls.Add(this.PublicCheck);
            this.NewListGroup.Controls.Add(this.CreateButton);
            this.NewListGroup.Location = new System.Drawing.Point(12, 210);
            this.NewListGroup.Name = "NewListGroup";
            this.NewListGroup.Size = new System.Drawing.Size(400, 100);
            this.NewListGroup.Text = "新しいリスト";
            // 
            // NameLabel
            // 
            this.NameLabel.Location = new System.Drawing.Point(10, 22);
            this.NameLabel.Name = "NameLabel";
            this.NameLabel.Size = new System.Drawing.Size(60, 18);
            this.NameLabel.Text = "リスト名";
            // 
            // NameBox
            // 
            this.NameBox.Location = new System.Drawing.Point(76, 19);
            this.NameBox.Name = "NameBox";
            this.NameBox.Size = new System.Drawing.Size(200, 19);
            // 
            // DescriptionLabel
            // 
            this.DescriptionLabel.Location = new System.Drawing.Point(10, 47);
            this.DescriptionLabel.Name = "DescriptionLabel";
            this.DescriptionLabel.Size = new System.Drawing.Size(60, 18);
            this.DescriptionLabel.Text = "説明";
            // 
            // DescriptionBox
            // 
            this.DescriptionBox.Location = new System.Drawing.Point(76, 44);
            this.DescriptionBox.Name = "DescriptionBox";
            this.DescriptionBox.Size = new System.Drawing.Size(314, 19);
            // 
            // PublicCheck
            // 
            this.PublicCheck.Checked = true;
            this.PublicCheck.Location = new System.Drawing.Point(76, 70);
            this.PublicCheck.Name = "PublicCheck";
            this.PublicCheck.Size = new System.Drawing.Size(200, 20);
            this.PublicCheck.Text = "公開する";
            // 
            // CreateButton
            // 
            this.CreateButton.Location = new System.Drawing.Point(290, 68);
            this.CreateButton.Name = "CreateButton";
            this.CreateButton.Size = new System.Drawing.Size(100, 23);
            this.CreateButton.Text = "リストを作成";
            this.CreateButton.Click += new System.EventHandler(this.CreateButtonClick);
            // 
            // ListEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(424, 322);
            this.Controls.Add(this.Lists);
            this.Controls.Add(this.DeleteButton);
            this.Controls.Add(this.UserLabel);
            this.Controls.Add(this.AddButton);
            this.Controls.Add(this.NewListGroup);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "ListEdit";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "リストエディタ";
            this.NewListGroup.ResumeLayout(false);
            this.NewListGroup.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// 自分のリストを取得して一覧に表示する
        /// </summary>
        private void ShowLists()
        {
            // Cleared first, so a failed request leaves the view empty rather than showing old
            // lists.
            this.Lists.Items.Clear();
            TwitterResponse<TwitterListCollection> res = TwitterList.GetLists(token, userName);
            if (res.Result != RequestResult.Success)
            {
                new MessageWindow("リストを取得できませんでした").Show();
                return;
            }
            foreach (TwitterList list in res.ResponseObject)
            {
                var item = new ListViewItem(new[] { list.Name, list.Description, list.IsPublic ? "公開" : "非公開", list.NumberOfMembers.ToString() });
                // Kept as a string because TwitterList.Delete and AddMember take the list Id in
                // that form.
                item.Tag = list.Id.ToString();
                this.Lists.Items.Add(item);
            }
        }

        /// <summary>
        /// 結果を知らせて一覧を更新する　action は「～を作成」のような文　成功したらtrue
        /// </summary>
        private bool Done(TwitterResponse<TwitterList> res, string action)
        {
            bool succeeded = res.Result == RequestResult.Success;
            // Example: the action "リスト「A」を作成" becomes "リスト「A」を作成しました" on success and
            // "リスト「A」を作成できませんでした" on failure.
            new MessageWindow(action + (succeeded ? "しました" : "できませんでした")).Show();
            // Reloads whether or not the request succeeded.
            ShowLists();
            return succeeded;
        }

        private void CreateButtonClick(object sender, EventArgs e)
        {
            if (Done(TwitterList.New(token, userName, this.NameBox.Text, this.PublicCheck.Checked, this.DescriptionBox.Text),
                "リスト「" + this.NameBox.Text + "」を作成"))
            {
                // The inputs are cleared only after success, so a failed attempt keeps them for
                // another try.
                this.NameBox.Text = "";
                this.DescriptionBox.Text = "";
            }
        }

        private void DeleteButtonClick(object sender, EventArgs e)
        {
            // With no selection no request is sent; MultiSelect is off, so index 0 is the only
            // selected item.
            if (this.Lists.SelectedItems.Count == 0)
            {
                return;
            }
            ListViewItem item = this.Lists.SelectedItems[0];
            var c = new Check("確認", "リスト「" + item.Text + "」を削除します\r\nよろしいですか？");
            if (c.ShowDialog() == DialogResult.OK)
            {
                Done(TwitterList.Delete(token, userName, (string)item.Tag), "リスト「" + item.Text + "」を削除");
            }
            // A form shown with ShowDialog is not disposed when it closes, so it is disposed here.
            c.Dispose();
        }

        private void AddButtonClick(object sender, EventArgs e)
        {
            if (this.Lists.SelectedItems.Count == 0)
            {
                return;
            }
            ListViewItem item = this.Lists.SelectedItems[0];
            Done(TwitterList.AddMember(token, userName, (string)item.Tag, user.Id),
                user.ScreenName + " さんをリスト「" + item.Text + "」に追加");
        }
    }
}
