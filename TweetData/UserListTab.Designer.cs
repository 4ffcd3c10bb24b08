using System.Windows.Forms;

namespace TweetData
{
    partial class UserListTab
    {
        /// <summary> 
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージリソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
			this.TabClose = new System.Windows.Forms.Button();
			this.Users = new System.Windows.Forms.ListView();
			this.FollowStatus = new System.Windows.Forms.ColumnHeader();
			this.UserName = new System.Windows.Forms.ColumnHeader();
			this.Profile = new System.Windows.Forms.ColumnHeader();
			this.UserMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.このユーザーの詳細ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.このユーザーのツイートを見るToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.このユーザーへメッセージを送信するToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.このユーザーへダイレクトメッセージを送信するToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.リストに追加するToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.DetailButton = new System.Windows.Forms.Button();
			this.UpdateButton = new System.Windows.Forms.Button();
			this.ManyUpdate = new System.Windows.Forms.Button();
			System.Windows.Forms.ColumnHeader id;
			id = new System.Windows.Forms.ColumnHeader();
			this.UserMenu.SuspendLayout();
			this.SuspendLayout();
			// 
			// id
			// 
			id.Text = "TweetID";
			id.Width = 0;
			// 
			// TabClose
			// 
			this.TabClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.TabClose.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.TabClose.Location = new System.Drawing.Point(313, 3);
			this.TabClose.Name = "TabClose";
			this.TabClose.Size = new System.Drawing.Size(95, 23);
			this.TabClose.TabIndex = 20;
			this.TabClose.Text = "このタブを閉じる";
			this.TabClose.UseVisualStyleBackColor = true;
			this.TabClose.Click += new System.EventHandler(this.TabCloseClick);
			// 
			// Users
			// 
			this.Users.Activation = System.Windows.Forms.ItemActivation.OneClick;
			this.Users.AllowColumnReorder = true;
			this.Users.CheckBoxes = true;
			this.Users.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.Users.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.FollowStatus,
            this.UserName,
            this.Profile,
            id});
			this.Users.ContextMenuStrip = this.UserMenu;
			this.Users.FullRowSelect = true;
			this.Users.GridLines = true;
			this.Users.HideSelection = false;
			this.Users.Location = new System.Drawing.Point(3, 57);
			this.Users.Name = "Users";
			this.Users.ShowItemToolTips = true;
			this.Users.Size = new System.Drawing.Size(408, 395);
			this.Users.TabIndex = 16;
			this.Users.UseCompatibleStateImageBehavior = false;
			this.Users.View = System.Windows.Forms.View.Details;
			this.Users.ColumnWidthChanging += new System.Windows.Forms.ColumnWidthChangingEventHandler(this.Users_ColumnWidthChanging);
			this.Users.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.UsersItemCheck);
			this.Users.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.UsersItemChecked);
			this.Users.DoubleClick += new System.EventHandler(this.Users_DoubleClick);						
			// 
			// FollowStatus
			// 
			this.FollowStatus.Text = "";
			this.FollowStatus.Width = 53;
			// 
			// UserName
			// 
			this.UserName.Text = "ユーザ名";
			this.UserName.Width = 83;
			// 
			// Profile
			// 
			this.Profile.Text = "プロフィール";
			this.Profile.Width = 1000;
			// 
			// UserMenu
			// 
			this.UserMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.このユーザーの詳細ToolStripMenuItem,
            this.このユーザーのツイートを見るToolStripMenuItem,
            this.このユーザーへメッセージを送信するToolStripMenuItem,
            this.このユーザーへダイレクトメッセージを送信するToolStripMenuItem,
            this.リストに追加するToolStripMenuItem});
			this.UserMenu.Name = "UserMenu";
			this.UserMenu.Size = new System.Drawing.Size(341, 114);
			// 
			// このユーザーの詳細ToolStripMenuItem
			// 
			this.このユーザーの詳細ToolStripMenuItem.Name = "このユーザーの詳細ToolStripMenuItem";
			this.このユーザーの詳細ToolStripMenuItem.Size = new System.Drawing.Size(340, 22);
			this.このユーザーの詳細ToolStripMenuItem.Text = "このユーザーの詳細";
			this.このユーザーの詳細ToolStripMenuItem.Click += new System.EventHandler(this.このユーザーの詳細ToolStripMenuItemClick);
			// 
			// このユーザーのツイートを見るToolStripMenuItem
			// 
			this.このユーザーのツイートを見るToolStripMenuItem.Name = "このユーザーのツイートを見るToolStripMenuItem";
			this.このユーザーのツイートを見るToolStripMenuItem.Size = new System.Drawing.Size(340, 22);
			this.このユーザーのツイートを見るToolStripMenuItem.Text = "このユーザーのツイートを見る";
			this.このユーザーのツイートを見るToolStripMenuItem.Click += new System.EventHandler(this.このユーザーのツイートを見るToolStripMenuItemClick);
			// 
			// このユーザーへメッセージを送信するToolStripMenuItem
			// 
			this.このユーザーへメッセージを送信するToolStripMenuItem.Name = "このユーザーへメッセージを送信するToolStripMenuItem";
			this.このユーザーへメッセージを送信するToolStripMenuItem.Size = new System.Drawing.Size(340, 22);
			this.このユーザーへメッセージを送信するToolStripMenuItem.Text = "このユーザーへ@メッセージを送信する";
			this.このユーザーへメッセージを送信するToolStripMenuItem.Click += new System.EventHandler(this.このユーザーへメッセージを送信するToolStripMenuItemClick);
			// 
			// このユーザーへダイレクトメッセージを送信するToolStripMenuItem
			// 
			this.このユーザーへダイレクトメッセージを送信するToolStripMenuItem.Name = "このユーザーへダイレクトメッセージを送信するToolStripMenuItem";
			this.このユーザーへダイレクトメッセージを送信するToolStripMenuItem.Size = new System.Drawing.Size(340, 22);
			this.このユーザーへダイレクトメッセージを送信するToolStripMenuItem.Text = "このユーザーへダイレクトメッセージを送信する";
			this.このユーザーへダイレクトメッセージを送信するToolStripMenuItem.Click += new System.EventHandler(this.このユーザーへダイレクトメッセージを送信するToolStripMenuItemClick);
			// 
			// リストに追加するToolStripMenuItem
			// 
			this.リストに追加するToolStripMenuItem.Name = "リストに追加するToolStripMenuItem";
			this.リストに追加するToolStripMenuItem.Size = new System.Drawing.Size(340, 22);
			this.リストに追加するToolStripMenuItem.Text = "リストに追加する";
			this.リストに追加するToolStripMenuItem.Click += new System.EventHandler(this.リストに追加するToolStripMenuItemClick);
			// 
			// DetailButton
			// 
			this.DetailButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
			this.DetailButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.DetailButton.Location = new System.Drawing.Point(81, 3);
			this.DetailButton.Name = "DetailButton";
			this.DetailButton.Size = new System.Drawing.Size(75, 23);
			this.DetailButton.TabIndex = 18;
			this.DetailButton.Text = "詳細";
			this.DetailButton.UseVisualStyleBackColor = false;
			this.DetailButton.Click += new System.EventHandler(this.DetailButtonClick);
			// 
			// UpdateButton
			// 
			this.UpdateButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
			this.UpdateButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.UpdateButton.Location = new System.Drawing.Point(0, 3);
			this.UpdateButton.Name = "UpdateButton";
			this.UpdateButton.Size = new System.Drawing.Size(75, 23);
			this.UpdateButton.TabIndex = 17;
			this.UpdateButton.Text = "更新";
			this.UpdateButton.UseVisualStyleBackColor = false;
			this.UpdateButton.Click += new System.EventHandler(this.UpdateButtonClick);
			// 
			// ManyUpdate
			// 
			this.ManyUpdate.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
			this.ManyUpdate.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.ManyUpdate.Location = new System.Drawing.Point(0, 28);
			this.ManyUpdate.Name = "ManyUpdate";
			this.ManyUpdate.Size = new System.Drawing.Size(156, 23);
			this.ManyUpdate.TabIndex = 21;
			this.ManyUpdate.Text = "もっと読み込む";
			this.ManyUpdate.UseVisualStyleBackColor = false;
			this.ManyUpdate.Click += new System.EventHandler(this.ManyUpdateClick);
            // 
            // UserListTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
		this.Controls.Add(this.ManyUpdate);
		this.Controls.Add(this.TabClose);
		this.Controls.Add(this.Users);
        this.Controls.Add(this.DetailButton);
        this.Controls.Add(this.UpdateButton);
        this.Name = "UserListTab";
            this.Size = new System.Drawing.Size(411, 452);
            this.Load += new System.EventHandler(this.UserListLoad);
        this.UserMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        public Button UpdateButton;
	    public Button DetailButton;
	    private ColumnHeader UserName;
        private ColumnHeader FollowStatus;
        public ListView Users;
        public Button TabClose;
        private ColumnHeader Profile;
		private ContextMenuStrip UserMenu;
		private ToolStripMenuItem このユーザーの詳細ToolStripMenuItem;
		private ToolStripMenuItem このユーザーのツイートを見るToolStripMenuItem;
		private ToolStripMenuItem このユーザーへメッセージを送信するToolStripMenuItem;
		private ToolStripMenuItem このユーザーへダイレクトメッセージを送信するToolStripMenuItem;
		private ToolStripMenuItem リストに追加するToolStripMenuItem;
		private Button ManyUpdate;
    }
}
