/*
 * A WinForms control that shows one timeline tab as a ListView with date, user, text and a hidden
 * ID column, plus buttons and two context menus. Fetches run off the UI thread through
 * CoreObject.GetTimeLine, started by the timer, the update button or the "more" button. The
 * Add*List methods marshal back with Invoke, skip rows whose ID is already listed, insert the row
 * and load the user icon into the parent form's shared image list. Menu handlers read the selected
 * row's columns: the user text in column 1 and the ID in column 3, parsed to decimal for
 * Twitterizer calls. ParentForm is cast to TweetList throughout, and TweetSettings must be
 * assigned before the timer ticks or rows arrive.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using CommonFunctions;
using NicoTweet;
using TweetData;
using Twitterizer;
namespace NicoTweet
{
	public class TweetListTab : UserControl
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button ManyUpdate;
		private System.Windows.Forms.Button Setting;
		private System.Windows.Forms.ToolStripMenuItem ユーザーの詳細ToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem Details;
		private System.Windows.Forms.ToolStripMenuItem Favorite;
		private System.Windows.Forms.ToolStripMenuItem UnOfficialReTweet;
		private System.Windows.Forms.ToolStripMenuItem ReTweet;
		private System.Windows.Forms.ToolStripMenuItem Reply;
		public System.Windows.Forms.ContextMenuStrip TweetMenu;
		public System.Windows.Forms.Timer UpdateTimer;
		public System.Windows.Forms.ListView TimeLine;
		public System.Windows.Forms.Button UpdateButton;
		public System.Windows.Forms.Button DetailButton;
		private System.Windows.Forms.ColumnHeader Tweet;
		private System.Windows.Forms.ColumnHeader UserName;
		private System.Windows.Forms.ColumnHeader DateTimes;
		private System.Windows.Forms.ToolStripMenuItem このメッセージへ返信ToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem ユーザーの詳細ToolStripMenuItem1;
		public System.Windows.Forms.ContextMenuStrip DirectMessageMenu;
		public System.Windows.Forms.Button TabClose;
		public System.Windows.Forms.PictureBox pictureBox1;
		
		/// <summary>
		/// Supplies the fetch routine, the tab Type (which picks menus and closing behaviour), the
		/// Token for API calls and the FirstExecution flag that suppresses popups.
		/// </summary>
		public TweetData.TweetTabType CoreObject;
		/// <summary>
		/// The constructor does not set this. It is replaced by SettingClick and read by the timer
		/// tick and by AddTweetList and AddDirectMessageList.
		/// </summary>
		public TabSettingClass TweetSettings;
		public bool IsBusy;
		/// <summary>
		/// Starts at 1. MoreUpdate raises it only for direct-message tabs and copies it into
		/// CoreObject.PageCount.
		/// </summary>
		public int Pages = 1;
		
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.ColumnHeader TweetID;
			this.DetailButton = new System.Windows.Forms.Button();
			this.UpdateButton = new System.Windows.Forms.Button();
			this.TimeLine = new System.Windows.Forms.ListView();
			this.DateTimes = new System.Windows.Forms.ColumnHeader();
			this.UserName = new System.Windows.Forms.ColumnHeader();
			this.Tweet = new System.Windows.Forms.ColumnHeader();
			this.TweetMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.Reply = new System.Windows.Forms.ToolStripMenuItem();
			this.ReTweet = new System.Windows.Forms.ToolStripMenuItem();
			this.UnOfficialReTweet = new System.Windows.Forms.ToolStripMenuItem();
			this.Favorite = new System.Windows.Forms.ToolStripMenuItem();
			this.Details = new System.Windows.Forms.ToolStripMenuItem();
			this.ユーザーの詳細ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.UpdateTimer = new System.Windows.Forms.Timer(this.components);
			this.Setting = new System.Windows.Forms.Button();
			this.TabClose = new System.Windows.Forms.Button();
			this.ManyUpdate = new System.Windows.Forms.Button();
			this.DirectMessageMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.このメッセージへ返信ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ユーザーの詳細ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			TweetID = new System.Windows.Forms.ColumnHeader();
			this.TweetMenu.SuspendLayout();
			this.DirectMessageMenu.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// TweetID
			// 
			TweetID.Text = "TweetID";
			TweetID.Width = 0;
			// 
			// DetailButton
			// 
			this.DetailButton.BackColor = System.Drawing.Color.FromArgb(255, 192, 255);
			this.DetailButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.DetailButton.Location = new System.Drawing.Point(84, 3);
			this.DetailButton.Name = "DetailButton";
			this.DetailButton.Size = new System.Drawing.Size(75, 23);
			this.DetailButton.TabIndex = 9;
			this.DetailButton.Text = "詳細";
			this.DetailButton.UseVisualStyleBackColor = false;
			this.DetailButton.Click += new System.EventHandler(this.DetailButtonClick);
			// 
			// UpdateButton
			// 
			this.UpdateButton.BackColor = System.Drawing.Color.FromArgb(255, 192, 192);
			this.UpdateButton.FlatAppearance.BorderColor = System.Drawing.Color.White;
			this.UpdateButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.UpdateButton.Location = new System.Drawing.Point(3, 3);
			this.UpdateButton.Name = "UpdateButton";
			this.UpdateButton.Size = new System.Drawing.Size(75, 23);
			this.UpdateButton.TabIndex = 8;
			this.UpdateButton.Text = "更新";
			this.UpdateButton.UseVisualStyleBackColor = false;
			this.UpdateButton.Click += new System.EventHandler(this.UpdateButtonClick);
			// 
			// TimeLine
			// 
			this.TimeLine.Activation = System.Windows.Forms.ItemActivation.OneClick;
			this.TimeLine.AllowColumnReorder = true;
			this.TimeLine.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.TimeLine.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.DateTimes,
			this.UserName,
			this.Tweet,
			TweetID});
			this.TimeLine.FullRowSelect = true;
			this.TimeLine.GridLines = true;
			this.TimeLine.HideSelection = false;
			this.TimeLine.Location = new System.Drawing.Point(3, 57);
			this.TimeLine.Name = "TimeLine";
			this.TimeLine.ShowItemToolTips = true;
			this.TimeLine.Size = new System.Drawing.Size(458, 414);
			this.TimeLine.TabIndex = 7;
			this.TimeLine.UseCompatibleStateImageBehavior = false;
			this.TimeLine.View = System.Windows.Forms.View.Details;
			this.TimeLine.ColumnWidthChanging += new System.Windows.Forms.ColumnWidthChangingEventHandler(this.TimeLine_ColumnWidthChanging);
			this.TimeLine.SelectedIndexChanged += new System.EventHandler(this.TimeLineSelectedIndexChanged);
			this.TimeLine.DoubleClick += new System.EventHandler(this.TimeLine_DoubleClick);
			// 
			// DateTimes
			// 
			this.DateTimes.Text = "投稿日時";
			this.DateTimes.Width = 104;
			// 
			// UserName
			// 
			this.UserName.Text = "ユーザ名";
			this.UserName.Width = 96;
			// 
			// Tweet
			// 
			this.Tweet.Text = "ツイート";
			this.Tweet.Width = 1000;
			// 
			// TweetMenu
			// 
			this.TweetMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.Reply,
			this.ReTweet,
			this.UnOfficialReTweet,
			this.Favorite,
			this.Details,
			this.ユーザーの詳細ToolStripMenuItem});
			this.TweetMenu.Name = "TweetMenu";
			this.TweetMenu.Size = new System.Drawing.Size(161, 136);
			this.TweetMenu.Opening += new System.ComponentModel.CancelEventHandler(this.TweetMenuOpening);
			// 
			// Reply
			// 
			this.Reply.Name = "Reply";
			this.Reply.Size = new System.Drawing.Size(160, 22);
			this.Reply.Text = "返信";
			this.Reply.Click += new System.EventHandler(this.ReplyClick);
			// 
			// ReTweet
			// 
			this.ReTweet.Name = "ReTweet";
			this.ReTweet.Size = new System.Drawing.Size(160, 22);
			this.ReTweet.Text = "リツイート";
			this.ReTweet.Click += new System.EventHandler(this.ReTweetClick);
			// 
			// UnOfficialReTweet
			// 
			this.UnOfficialReTweet.Name = "UnOfficialReTweet";
			this.UnOfficialReTweet.Size = new System.Drawing.Size(160, 22);
			this.UnOfficialReTweet.Text = "引用ツイート";
			this.UnOfficialReTweet.Click += new System.EventHandler(this.LinkTweet);
			// 
			// Favorite
			// 
			this.Favorite.Name = "Favorite";
			this.Favorite.Size = new System.Drawing.Size(160, 22);
			this.Favorite.Text = "お気に入り";
			this.Favorite.Click += new System.EventHandler(this.FavariteClick);
			// 
			// Details
			// 
			this.Details.Name = "Details";
			this.Details.Size = new System.Drawing.Size(160, 22);
			this.Details.Text = "ツイートの詳細";
			this.Details.Click += new System.EventHandler(this.ShowDetails);
			// 
			// ユーザーの詳細ToolStripMenuItem
			// 
			this.ユーザーの詳細ToolStripMenuItem.Name = "ユーザーの詳細ToolStripMenuItem";
			this.ユーザーの詳細ToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
			this.ユーザーの詳細ToolStripMenuItem.Text = "ユーザーの詳細";
			this.ユーザーの詳細ToolStripMenuItem.Click += new System.EventHandler(this.UserDetails);
			// 
			// UpdateTimer
			// 
			this.UpdateTimer.Interval = 60000;
			this.UpdateTimer.Tick += new System.EventHandler(this.UpdateTimerTick);
			// 
			// Setting
			// 
			this.Setting.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.Setting.BackColor = System.Drawing.Color.FromArgb(192, 255, 255);
			this.Setting.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.Setting.Location = new System.Drawing.Point(363, 3);
			this.Setting.Name = "Setting";
			this.Setting.Size = new System.Drawing.Size(95, 23);
			this.Setting.TabIndex = 12;
			this.Setting.Text = "このタブの設定";
			this.Setting.UseVisualStyleBackColor = false;
			this.Setting.Click += new System.EventHandler(this.SettingClick);
			// 
			// TabClose
			// 
			this.TabClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.TabClose.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.TabClose.Location = new System.Drawing.Point(363, 29);
			this.TabClose.Name = "TabClose";
			this.TabClose.Size = new System.Drawing.Size(95, 23);
			this.TabClose.TabIndex = 15;
			this.TabClose.Text = "このタブを閉じる";
			this.TabClose.UseVisualStyleBackColor = true;
			this.TabClose.Click += new System.EventHandler(this.TabCloseClick);
			// 
			// ManyUpdate
			// 
			this.ManyUpdate.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
			this.ManyUpdate.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.ManyUpdate.Location = new System.Drawing.Point(3, 29);
			this.ManyUpdate.Name = "ManyUpdate";
			this.ManyUpdate.Size = new System.Drawing.Size(156, 23);
			this.ManyUpdate.TabIndex = 16;
			this.ManyUpdate.Text = "もっと読み込む";
			this.ManyUpdate.UseVisualStyleBackColor = false;
			this.ManyUpdate.Click += new System.EventHandler(this.ManyUpdateClick);
			// 
			// DirectMessageMenu
			// 
			this.DirectMessageMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.このメッセージへ返信ToolStripMenuItem,
			this.ユーザーの詳細ToolStripMenuItem1});
			this.DirectMessageMenu.Name = "DirectMessageMenu";
			this.DirectMessageMenu.Size = new System.Drawing.Size(197, 48);
			// 
			// このメッセージへ返信ToolStripMenuItem
			// 
			this.このメッセージへ返信ToolStripMenuItem.Name = "このメッセージへ返信ToolStripMenuItem";
			this.このメッセージへ返信ToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
			this.このメッセージへ返信ToolStripMenuItem.Text = "このメッセージへ返信";
			this.このメッセージへ返信ToolStripMenuItem.Click += new System.EventHandler(this.このメッセージへ返信ToolStripMenuItem_Click);
			// 
			// ユーザーの詳細ToolStripMenuItem1
			// 
			this.ユーザーの詳細ToolStripMenuItem1.Name = "ユーザーの詳細ToolStripMenuItem1";
			this.ユーザーの詳細ToolStripMenuItem1.Size = new System.Drawing.Size(196, 22);
			this.ユーザーの詳細ToolStripMenuItem1.Text = "ユーザーの詳細";
			this.ユーザーの詳細ToolStripMenuItem1.Click += new System.EventHandler(this.ユーザーの詳細ToolStripMenuItem1_Click);
			// 
			// pictureBox1
			// 
			this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.pictureBox1.BackColor = System.Drawing.Color.Black;
			this.pictureBox1.Location = new System.Drawing.Point(336, 3);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(21, 23);
			this.pictureBox1.TabIndex = 17;
			this.pictureBox1.TabStop = false;
			// 
			// TweetListTab
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.ManyUpdate);
			this.Controls.Add(this.TabClose);
			this.Controls.Add(this.Setting);
			this.Controls.Add(this.TimeLine);
			this.Controls.Add(this.DetailButton);
			this.Controls.Add(this.UpdateButton);
			this.Name = "TweetListTab";
			this.Size = new System.Drawing.Size(464, 472);
			this.Load += new System.EventHandler(this.TweetListTabLoad);
			this.DoubleClick += new System.EventHandler(this.TweetListTabDoubleClick);
			this.ParentChanged += new System.EventHandler(this.TweetListTabParentChanged);
			this.TweetMenu.ResumeLayout(false);
			this.DirectMessageMenu.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
		}
		
		/// <summary>
		/// Enables the 60000 ms (one minute) timer at once. Direct-message tabs get the DM menu,
		/// and every other type gets the tweet menu.
		/// </summary>
		public TweetListTab(TweetTabType obj)
		{
			InitializeComponent();
			this.CoreObject = obj;
			this.UpdateTimer.Enabled = true;
			if(obj.Type == TabTypes.DirectMessage || obj.Type == TabTypes.SentDirectMessage)
			{
				this.TimeLine.ContextMenuStrip = this.DirectMessageMenu;
			}else{
				this.TimeLine.ContextMenuStrip = this.TweetMenu;
			}
		}
		
		/// <summary>
		/// Builds only the layout. CoreObject and TweetSettings stay unset.
		/// </summary>
		public TweetListTab()
		{
			InitializeComponent();
		}
		
		void TweetListTabLoad(object sender, EventArgs e)
		{
		}
		
		/// <summary>
		/// MoreUpdate calls this from a worker thread, so it re-enters itself through Invoke on the
		/// UI thread. Only the close button is toggled, so the tab cannot be closed while a fetch
		/// runs.
		/// </summary>
		public void EnabledChange(bool value)
		{
			if(this.InvokeRequired)
			{
				this.Invoke(new SetEnabled(EnabledChange), value);
				return;
			}
			this.TabClose.Enabled = value;
		}
		
		void ShowMessages(string msg)
		{
			MessageWindow mw = new MessageWindow(msg);
			mw.Show();
		}
		
		/// <summary>
		/// InsertPos is chosen by the caller, so 0 puts the row on top. Example: for ts.Id 12345,
		/// row[3] becomes "12345". If any listed row already has "12345" in column 3, the method
		/// returns and the list is unchanged.
		/// </summary>
		public void AddTweetList(TwitterStatus ts,int InsertPos)
		{
			if(this.InvokeRequired)
			{
				AddTweet at = AddTweetList;
				this.Invoke(at, ts,InsertPos);
				return;
			}
			foreach (ListViewItem i in this.TimeLine.Items) {
				if(ts.Id.ToString() == i.SubItems[3].Text)
				{
					return;
				}
			}
			
			{	
				string[] row = new string[4];
				string icon;
				// The returned value serves both as the image-list key and as the file path that
				// is read.
				icon = Utility.GetUserIcon(ts.User.ProfileImageLocation);
				row[0] = ts.CreatedDate.ToString();
				row[1] = ts.User.ScreenName	+ "/"+ ts.User.Name;
				row[2] = Utility.DescapeString(ts.Text);
				row[3] = ts.Id.ToString();
				// Each icon loads once into the image list shared by all tabs. The bytes are read
				// into memory first, so the image list does not keep the file open. On any failure
				// the error is logged and the row is still added, with a key that has no image.
				if(!((TweetList)this.ParentForm).IconList.Images.Keys.Contains(icon))
				{
					try{
						((TweetList)this.ParentForm).IconList.Images.Add(icon,Image.FromStream(new MemoryStream(File.ReadAllBytes(icon))));
					}catch(FileNotFoundException fe){
						Utility.PrintLog("log.log",fe.Message);
					}catch(Exception ex){
						Utility.PrintLog("log.log",ex.Message);
					}	
				}
				ListViewItem lvi = new ListViewItem(row);
				lvi.ImageKey = icon;
				this.TimeLine.Items.Insert(InsertPos,lvi);
				// Rows are forwarded to the tweet panel only when the tab setting allows it and
				// CoreObject.FirstExecution is false. This keeps the initial batch from raising a
				// notification for every tweet.
				if(this.TweetSettings.TweetVisibleCheck && !this.CoreObject.FirstExecution)
				{
					// The panel is created lazily with this tab's token the first time any row
					// needs it.
					if(((TweetList)this.ParentForm).MainTweetPanel ==null)
					{
						((TweetList)this.ParentForm).MainTweetPanel 
							= new MainForm(((TweetList)this.ParentForm),CoreObject.Token);
					}
					// The "message received" popup is limited to Mention tabs and needs the
					// program-wide switch.
					if(this.CoreObject.Type == TabTypes.Mention && 
					   ((TweetList)this.ParentForm).ProgramSettings.MessageWindowEnabled)
					{
						ShowMessages("メッセージを受信しました");
					}
					// Display errors are logged so the row stays listed.
					try{
						((TweetList)this.ParentForm).MainTweetPanel.throwTweet(lvi.SubItems[2].Text,lvi.SubItems[1].Text,icon,ts,TweetSettings);
					}catch(Exception ex){
						Utility.PrintLog("log.log",ex.Message);
					}
				}
			}
		}
		/// <summary>
		/// Follows AddTweetList, but column 1 holds Name/ScreenName in that order, the reverse of
		/// tweet rows. That is why the DM menu handlers take part [1] after splitting on '/'.
		/// </summary>
		public void AddDirectMessageList(TwitterDirectMessage ts, int InsertPos)
		{
			if(this.InvokeRequired)
			{
				this.Invoke(new AddDirectMessageTweet(AddDirectMessageList), ts,InsertPos);
				return;
			}
			foreach (ListViewItem i in this.TimeLine.Items) {
				if(ts.Id.ToString() == i.SubItems[3].Text)
				{
					return;
				}
			}
			{	
				string[] row = new string[4];
				string icon;
				icon = Utility.GetUserIcon(ts.Sender.ProfileImageLocation);
				row[0] = ts.CreatedDate.ToString();
				row[1] = ts.Sender.Name + "/" + ts.Sender.ScreenName;
				row[2] = Utility.DescapeString(ts.Text);
				row[3] = ts.Id.ToString();
				if(!((TweetList)this.ParentForm).IconList.Images.Keys.Contains(icon))
				{
					try{
						((TweetList)this.ParentForm).IconList.Images.Add(icon,Image.FromStream(new MemoryStream(File.ReadAllBytes(icon))));
					}catch (FileNotFoundException fe){
						Utility.PrintLog("log.log",fe.Message);
					}catch(Exception ex){
						Utility.PrintLog("log.log",ex.Message);
					}	
				}
				ListViewItem lvi = new ListViewItem(row);
				lvi.ImageKey = icon;
				this.TimeLine.Items.Insert(InsertPos,lvi);
				if(this.TweetSettings.TweetVisibleCheck && !this.CoreObject.FirstExecution)
				{
				if(((TweetList)this.ParentForm).MainTweetPanel ==null)
				{
					((TweetList)this.ParentForm).MainTweetPanel 
						= new MainForm(((TweetList)this.ParentForm),this.CoreObject.Token);
				}
					// Every DM tab except the sent-messages tab raises the popup. throwTweet
					// receives null in place of a status.
					if(this.CoreObject.Type != TabTypes.SentDirectMessage && 
					   ((TweetList)this.ParentForm).ProgramSettings.MessageWindowEnabled)
					{
						ShowMessages("ダイレクトメッセージを受信しました");
					}
					try{
						((TweetList)this.ParentForm).MainTweetPanel.throwTweet(lvi.SubItems[2].Text,lvi.SubItems[1].Text,icon,null,TweetSettings);
					}catch(Exception ex){
						Utility.PrintLog("log.log",ex.Message);
					}
				}
			}
		}
		
		/// <summary>
		/// Search rows store only the screen name in column 1, with no slash. Split('/')[0] in the
		/// reply and user-detail handlers therefore still yields the whole name. These rows are
		/// never forwarded to the tweet panel.
		/// </summary>
		public void AddSearchList(TwitterSearchResult ts, int InsertPos)
		{
			if(this.InvokeRequired)
			{
				this.Invoke(new AddSearch(AddSearchList), ts,InsertPos);
				return;
			}
			foreach (ListViewItem i in this.TimeLine.Items) {
				if(ts.Id.ToString() == i.SubItems[3].Text)
				{
					return;
				}
			}
			{	
				string[] row = new string[4];
				string icon;
				icon = Utility.GetUserIcon(ts.ProfileImageLocation);
				row[0] = ts.CreatedDate.ToString();
				row[1] = ts.FromUserScreenName;
				row[2] = Utility.DescapeString(ts.Text);
				row[3] = ts.Id.ToString();
				if(!((TweetList)this.ParentForm).IconList.Images.Keys.Contains(icon))
				{
					try{
						((TweetList)this.ParentForm).IconList.Images.Add(icon,Image.FromStream(new MemoryStream(File.ReadAllBytes(icon))));
					}catch(FileNotFoundException fe){
						Utility.PrintLog("log.log",fe.Message);
					}catch(Exception ex){
						Utility.PrintLog("log.log",ex.Message);
					}	
				}
				ListViewItem lvi = new ListViewItem(row);
				lvi.ImageKey = icon;
				this.TimeLine.Items.Insert(InsertPos,lvi);
			}
		}
		
		/// <summary>
		/// Does nothing while AutoTweetCheck is off. A list above 1000 items makes the parent
		/// refresh its timelines before the next fetch.
		/// </summary>
		void UpdateTimerTick(object sender, EventArgs e)
		{
			if(!this.TweetSettings.AutoTweetCheck)
			{
				return;
			}
			if(this.TimeLine.Items.Count > 1000)
			{
				((TweetList)this.ParentForm).TimeLineRefresh();
			}
			if(((TweetList)this.ParentForm).ProgramSettings.FrontVisibleEnabled)
			{
				((TweetList)this.ParentForm).MainTweetPanel.BringToFront();
			}
			// A new thread is made on each tick. Its rows come back through the Add*List methods,
			// which Invoke onto the UI thread.
			Thread thrTimeLine = new Thread(CoreObject.GetTimeLine);
			((TweetList)this.ParentForm).GetUserStatus();
			// The close button stays disabled while the thread fetches. If Start throws, the fetch
			// never began, so the button is re-enabled here.
			try{
				TabClose.Enabled = false;
				thrTimeLine.Start();
			}catch(Exception ex){
				Utility.PrintLog("log.log",ex.Message);
				//始まったときは取得の終わりにGetTimeLineが戻す
				TabClose.Enabled = true;
			}
			
		}
		
		/// <summary>
		/// A manual form of the timer tick. It ignores AutoTweetCheck and skips GetUserStatus, and
		/// if the thread fails to start it shows an API-allowance message.
		/// </summary>
		void UpdateButtonClick(object sender, EventArgs e)
		{
			if(((TweetList)this.ParentForm).ProgramSettings.FrontVisibleEnabled)
			{
				((TweetList)this.ParentForm).MainTweetPanel.BringToFront();
			}
			if(this.TimeLine.Items.Count > 1000)
			{
				((TweetList)this.ParentForm).TimeLineRefresh();
			}
			Thread thrTimeLine = new Thread(CoreObject.GetTimeLine);
			try{
				TabClose.Enabled = false;
				thrTimeLine.Start();
			}catch(Exception ex){
				MessageWindow mw = new MessageWindow("ツイッターのAPI使用残高がありません");
				mw.Show();
				Utility.PrintLog("log.log",ex.Message);
				//始まったときは取得の終わりにGetTimeLineが戻す
				TabClose.Enabled = true;
			}
		}
		
		void DetailButtonClick(object sender, EventArgs e)
		{
			this.ShowDetails(sender,e);
		}
		
		void ReplyClick(object sender, EventArgs e)
		{
			if(TimeLine.SelectedItems.Count == 0)
			{
				return;
			}
			string user = "";
			foreach (ListViewItem lvi in this.TimeLine.SelectedItems) {
				user += "@" +lvi.SubItems[1].Text.Split(new char[]{'/'})[0]+" ";
			}
			user += Utility.GetReplyTweetUsers(this.TimeLine.SelectedItems[0].SubItems[2].Text,
				"@"+((TweetList)this.ParentForm).GetUserName() +" ");
			string tweetID;
			tweetID = this.TimeLine.SelectedItems[0].SubItems[3].Text;
			TwitterStatus ResTs;
			// The tweet is fetched before the dialog opens. If that fails, the error is logged and
			// no reply box is shown.
			try{
				ResTs = TwitterStatus.Show(decimal.Parse(tweetID)).ResponseObject;
			}catch(Exception ex){
				Utility.PrintLog("log.log",ex.Message);
				return;
			}
			ReplyBox rb = new ReplyBox(user,this.TimeLine.SelectedItems[0].ImageKey,
			                           this.TimeLine.SelectedItems[0].SubItems[2].Text);
			if(rb.ShowDialog() == DialogResult.OK)
			{
				TwitterResponse<TwitterStatus> ts;
				StatusUpdateOptions op = new StatusUpdateOptions();
				// The reply is threaded to the first selected row's ID, whatever the number of
				// rows selected.
				op.InReplyToStatusId = decimal.Parse(tweetID);
				ts = TwitterStatus.Update(this.CoreObject.Token,rb.text,op);
				if(ts.Result == RequestResult.Success)
				{
					MessageWindow mw = new MessageWindow("返信しました");
					mw.Show();
				}
				else
				{
					MessageWindow mw = new MessageWindow("返信に失敗しました");
					mw.Show();
				}
			}
			rb.Dispose();
		}
		
		/// <summary>
		/// decimal.Parse throws on a non-numeric ID. ResponseObject is returned as is, so callers
		/// check it for null.
		/// </summary>
		public TwitterStatus GetTweetStatus(string id)
		{
			return TwitterStatus.Show(this.CoreObject.Token,decimal.Parse(id)).ResponseObject;
		}
		
		void ReTweetClick(object sender, EventArgs e)
		{
			if(this.TimeLine.SelectedItems.Count == 0)
			{
				return;
			}
			// A null status means the lookup gave no object, and the retweet is abandoned before
			// the confirmation dialog.
			TwitterStatus ts = this.GetTweetStatus(this.TimeLine.SelectedItems[0].SubItems[3].Text);
			if(ts == null)
			{
				return;
			}
			Check ch = new Check("確認","リツイートします\r\n宜しいですか?");
			if(ch.ShowDialog() == DialogResult.OK)
			{
				try{
					if(ts.Retweet(this.CoreObject.Token).Result == RequestResult.Success)
					{
						MessageWindow mw2 = new MessageWindow("あなたのフォロワーにリツイートしました");
						mw2.Show();
					}
					else
					{
						MessageWindow mw2 = new MessageWindow("リツイートに失敗しました");
						mw2.Show();
					}
				}catch(Exception ex){
					Utility.PrintLog("log.log",ex.Message);
				}
			}
			ch.Dispose();
		}
		
		void LinkTweet(object sender, EventArgs e)
		{
			if(this.TimeLine.SelectedItems.Count == 0)
			{
				return;
			}
			string user_name = this.TimeLine.SelectedItems[0].SubItems[1].Text.Split(new char[]{'/'})[0];
			string text = this.TimeLine.SelectedItems[0].SubItems[2].Text;
			((TweetList)this.ParentForm).tBox.textBox1.Text = " RT @" + user_name+" "+text;
			if(!((TweetList)this.ParentForm).tBox.Statuses)
			{
				((TweetList)this.ParentForm).tBox.BoxVisible(true);
			}
			((TweetList)this.ParentForm).tBox.textBox1.Focus();
		}
		
		void FavariteClick(object sender, EventArgs e)
		{
			if(this.TimeLine.SelectedItems.Count == 0)
			{
				return;
			}
			// No exception handling here. Any non-success result shows the generic Twitter-problem
			// message.
			TwitterResponse<TwitterStatus> res = TwitterFavorite.Create(this.CoreObject.Token,
			                                                            decimal.Parse(this.TimeLine.SelectedItems[0].SubItems[3].Text));
			if(res.Result == RequestResult.Success)
			{
				MessageWindow mw2 = new MessageWindow("お気に入りに追加しました");
				mw2.Show();
			}
			else{
				MessageWindow mw1 = new MessageWindow("申し訳ございません\r\nただいまTwitterで問題が発生しているようです");
				mw1.Show();
			}
		}
		
		/// <summary>
		/// DetailButtonClick also calls this. It fetches the first selected tweet by ID and opens a
		/// non-modal details window.
		/// </summary>
		void ShowDetails(object sender, EventArgs e)
		{
			if(this.TimeLine.SelectedItems.Count == 0)
			{
				return;
			}
			TwitterResponse<TwitterStatus> ts;
			ts = Twitterizer.TwitterStatus.Show(this.CoreObject.Token,decimal.Parse(this.TimeLine.SelectedItems[0].SubItems[3].Text));
			if(ts == null)
			{
				return;
			}
			TweetDetails td = new TweetDetails(ts.ResponseObject,((TweetList)this.ParentForm).accessToken,((TweetList)this.ParentForm));
			td.Show();
		}
		
		void UserDetails(object sender, EventArgs e)
		{
			if(this.TimeLine.SelectedItems.Count == 0)
			{
				return;
			}
			// Tweet rows hold "screen/name", so part [0] is the screen name used for the lookup.
			string userName = this.TimeLine.SelectedItems[0].SubItems[1].Text.Split(new char[]{'/'})[0];
			TwitterResponse<TwitterUser> ur = Twitterizer.TwitterUser.Show(userName);
			UserInfo ui = new UserInfo(ur.ResponseObject,((TweetList)this.ParentForm).accessToken,((TweetList)this.ParentForm));
			ui.Show();
		}
		
		void SettingClick(object sender, EventArgs e)
		{
			TabSetting tab = new TabSetting(this.TweetSettings);
			if(tab.ShowDialog() == DialogResult.OK)
			{
				this.TweetSettings = tab.ret;
				// The parent's settings list is keyed by TabName. An existing entry is removed and
				// the new settings are added, so one entry per name remains.
				if(((TweetList)this.ParentForm).TabSettings.Search(this.TweetSettings.TabName) != -1)
				{
					((TweetList)this.ParentForm).TabSettings.Remove(this.TweetSettings.TabName);
					((TweetList)this.ParentForm).TabSettings.Add(this.TweetSettings);
					// Color.White is replaced by Color.Snow in the settings object, and the colour
					// swatch then shows that value.
					if(this.TweetSettings.TweetForeColor == Color.White)
					{
						this.TweetSettings.TweetForeColor = Color.Snow;
					}
					this.pictureBox1.BackColor = this.TweetSettings.TweetForeColor;
				}
				else
				{
					((TweetList)this.ParentForm).TabSettings.Add(this.TweetSettings);
					if(this.TweetSettings.TweetForeColor == Color.White)
					{
						this.TweetSettings.TweetForeColor = Color.Snow;
					}
					this.pictureBox1.BackColor = this.TweetSettings.TweetForeColor;
				}
				// The timer follows AutoTweetCheck, so changing the setting starts or stops
				// automatic fetching at once.
				if(this.TweetSettings.AutoTweetCheck)
				{
					this.UpdateTimer.Enabled = true;
				}
				else if(!this.TweetSettings.AutoTweetCheck)
				{
					this.UpdateTimer.Enabled = false;
				}
			}
			tab.Dispose();
		}
		
		void ManyUpdateClick(object sender, EventArgs e)
		{
			// MoreUpdate blocks on the fetch, so it runs on its own thread and not in the click
			// handler.
			Thread thr = new Thread(MoreUpdate);
			thr.Start();
		}
		
		//別スレッドで動くので、画面はInvokeを通して触る
		void MoreUpdate()
		{
			// This runs on a worker thread, so BringToFront is marshalled to the UI thread.
			if(((TweetList)this.ParentForm).ProgramSettings.FrontVisibleEnabled)
			{
				this.Invoke(new MethodInvoker(((TweetList)this.ParentForm).MainTweetPanel.BringToFront));
			}
			// Example: the first click on a DM tab raises Pages from 1 to 2 and sets PageCount to
			// 2. Other tab types copy Pages unchanged.
			if(CoreObject.Type == TabTypes.DirectMessage || CoreObject.Type == TabTypes.SentDirectMessage)
			{
				this.Pages++;
			}
			CoreObject.PageCount = this.Pages;
			try{
				// The close button is disabled for the fetch. finally re-enables it even when
				// GetTimeLine throws.
				EnabledChange(false);
				this.CoreObject.GetTimeLine();
			}catch(Exception ex){
				Utility.PrintLog("log.log",ex.Message);
			}finally{
				EnabledChange(true);
			}
		}
		
		/// <summary>
		/// Each built-in tab type unticks its matching menu item on the parent before its TabPage
		/// is removed. Other types are only removed.
		/// </summary>
		void TabCloseClick(object sender, EventArgs e)
		{
			if(this.CoreObject.Type == TabTypes.HomeTimeLine)
			{
				((TweetList)this.ParentForm).ホームタイムラインToolStripMenuItem.Checked = false;
				((TweetList)this.ParentForm).tabControl1.TabPages.Remove((TabPage)this.Parent);
			}else if(this.CoreObject.Type == TabTypes.Mention){
				((TweetList)this.ParentForm).メッセージToolStripMenuItem.Checked = false;
				((TweetList)this.ParentForm).tabControl1.TabPages.Remove((TabPage)this.Parent);
			}else if(this.CoreObject.Type == TabTypes.DirectMessage){
				((TweetList)this.ParentForm).ダイレクトメッセージToolStripMenuItem.Checked = false;
				((TweetList)this.ParentForm).tabControl1.TabPages.Remove((TabPage)this.Parent);
			}else if(this.CoreObject.Type == TabTypes.SentDirectMessage){
				((TweetList)this.ParentForm).送信したダイレクトメッセージToolStripMenuItem.Checked = false;
				((TweetList)this.ParentForm).tabControl1.TabPages.Remove((TabPage)this.Parent);
			}else if(this.CoreObject.Type == TabTypes.Favorite){
				((TweetList)this.ParentForm).お気に入りToolStripMenuItem.Checked = false;
				((TweetList)this.ParentForm).tabControl1.TabPages.Remove((TabPage)this.Parent);
			}else{
				((TweetList)this.ParentForm).tabControl1.TabPages.Remove((TabPage)this.Parent);
			}
			// The timer stops before Dispose so no tick runs against the disposed control.
			this.UpdateTimer.Enabled = false;
			this.TimeLine.Items.Clear();
			this.Dispose();
			GC.Collect();
		}
		
		void TimeLineSelectedIndexChanged(object sender, EventArgs e)
		{
			
		}
		/// <summary>
		/// These delegates match the Add*List and EnabledChange signatures so those methods can
		/// pass themselves to Invoke.
		/// </summary>
		private delegate void AddTweet(TwitterStatus ts, int InsertPos);
		private delegate void AddDirectMessageTweet(TwitterDirectMessage dm, int InsertPos);
		private delegate void AddSearch(TwitterSearchResult tsr, int InsertPos);
		private delegate void SetEnabled(bool value);
		
		/// <summary>
		/// Handles double-clicks on the control's own surface, not on the list. It opens the same
		/// details window as ShowDetails.
		/// </summary>
		void TweetListTabDoubleClick(object sender, EventArgs e){
			if(this.TimeLine.SelectedItems.Count == 0)
			{
				return;
			}
			TwitterResponse<TwitterStatus> ts;
			ts = Twitterizer.TwitterStatus.Show(this.CoreObject.Token,decimal.Parse(this.TimeLine.SelectedItems[0].SubItems[3].Text));
			if(ts == null)
			{
				return;
			}
			TweetDetails td = new TweetDetails(ts.ResponseObject,((TweetList)this.ParentForm).accessToken,((TweetList)this.ParentForm));
			td.Show();
		}
		
		void TweetMenuOpening(object sender, System.ComponentModel.CancelEventArgs e)
		{
		}
		/// <summary>
		/// Runs on every parent change. Direct-message tabs dispose the tweet menu and hide the
		/// Detail button, both of which act on tweet IDs.
		/// </summary>
		void TweetListTabParentChanged(object sender, EventArgs e)
		{
			if(this.CoreObject.Type == TabTypes.DirectMessage || this.CoreObject.Type == TabTypes.SentDirectMessage)
			{
				this.TweetMenu.Dispose();
				this.TimeLine.ContextMenu = null;
				this.DetailButton.Visible = false;
			}
		}
		
		/// <summary>
		/// Keeps the ID column (index 3) at width 0. Cancelling stops the user from dragging it
		/// into view.
		/// </summary>
		void TimeLine_ColumnWidthChanging(object sender, ColumnWidthChangingEventArgs e)
		{
			if(e.ColumnIndex == 3)
			{
				e.NewWidth = 0;
				e.Cancel = true;
			}
		}
		
		void このメッセージへ返信ToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if(this.TimeLine.SelectedItems.Count == 0)
			{
				return;
			}
			// DM rows read "Name/ScreenName", so part [1] is the screen name. Example:
			// "Alice/alice" gives "alice". The modal send dialog is disposed once it closes.
			string strUserName = this.TimeLine.SelectedItems[0].SubItems[1].Text.Split(new char[]{'/'})[1];
			SendDirectMessage sdo = new SendDirectMessage(strUserName,((TweetList)this.ParentForm).accessToken);
			sdo.ShowDialog();
			sdo.Dispose();
		}
		
		void ユーザーの詳細ToolStripMenuItem1_Click(object sender, EventArgs e)
		{
			if(this.TimeLine.SelectedItems.Count == 0)
			{
				return;
			}
			// Uses part [1] for the same DM row layout. This window opens modally, unlike the
			// tweet-row user details.
			string userName = this.TimeLine.SelectedItems[0].SubItems[1].Text.Split(new char[]{'/'})[1];           
			TwitterUser ur = Twitterizer.TwitterUser.Show(userName).ResponseObject;
			UserInfo ui = new UserInfo(ur,((TweetList)this.ParentForm).accessToken,((TweetList)this.ParentForm));
			ui.ShowDialog();
		}
		
		void TimeLine_DoubleClick(object sender, EventArgs e)
		{
			// Double-clicking does nothing on direct-message tabs.
			switch (this.CoreObject.Type) {
				case TabTypes.DirectMessage:
					break;
				case TabTypes.SentDirectMessage:
					break;
				default:
					if(this.TimeLine.SelectedItems.Count == 0)
					{
						return;
					}
					try{
						TwitterResponse<TwitterStatus> ts;
						ts = Twitterizer.TwitterStatus.Show(this.CoreObject.Token,decimal.Parse(this.TimeLine.SelectedItems[0].SubItems[3].Text));
						// A non-success lookup returns silently. A thrown exception, such as a
						// parse or network error, shows the message that the tweet may have been
						// deleted.
						if(ts.Result != RequestResult.Success)
						{
							return;
						}
						TweetDetails td = new TweetDetails(ts.ResponseObject,((TweetList)this.ParentForm).accessToken,((TweetList)this.ParentForm));
						td.Show();
					}catch(Exception err){
						MessageWindow mw = new MessageWindow("情報の取得に失敗しました\r\n対象のツイートは削除されている可能性があります");
						mw.Show();
					}
					break;
			}
		}
	}
}
