using System.Windows.Forms;
using Twitterizer;
using NicoTweet;

namespace TweetData
{
    partial class FollowByLists
    {
        /// <summary> 
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Button ManyUpdate;
        private System.Windows.Forms.ToolStripMenuItem このリストの詳細ToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip ListMenu;
        private System.Windows.Forms.ToolStripMenuItem ListCreaterToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ShowListTweetToolStripMenuItem;
        public System.Windows.Forms.ListView Lists;
        private System.Windows.Forms.ColumnHeader ListID;
        private System.Windows.Forms.ColumnHeader List;
        private System.Windows.Forms.ColumnHeader Details;
        public Button DetailButton;
        private System.Windows.Forms.ColumnHeader UserName;
        public System.Windows.Forms.Button TabClose;
        public ListTabType CoreObject;

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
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
            this.ListID = new System.Windows.Forms.ColumnHeader();
            this.TabClose = new System.Windows.Forms.Button();
            this.Lists = new System.Windows.Forms.ListView();
            this.List = new System.Windows.Forms.ColumnHeader();
            this.UserName = new System.Windows.Forms.ColumnHeader();
            this.Details = new System.Windows.Forms.ColumnHeader();
            this.ListMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ShowListTweetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.このリストの詳細ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ListCreaterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.DetailButton = new System.Windows.Forms.Button();
            this.ManyUpdate = new System.Windows.Forms.Button();
            this.ListMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // ListID
            // 
            this.ListID.Text = "ListID";
            this.ListID.Width = 0;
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
            // Lists
            // 
            this.Lists.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.Lists.AllowColumnReorder = true;
            this.Lists.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Lists.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.List,
            this.UserName,
            this.Details,
            this.ListID});
            this.Lists.ContextMenuStrip = this.ListMenu;
            this.Lists.FullRowSelect = true;
            this.Lists.GridLines = true;
            this.Lists.HideSelection = false;
            this.Lists.Location = new System.Drawing.Point(3, 57);
            this.Lists.Name = "Lists";
            this.Lists.ShowItemToolTips = true;
            this.Lists.Size = new System.Drawing.Size(411, 395);
            this.Lists.TabIndex = 16;
            this.Lists.UseCompatibleStateImageBehavior = false;
            this.Lists.View = System.Windows.Forms.View.Details;
            this.Lists.ColumnWidthChanged += new System.Windows.Forms.ColumnWidthChangedEventHandler(this.Lists_ColumnWidthChanged);
            this.Lists.ColumnWidthChanging += new System.Windows.Forms.ColumnWidthChangingEventHandler(this.Lists_ColumnWidthChanging);
            // 
            // List
            // 
            this.List.Text = "";
            this.List.Width = 53;
            // 
            // UserName
            // 
            this.UserName.Text = "ユーザ名";
            this.UserName.Width = 83;
            // 
            // Details
            // 
            this.Details.Text = "リスト情報";
            this.Details.Width = 1000;
            // 
            // ListMenu
            // 
            this.ListMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ShowListTweetToolStripMenuItem,
            this.このリストの詳細ToolStripMenuItem,
            this.ListCreaterToolStripMenuItem});
            this.ListMenu.Name = "UserMenu";
            this.ListMenu.Size = new System.Drawing.Size(233, 70);
            // 
            // ShowListTweetToolStripMenuItem
            // 
            this.ShowListTweetToolStripMenuItem.Name = "ShowListTweetToolStripMenuItem";
            this.ShowListTweetToolStripMenuItem.Size = new System.Drawing.Size(232, 22);
            this.ShowListTweetToolStripMenuItem.Text = "このリストのツイートを表示";
            this.ShowListTweetToolStripMenuItem.Click += new System.EventHandler(this.ShowListTweetToolStripMenuItemClick);
            // 
            // このリストの詳細ToolStripMenuItem
            // 
            this.このリストの詳細ToolStripMenuItem.Name = "このリストの詳細ToolStripMenuItem";
            this.このリストの詳細ToolStripMenuItem.Size = new System.Drawing.Size(232, 22);
            this.このリストの詳細ToolStripMenuItem.Text = "このリストの詳細";
            this.このリストの詳細ToolStripMenuItem.Click += new System.EventHandler(このリストの詳細ToolStripMenuItemClick);
            // 
            // ListCreaterToolStripMenuItem
            // 
            this.ListCreaterToolStripMenuItem.Name = "ListCreaterToolStripMenuItem";
            this.ListCreaterToolStripMenuItem.Size = new System.Drawing.Size(232, 22);
            this.ListCreaterToolStripMenuItem.Text = "リスト作成者の詳細";
            this.ListCreaterToolStripMenuItem.Click += new System.EventHandler(this.ListCreaterToolStripMenuItemClick);
            // 
            // DetailButton
            // 
            this.DetailButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.DetailButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.DetailButton.Location = new System.Drawing.Point(3, 3);
            this.DetailButton.Name = "DetailButton";
            this.DetailButton.Size = new System.Drawing.Size(156, 23);
            this.DetailButton.TabIndex = 18;
            this.DetailButton.Text = "リストの詳細";
            this.DetailButton.UseVisualStyleBackColor = false;
            this.DetailButton.Click += new System.EventHandler(this.DetailButtonClick);
            // 
            // ManyUpdate
            // 
            this.ManyUpdate.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.ManyUpdate.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.ManyUpdate.Location = new System.Drawing.Point(3, 28);
            this.ManyUpdate.Name = "ManyUpdate";
            this.ManyUpdate.Size = new System.Drawing.Size(156, 23);
            this.ManyUpdate.TabIndex = 21;
            this.ManyUpdate.Text = "もっと読み込む";
            this.ManyUpdate.UseVisualStyleBackColor = false;
            this.ManyUpdate.Click += new System.EventHandler(this.ManyUpdateClick);
            // 
            // FollowByLists
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.ManyUpdate);
            this.Controls.Add(this.TabClose);
            this.Controls.Add(this.Lists);
            this.Controls.Add(this.DetailButton);
            this.Name = "FollowByLists";
            this.Size = new System.Drawing.Size(411, 452);
            this.Load += new System.EventHandler(this.FollowByListsLoad);
            this.ListMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
