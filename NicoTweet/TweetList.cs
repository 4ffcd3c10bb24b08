/*
 * Main window of the client: it signs in, loads settings, and hosts every feed, user list and list
 * view as a tab. The constructor gets OAuth tokens through TwitterLogin and ends the process if it
 * gets none. It then loads or creates Setting.ini and TabSettings.ini under the user's
 * Documents\NicoTweet folder and opens MainForm; TweetListShown later adds the default tabs and
 * fills the list menus. Each tab pairs a view control with a core object that points back to it
 * and fetches its data on a separate thread. Menu toggles find tabs by their name, and closing the
 * form saves both settings files.
 */
#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Twitterizer;
using System.Collections.Generic;
using CommonFunctions;
using TweetData;

#endregion

namespace NicoTweet
{
    /// <summary>
    /// Holds the signed-in account's tokens and user ID, which every tab and dialog opened from
    /// here receives, plus the two settings objects that are written to disk on close.
    /// </summary>
    public class TweetList : Form
    {
        /// <summary>
        /// In the constructor this starts as the settings folder path and ends as the full path of
        /// Setting.ini. After construction it always names the file, which the options handler and
        /// the closing handler save to.
        /// </summary>
        public string SettingFilePath;
        /// <summary>
        /// Full path of TabSettings.ini. TweetTabAdd reuses saved tab settings only while this file
        /// exists.
        /// </summary>
        public string TabSettingFilePath;
        /// <summary>
        /// Plain-string copies of the token pair, set in both branches of TwitterLogin
        /// and passed by PictureUpload to the upload helper as separate arguments.
        /// </summary>
        private string AccessTokens = "";
        private string AccessTokenSecret = "";
        /// <summary>
        /// Consumer pair copied into accessToken by both branches of TwitterLogin and also handed
        /// to the picture upload helper.
        /// </summary>
        private const string ConsumerKey = "YOUR_CONSUMER_KEY";
        private const string ConsumerSecretKey = "YOUR_CONSUMER_SECRET";

        /// <summary>
        /// Single credential object passed by reference to MainForm, every tab type and every
        /// dialog, so all requests run as the same signed-in account.
        /// </summary>
        public OAuthTokens accessToken = new OAuthTokens();
        /// <summary>
        /// Numeric account ID kept as text. Each user lookup parses it with decimal.Parse, so an
        /// empty or non-numeric value makes those calls throw.
        /// </summary>
        public string UserID;
        /// <summary>
        /// Secondary window built in the constructor. Its position and size come from
        /// ProgramSettings, and it is disposed when this form closes.
        /// </summary>
        public MainForm MainTweetPanel;
        /// <summary>
        /// Program-wide options. They are either loaded from Setting.ini or left as fresh defaults
        /// that are written out on first start.
        /// </summary>
        public ntSetting ProgramSettings;
        /// <summary>
        /// Per-tab display settings, looked up by tab name in TweetTabAdd and saved to
        /// TabSettings.ini on close.
        /// </summary>
        public TabSettingCollection TabSettings;
        private string TwitpicKey = "YOUR_TWITPIC_API_KEY";
        /// <summary>
        /// Set once in the constructor to the designer-created box.
        /// </summary>
        public TweetBox IntegrationTweetBox;
        /// <summary>
        /// Detached posting window. It is non-null only while the posting box is shown apart from
        /// this form.
        /// </summary>
        public TweetBoxSeparation SeparationTweetBox;
        /// <summary>
        /// Splitter height the docked posting box last had. tBoxSeparation collapses the lower
        /// panel, and tBoxIntegration restores this height.
        /// </summary>
        public int SplitterDistanceNum;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButton1;
        private System.Windows.Forms.ToolStripMenuItem リストエディタToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem フォローされているToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem フォローしているToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem twitterフレンドToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem あなたが登録されているリストToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ユーザーの検索ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem このウィンドウの透明化ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ログアウトするLToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem アップデートの確認ToolStripMenuItem;
        public System.Windows.Forms.ToolStripMenuItem 送信したダイレクトメッセージToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem みんなのリツイートToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem リツイートされたあなたのツイートToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem あなたのリツイートToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem リツイートToolStripMenuItem;
        public System.Windows.Forms.ToolStripMenuItem tweetBoxを表示するToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 機能UToolStripMenuItem;
        public System.Windows.Forms.ToolStripMenuItem リストToolStripMenuItem;
        private System.Windows.Forms.CheckBox TopMostCheck;
        public System.Windows.Forms.ToolStripMenuItem お気に入りToolStripMenuItem;
        public System.Windows.Forms.ToolStripMenuItem ダイレクトメッセージToolStripMenuItem;
        public System.Windows.Forms.ToolStripMenuItem メッセージToolStripMenuItem;
        public System.Windows.Forms.ToolStripMenuItem ホームタイムラインToolStripMenuItem;
        public System.Windows.Forms.ToolStripMenuItem 表示SToolStripMenuItem;
        /// <summary>
        /// One image list shared by every tab's list view, so clearing it in TimeLineRefresh
        /// affects all tabs at once.
        /// </summary>
        public System.Windows.Forms.ImageList IconList;
        private System.Windows.Forms.ToolStripMenuItem ユーザー情報ToolStripMenuItem;
        private System.Windows.Forms.ColumnHeader columnHeader7;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        public System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.Button button8;
        private System.Windows.Forms.Button button7;
        private System.Windows.Forms.Button button6;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        public System.Windows.Forms.TabControl tabControl1;
        public System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripMenuItem バージョン情報AToolStripMenuItem;
        public System.Windows.Forms.ToolStripMenuItem ヘルプHToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem オプションOToolStripMenuItem;
        public System.Windows.Forms.ToolStripMenuItem ツールTToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 終了XToolStripMenuItem;
        public System.Windows.Forms.ToolStripMenuItem ファイルFToolStripMenuItem;
        public System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem 画面をリフレッシュToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem タイムラインリフレッシュToolStripMenuItem;
        /// <summary>
        /// Docked posting box in the splitter's lower panel. It becomes null while the box is
        /// detached.
        /// </summary>
        public TweetBox tBox;
        public System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ToolStripMenuItem ツイート検索ToolStripMenuItem;

        public TweetList()
        {
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            InitializeComponent();
            // Keeps a reference to the designer box before anything can replace tBox.
            IntegrationTweetBox = tBox;

            // Seeds the saved height from the designer value (410), so reattaching before any
            // detach still has a height to restore.
            SplitterDistanceNum = splitContainer1.SplitterDistance;

            // アクセストークンチェック
            bool ret = TwitterLogin();

            // アクセストークンが取得できなかった場合、プログラムを終了
            if (!ret)
            {
                // Login happens before any settings folder or window is created, so cancelling the
                // dialog ends the process before those exist.
                Environment.Exit(0);
            }

            ProgramSettings = new ntSetting();
            // Settings live in %USERPROFILE%\Documents\NicoTweet\, and the folder is created on
            // first start.
            SettingFilePath = Environment.GetEnvironmentVariable("USERPROFILE") + "\\Documents\\NicoTweet\\";
            if (!Directory.Exists(SettingFilePath))
            {
                Directory.CreateDirectory(SettingFilePath);
            }

            // タブの設定
            if (File.Exists(SettingFilePath + "TabSettings.ini"))
            {
                // An existing tab settings file is loaded. Otherwise an empty collection makes
                // every tab fall back to program defaults.
                TabSettings = Utility.LoadTabSettings(SettingFilePath + "TabSettings.ini");
            }
            else
            {
                // 新規で設定情報を作る場合
                TabSettings = new TabSettingCollection();
            }
            // Assigned here, while SettingFilePath still names the folder, because the next steps
            // extend that path to the Setting.ini file name.
            TabSettingFilePath = SettingFilePath + "TabSettings.ini";

            // 設定バグを対処する暫定処置
            if (!File.Exists(SettingFilePath + "temp.txt"))
            {
                // Setting.ini is deleted once per profile: the temp.txt marker created next stops
                // this branch on later starts, and on that one run fresh defaults are saved in
                // place of the deleted file.
                File.Delete(SettingFilePath + "Setting.ini");
                File.Create(SettingFilePath + "temp.txt").Close();
            }

            // From here on SettingFilePath names the file, not the folder.
            SettingFilePath += "Setting.ini";
            // An existing file that loads replaces the defaults. Otherwise the defaults built above
            // are saved, so the file exists for later runs and the closing handler.
            if (File.Exists(SettingFilePath))
            {
                ProgramSettings = Utility.LoadFromBinaryFile(SettingFilePath) ?? ProgramSettings;
            }
            else if (!File.Exists(SettingFilePath))
            {
                // 新規で設定情報を作る場合
                Utility.SaveToBinaryFile(ProgramSettings, SettingFilePath);
            }

            // MainForm needs both the tokens and the loaded settings, which is why it is built
            // only after both steps above.
            MainTweetPanel = new MainForm(this, accessToken);
            MainTweetPanel.Location = ProgramSettings.PanelLocation;
            MainTweetPanel.Size = ProgramSettings.PanelSize;

            MainTweetPanel.Show();

            // The designer box gets its owner only now, after the settings and MainForm exist.
            tBox.parentForm = this;

            // アップデートを確認
            if (ProgramSettings.UpdateEnabled)
            {
                // The startup check passes false, so the checker is not asked to show a dialog for
                // the outcome.
                UpdateCheck(false);
            }
            // 自分のウィンドウサイズとポジションを、
            // 画面サイズを利用して取得する
            Size = new Size(Screen.PrimaryScreen.WorkingArea.Size.Width/3, Screen.PrimaryScreen.WorkingArea.Size.Height);
            // The window takes the right third of the primary working area at full height. With a
            // 1920x1040 area that is 640x1040 placed at (1280, 0). StartPosition is Manual, so
            // this location is kept.
            Location = new Point((Screen.PrimaryScreen.WorkingArea.Size.Width/3)*2, 0);
        }

        /// <summary>
        /// クリーンアップ処理を利用するリソースが破棄されています。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container, then the tab control together with its pages and
            // their views, and then the base form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            tabControl1.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。
        /// このメソッドの内容をコード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.ColumnHeader columnHeader4;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NicoTweet.TweetList));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.ファイルFToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ログアウトするLToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.終了XToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.機能UToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tweetBoxを表示するToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.このウィンドウの透明化ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ユーザー情報ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ユーザーの検索ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.リストエディタToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.表示SToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ホームタイムラインToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.メッセージToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ダイレクトメッセージToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.送信したダイレクトメッセージToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.お気に入りToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.リツイートToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.あなたのリツイートToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.リツイートされたあなたのツイートToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.みんなのリツイートToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.twitterフレンドToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.フォローしているToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.フォローされているToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.リストToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.あなたが登録されているリストToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ツールTToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.オプションOToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ヘルプHToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.アップデートの確認ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.バージョン情報AToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripDropDownButton1 = new System.Windows.Forms.ToolStripDropDownButton();
            this.画面をリフレッシュToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.タイムラインリフレッシュToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.button6 = new System.Windows.Forms.Button();
            this.button7 = new System.Windows.Forms.Button();
            this.button8 = new System.Windows.Forms.Button();
            this.listView1 = new System.Windows.Forms.ListView();
            this.columnHeader5 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader6 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader7 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.IconList = new System.Windows.Forms.ImageList(this.components);
            this.TopMostCheck = new System.Windows.Forms.CheckBox();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.ツイート検索ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tBox = new NicoTweet.TweetBox();
            columnHeader4 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.menuStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // columnHeader4
            // 
            columnHeader4.Text = "TweetID";
            columnHeader4.Width = 0;
            // 
            // menuStrip1
            // 
            this.menuStrip1.BackColor = System.Drawing.Color.White;
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ファイルFToolStripMenuItem,
            this.機能UToolStripMenuItem,
            this.表示SToolStripMenuItem,
            this.ツールTToolStripMenuItem,
            this.ヘルプHToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(522, 26);
            this.menuStrip1.TabIndex = 1;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // ファイルFToolStripMenuItem
            // 
            this.ファイルFToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ログアウトするLToolStripMenuItem,
            this.終了XToolStripMenuItem});
            this.ファイルFToolStripMenuItem.Name = "ファイルFToolStripMenuItem";
            this.ファイルFToolStripMenuItem.Size = new System.Drawing.Size(85, 22);
            this.ファイルFToolStripMenuItem.Text = "ファイル(&F)";
            // 
            // ログアウトするLToolStripMenuItem
            // 
            this.ログアウトするLToolStripMenuItem.Name = "ログアウトするLToolStripMenuItem";
            this.ログアウトするLToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.ログアウトするLToolStripMenuItem.Text = "ログアウトする(&L)";
            this.ログアウトするLToolStripMenuItem.Click += new System.EventHandler(this.ログアウトするLToolStripMenuItemClick);
            // 
            // 終了XToolStripMenuItem
            // 
            this.終了XToolStripMenuItem.Name = "終了XToolStripMenuItem";
            this.終了XToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.終了XToolStripMenuItem.Text = "終了(&X)";
            this.終了XToolStripMenuItem.Click += new System.EventHandler(this.終了XToolStripMenuItemClick);
            // 
            // 機能UToolStripMenuItem
            // 
            this.機能UToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tweetBoxを表示するToolStripMenuItem,
            this.このウィンドウの透明化ToolStripMenuItem,
            this.ユーザー情報ToolStripMenuItem,
            this.ツイート検索ToolStripMenuItem,
            this.ユーザーの検索ToolStripMenuItem,
            this.リストエディタToolStripMenuItem});
            this.機能UToolStripMenuItem.Name = "機能UToolStripMenuItem";
            this.機能UToolStripMenuItem.Size = new System.Drawing.Size(63, 22);
            this.機能UToolStripMenuItem.Text = "機能(&U)";
            // 
            // tweetBoxを表示するToolStripMenuItem
            // 
            this.tweetBoxを表示するToolStripMenuItem.Name = "tweetBoxを表示するToolStripMenuItem";
            this.tweetBoxを表示するToolStripMenuItem.Size = new System.Drawing.Size(268, 22);
            this.tweetBoxを表示するToolStripMenuItem.Text = "TweetBoxを分離表示";
            this.tweetBoxを表示するToolStripMenuItem.Click += new System.EventHandler(this.TweetBoxを表示するToolStripMenuItemClick);
            // 
            // このウィンドウの透明化ToolStripMenuItem
            // 
            this.このウィンドウの透明化ToolStripMenuItem.Name = "このウィンドウの透明化ToolStripMenuItem";
            this.このウィンドウの透明化ToolStripMenuItem.Size = new System.Drawing.Size(268, 22);
            this.このウィンドウの透明化ToolStripMenuItem.Text = "非アクティブ時ウィンドウの透明化";
            this.このウィンドウの透明化ToolStripMenuItem.Click += new System.EventHandler(this.このウィンドウの透明化ToolStripMenuItemClick);
            // 
            // ユーザー情報ToolStripMenuItem
            // 
            this.ユーザー情報ToolStripMenuItem.Name = "ユーザー情報ToolStripMenuItem";
            this.ユーザー情報ToolStripMenuItem.Size = new System.Drawing.Size(268, 22);
            this.ユーザー情報ToolStripMenuItem.Text = "ログインユーザー情報";
            this.ユーザー情報ToolStripMenuItem.Click += new System.EventHandler(this.ユーザー情報ToolStripMenuItemClick);
            // 
            // ユーザーの検索ToolStripMenuItem
            // 
            this.ユーザーの検索ToolStripMenuItem.Name = "ユーザーの検索ToolStripMenuItem";
            this.ユーザーの検索ToolStripMenuItem.Size = new System.Drawing.Size(268, 22);
            this.ユーザーの検索ToolStripMenuItem.Text = "@ユーザーの検索";
            this.ユーザーの検索ToolStripMenuItem.Click += new System.EventHandler(this.ユーザーの検索ToolStripMenuItemClick);
            // 
            // リストエディタToolStripMenuItem
            // 
            this.リストエディタToolStripMenuItem.Name = "リストエディタToolStripMenuItem";
            this.リストエディタToolStripMenuItem.Size = new System.Drawing.Size(268, 22);
            this.リストエディタToolStripMenuItem.Text = "リストエディタ";
            this.リストエディタToolStripMenuItem.Click += new System.EventHandler(this.リストエディタToolStripMenuItemClick);
            // 
            // 表示SToolStripMenuItem
            // 
            this.表示SToolStripMenuItem.Checked = true;
            this.表示SToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.表示SToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ホームタイムラインToolStripMenuItem,
            this.メッセージToolStripMenuItem,
            this.ダイレクトメッセージToolStripMenuItem,
            this.送信したダイレクトメッセージToolStripMenuItem,
            this.お気に入りToolStripMenuItem,
            this.リツイートToolStripMenuItem,
            this.twitterフレンドToolStripMenuItem,
            this.リストToolStripMenuItem,
            this.あなたが登録されているリストToolStripMenuItem});
            this.表示SToolStripMenuItem.Name = "表示SToolStripMenuItem";
            this.表示SToolStripMenuItem.Size = new System.Drawing.Size(62, 22);
            this.表示SToolStripMenuItem.Text = "表示(&V)";
            // 
            // ホームタイムラインToolStripMenuItem
            // 
            this.ホームタイムラインToolStripMenuItem.Checked = true;
            this.ホームタイムラインToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ホームタイムラインToolStripMenuItem.Name = "ホームタイムラインToolStripMenuItem";
            this.ホームタイムラインToolStripMenuItem.Size = new System.Drawing.Size(244, 22);
            this.ホームタイムラインToolStripMenuItem.Text = "ホームタイムライン";
            this.ホームタイムラインToolStripMenuItem.Click += new System.EventHandler(this.ホームタイムラインToolStripMenuItemClick);
            // 
            // メッセージToolStripMenuItem
            // 
            this.メッセージToolStripMenuItem.Checked = true;
            this.メッセージToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.メッセージToolStripMenuItem.Name = "メッセージToolStripMenuItem";
            this.メッセージToolStripMenuItem.Size = new System.Drawing.Size(244, 22);
            this.メッセージToolStripMenuItem.Text = "@メッセージ";
            this.メッセージToolStripMenuItem.Click += new System.EventHandler(this.メッセージToolStripMenuItemClick);
            // 
            // ダイレクトメッセージToolStripMenuItem
            // 
            this.ダイレクトメッセージToolStripMenuItem.Checked = true;
            this.ダイレクトメッセージToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ダイレクトメッセージToolStripMenuItem.Name = "ダイレクトメッセージToolStripMenuItem";
            this.ダイレクトメッセージToolStripMenuItem.Size = new System.Drawing.Size(244, 22);
            this.ダイレクトメッセージToolStripMenuItem.Text = "受信したダイレクトメッセージ";
            this.ダイレクトメッセージToolStripMenuItem.Click += new System.EventHandler(this.ダイレクトメッセージToolStripMenuItemClick);
            // 
            // 送信したダイレクトメッセージToolStripMenuItem
            // 
            this.送信したダイレクトメッセージToolStripMenuItem.Name = "送信したダイレクトメッセージToolStripMenuItem";
            this.送信したダイレクトメッセージToolStripMenuItem.Size = new System.Drawing.Size(244, 22);
            this.送信したダイレクトメッセージToolStripMenuItem.Text = "送信したダイレクトメッセージ";
            this.送信したダイレクトメッセージToolStripMenuItem.Click += new System.EventHandler(this.送信したダイレクトメッセージToolStripMenuItemClick);
            // 
            // お気に入りToolStripMenuItem
            // 
            this.お気に入りToolStripMenuItem.Name = "お気に入りToolStripMenuItem";
            this.お気に入りToolStripMenuItem.Size = new System.Drawing.Size(244, 22);
            this.お気に入りToolStripMenuItem.Text = "お気に入り";
            this.お気に入りToolStripMenuItem.Click += new System.EventHandler(this.お気に入りToolStripMenuItemClick);
            // 
            // リツイートToolStripMenuItem
            // 
            this.リツイートToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.あなたのリツイートToolStripMenuItem,
            this.リツイートされたあなたのツイートToolStripMenuItem,
            this.みんなのリツイートToolStripMenuItem});
            this.リツイートToolStripMenuItem.Name = "リツイートToolStripMenuItem";
            this.リツイートToolStripMenuItem.Size = new System.Drawing.Size(244, 22);
            this.リツイートToolStripMenuItem.Text = "リツイート";
            // 
            // あなたのリツイートToolStripMenuItem
            // 
            this.あなたのリツイートToolStripMenuItem.Name = "あなたのリツイートToolStripMenuItem";
            this.あなたのリツイートToolStripMenuItem.Size = new System.Drawing.Size(268, 22);
            this.あなたのリツイートToolStripMenuItem.Text = "あなたのリツイート";
            this.あなたのリツイートToolStripMenuItem.Click += new System.EventHandler(this.あなたのリツイートToolStripMenuItemClick);
            // 
            // リツイートされたあなたのツイートToolStripMenuItem
            // 
            this.リツイートされたあなたのツイートToolStripMenuItem.Name = "リツイートされたあなたのツイートToolStripMenuItem";
            this.リツイートされたあなたのツイートToolStripMenuItem.Size = new System.Drawing.Size(268, 22);
            this.リツイートされたあなたのツイートToolStripMenuItem.Text = "リツイートされたあなたのツイート";
            this.リツイートされたあなたのツイートToolStripMenuItem.Click += new System.EventHandler(this.リツイートされたあなたのツイートToolStripMenuItemClick);
            // 
            // みんなのリツイートToolStripMenuItem
            // 
            this.みんなのリツイートToolStripMenuItem.Name = "みんなのリツイートToolStripMenuItem";
            this.みんなのリツイートToolStripMenuItem.Size = new System.Drawing.Size(268, 22);
            this.みんなのリツイートToolStripMenuItem.Text = "みんなのリツイート";
            this.みんなのリツイートToolStripMenuItem.Click += new System.EventHandler(this.みんなのリツイートToolStripMenuItemClick);
            // 
            // twitterフレンドToolStripMenuItem
            // 
            this.twitterフレンドToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.フォローしているToolStripMenuItem,
            this.フォローされているToolStripMenuItem});
            this.twitterフレンドToolStripMenuItem.Name = "twitterフレンドToolStripMenuItem";
            this.twitterフレンドToolStripMenuItem.Size = new System.Drawing.Size(244, 22);
            this.twitterフレンドToolStripMenuItem.Text = "Twitterフレンド";
            this.twitterフレンドToolStripMenuItem.Click += new System.EventHandler(this.TwitterフレンドToolStripMenuItemClick);
            // 
            // フォローしているToolStripMenuItem
            // 
            this.フォローしているToolStripMenuItem.Name = "フォローしているToolStripMenuItem";
            this.フォローしているToolStripMenuItem.Size = new System.Drawing.Size(184, 22);
            this.フォローしているToolStripMenuItem.Text = "フォローしている";
            this.フォローしているToolStripMenuItem.Click += new System.EventHandler(this.フォローしているToolStripMenuItemClick);
            // 
            // フォローされているToolStripMenuItem
            // 
            this.フォローされているToolStripMenuItem.Name = "フォローされているToolStripMenuItem";
            this.フォローされているToolStripMenuItem.Size = new System.Drawing.Size(184, 22);
            this.フォローされているToolStripMenuItem.Text = "フォローされている";
            this.フォローされているToolStripMenuItem.Click += new System.EventHandler(this.フォローされているToolStripMenuItemClick);
            // 
            // リストToolStripMenuItem
            // 
            this.リストToolStripMenuItem.Name = "リストToolStripMenuItem";
            this.リストToolStripMenuItem.Size = new System.Drawing.Size(244, 22);
            this.リストToolStripMenuItem.Text = "あなたが購読しているリスト";
            this.リストToolStripMenuItem.Click += new System.EventHandler(this.リストToolStripMenuItemClick);
            // 
            // あなたが登録されているリストToolStripMenuItem
            // 
            this.あなたが登録されているリストToolStripMenuItem.Name = "あなたが登録されているリストToolStripMenuItem";
            this.あなたが登録されているリストToolStripMenuItem.Size = new System.Drawing.Size(244, 22);
            this.あなたが登録されているリストToolStripMenuItem.Text = "あなたが登録されているリスト";
            // 
            // ツールTToolStripMenuItem
            // 
            this.ツールTToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.オプションOToolStripMenuItem});
            this.ツールTToolStripMenuItem.Name = "ツールTToolStripMenuItem";
            this.ツールTToolStripMenuItem.Size = new System.Drawing.Size(74, 22);
            this.ツールTToolStripMenuItem.Text = "ツール(&T)";
            // 
            // オプションOToolStripMenuItem
            // 
            this.オプションOToolStripMenuItem.Name = "オプションOToolStripMenuItem";
            this.オプションOToolStripMenuItem.Size = new System.Drawing.Size(155, 22);
            this.オプションOToolStripMenuItem.Text = "オプション(&O)";
            this.オプションOToolStripMenuItem.Click += new System.EventHandler(this.オプションOToolStripMenuItemClick);
            // 
            // ヘルプHToolStripMenuItem
            // 
            this.ヘルプHToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.アップデートの確認ToolStripMenuItem,
            this.バージョン情報AToolStripMenuItem});
            this.ヘルプHToolStripMenuItem.Name = "ヘルプHToolStripMenuItem";
            this.ヘルプHToolStripMenuItem.Size = new System.Drawing.Size(75, 22);
            this.ヘルプHToolStripMenuItem.Text = "ヘルプ(&H)";
            // 
            // アップデートの確認ToolStripMenuItem
            // 
            this.アップデートの確認ToolStripMenuItem.Name = "アップデートの確認ToolStripMenuItem";
            this.アップデートの確認ToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.アップデートの確認ToolStripMenuItem.Text = "アップデートの確認";
            this.アップデートの確認ToolStripMenuItem.Click += new System.EventHandler(this.アップデートの確認ToolStripMenuItemClick);
            // 
            // バージョン情報AToolStripMenuItem
            // 
            this.バージョン情報AToolStripMenuItem.Name = "バージョン情報AToolStripMenuItem";
            this.バージョン情報AToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.バージョン情報AToolStripMenuItem.Text = "バージョン情報(&A)...";
            this.バージョン情報AToolStripMenuItem.Click += new System.EventHandler(this.バージョン情報AToolStripMenuItemClick);
            // 
            // statusStrip1
            // 
            this.statusStrip1.BackColor = System.Drawing.Color.White;
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.toolStripDropDownButton1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 553);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(522, 23);
            this.statusStrip1.TabIndex = 2;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(70, 18);
            this.toolStripStatusLabel1.Text = "API: 0/350";
            // 
            // toolStripDropDownButton1
            // 
            this.toolStripDropDownButton1.AutoSize = false;
            this.toolStripDropDownButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripDropDownButton1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.画面をリフレッシュToolStripMenuItem,
            this.タイムラインリフレッシュToolStripMenuItem});
            this.toolStripDropDownButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropDownButton1.Image")));
            this.toolStripDropDownButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownButton1.Name = "toolStripDropDownButton1";
            this.toolStripDropDownButton1.Size = new System.Drawing.Size(75, 21);
            this.toolStripDropDownButton1.Text = "toolStripDropDownButton1";
            // 
            // 画面をリフレッシュToolStripMenuItem
            // 
            this.画面をリフレッシュToolStripMenuItem.Name = "画面をリフレッシュToolStripMenuItem";
            this.画面をリフレッシュToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.画面をリフレッシュToolStripMenuItem.Text = "画面をリフレッシュ";
            this.画面をリフレッシュToolStripMenuItem.Click += new System.EventHandler(this.画面をリフレッシュToolStripMenuItem_Click);
            // 
            // タイムラインリフレッシュToolStripMenuItem
            // 
            this.タイムラインリフレッシュToolStripMenuItem.Name = "タイムラインリフレッシュToolStripMenuItem";
            this.タイムラインリフレッシュToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.タイムラインリフレッシュToolStripMenuItem.Text = "タイムラインリフレッシュ";
            this.タイムラインリフレッシュToolStripMenuItem.Click += new System.EventHandler(this.タイムラインリフレッシュToolStripMenuItem_Click);
            // 
            // button6
            // 
            this.button6.Location = new System.Drawing.Point(165, 3);
            this.button6.Name = "button6";
            this.button6.Size = new System.Drawing.Size(113, 23);
            this.button6.TabIndex = 5;
            this.button6.Text = "もっと読み込む";
            this.button6.UseVisualStyleBackColor = true;
            // 
            // button7
            // 
            this.button7.Location = new System.Drawing.Point(84, 3);
            this.button7.Name = "button7";
            this.button7.Size = new System.Drawing.Size(75, 23);
            this.button7.TabIndex = 4;
            this.button7.Text = "詳細";
            this.button7.UseVisualStyleBackColor = true;
            // 
            // button8
            // 
            this.button8.Location = new System.Drawing.Point(3, 3);
            this.button8.Name = "button8";
            this.button8.Size = new System.Drawing.Size(75, 23);
            this.button8.TabIndex = 3;
            this.button8.Text = "更新";
            this.button8.UseVisualStyleBackColor = true;
            // 
            // listView1
            // 
            this.listView1.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.listView1.AllowColumnReorder = true;
            this.listView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader5,
            this.columnHeader6,
            this.columnHeader7,
            columnHeader4});
            this.listView1.FullRowSelect = true;
            this.listView1.GridLines = true;
            this.listView1.HideSelection = false;
            this.listView1.Location = new System.Drawing.Point(3, 32);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(598, 409);
            this.listView1.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listView1.TabIndex = 2;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "投稿日時";
            this.columnHeader5.Width = 90;
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "ユーザ名";
            this.columnHeader6.Width = 100;
            // 
            // columnHeader7
            // 
            this.columnHeader7.Text = "ツイート";
            this.columnHeader7.Width = 1200;
            // 
            // tabControl1
            // 
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Multiline = true;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(522, 410);
            this.tabControl1.TabIndex = 3;
            // 
            // IconList
            // 
            this.IconList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.IconList.ImageSize = new System.Drawing.Size(32, 32);
            this.IconList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // TopMostCheck
            // 
            this.TopMostCheck.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.TopMostCheck.Location = new System.Drawing.Point(319, 554);
            this.TopMostCheck.Name = "TopMostCheck";
            this.TopMostCheck.Size = new System.Drawing.Size(187, 24);
            this.TopMostCheck.TabIndex = 4;
            this.TopMostCheck.Text = "にこ ついーとを最前面に表示する";
            this.TopMostCheck.UseVisualStyleBackColor = true;
            this.TopMostCheck.CheckedChanged += new System.EventHandler(this.TopMostCheckCheckedChanged);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 26);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.tabControl1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.tBox);
            this.splitContainer1.Size = new System.Drawing.Size(522, 527);
            this.splitContainer1.SplitterDistance = 410;
            this.splitContainer1.TabIndex = 6;
            // 
            // ツイート検索ToolStripMenuItem
            // 
            this.ツイート検索ToolStripMenuItem.Name = "ツイート検索ToolStripMenuItem";
            this.ツイート検索ToolStripMenuItem.Size = new System.Drawing.Size(268, 22);
            this.ツイート検索ToolStripMenuItem.Text = "ツイート検索";
            this.ツイート検索ToolStripMenuItem.Visible = false;
            this.ツイート検索ToolStripMenuItem.Click += new System.EventHandler(this.ツイート検索ToolStripMenuItem_Click_1);
            // 
            // tBox
            // 
            this.tBox.BackColor = System.Drawing.Color.White;
            this.tBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tBox.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.tBox.Location = new System.Drawing.Point(0, 0);
            this.tBox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tBox.Name = "tBox";
            this.tBox.Size = new System.Drawing.Size(522, 113);
            this.tBox.TabIndex = 5;
            this.tBox.Load += new System.EventHandler(this.tweetBox1_Load);
            // 
            // TweetList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(522, 576);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.TopMostCheck);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "TweetList";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "にこ ついーと";
            this.TransparencyKey = System.Drawing.Color.Gray;
            this.Activated += new System.EventHandler(this.TweetListActivated);
            this.Deactivate += new System.EventHandler(this.TweetListDeactivate);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TweetListFormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.TweetList_FormClosed);
            this.Load += new System.EventHandler(this.TweetList_Load);
            this.Shown += new System.EventHandler(this.TweetListShown);
            this.ClientSizeChanged += new System.EventHandler(this.TweetList_ClientSizeChanged);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TweetListKeyDown);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// あなたのアカウントでログインするツイッター
        /// </summary>
        public bool TwitterLogin()
        {
            // ユーザー設定を取得する
            var userSetting = NicoTweet.Properties.Settings.Default;

            // Stays true when a token is already stored. Only a non-OK result from the login
            // dialog turns it false.
            bool ret = true;
            // アクセストークンキーが登録されていない場合、ログインボックスから認証等行う
            if (String.IsNullOrEmpty((string) userSetting["AccessToken"]))
            {
                // コンストラクタの作成
                var logInBox = new LogInBox();
                // 認証ダイアログボックスを起動する
                if (logInBox.ShowDialog() != DialogResult.OK)
                {
                    ret = false;
                }

                if (logInBox.DialogResult == DialogResult.OK)
                {
                    // Fills the shared token object and saves the pair plus the user ID in
                    // application settings, so the next start takes the stored-token branch and
                    // skips the dialog.
                    accessToken.AccessToken = logInBox.ret.Token;
                    accessToken.AccessTokenSecret = logInBox.ret.TokenSecret;
                    accessToken.ConsumerKey = ConsumerKey;
                    accessToken.ConsumerSecret = ConsumerSecretKey;
                    AccessTokens = logInBox.ret.Token;
                    AccessTokenSecret = logInBox.ret.TokenSecret;

                    //取得したアクセストークンキーとアプリケーション設定に保存を行う。
                    userSetting["AccessToken"] = logInBox.ret.Token;
                    userSetting["AccessTokenSecret"] = logInBox.ret.TokenSecret;
                    userSetting["UserId"] = logInBox.ret.UserId.ToString();
                    userSetting.Save();
                    UserID = logInBox.ret.UserId.ToString();
                }
                // The dialog is disposed on both outcomes.
                logInBox.Dispose();
            }
            else
            {
                // アクセストークンキーが登録されている場合、アプリケーション設定からトークンを取得する
                accessToken.AccessToken = userSetting["AccessToken"].ToString();
                accessToken.AccessTokenSecret = userSetting["AccessTokenSecret"].ToString();
                accessToken.ConsumerKey = ConsumerKey;
                accessToken.ConsumerSecret = ConsumerSecretKey;
                AccessTokens = accessToken.AccessToken;
                AccessTokenSecret = accessToken.AccessTokenSecret;
                // The dialog branch saved UserId as a string, so it is read back as text here.
                UserID = userSetting["UserId"].ToString();
            }
            return ret;
        }


        #region ツイートタブ

        /// <summary>
        /// ユーザーの設定したタブを追加する。
        /// HomeTimeLine, mensionなど。
        /// </summary>
        /// <param name="tabName">タブに表示するタブの名称</param>
        /// <param name="type">ユーザー登録先のタブ種別</param>
        public void TweetTabAdd(string tabName, TweetTabType type)
        {
            // The page Name equals its display text. The View menu toggles later find and remove
            // pages by this Name, so it acts as the tab's identity.
            var tp = new TabPage();
            tp.Text = tabName;
            tp.Name = tabName;
            var tweetTab = new TweetListTab();
            // CoreObjectからListTabへの追随を作成する
            type.ParentTab = tweetTab;
            // The link runs both ways: the tab type reaches its view through ParentTab and the
            // view reaches the type through CoreObject. This lets the fetch on the background
            // thread fill this view.
            tweetTab.CoreObject = type;
            tweetTab.CoreObject.TabName = tabName;

            tp.Controls.Add(tweetTab);
            tabControl1.Controls.Add(tp);
            tweetTab.Dock = DockStyle.Fill;

            // All tabs share IconList, so an icon added while filling one tab is also available to
            // the others.
            tweetTab.TimeLine.LargeImageList = IconList;
            tweetTab.TimeLine.SmallImageList = IconList;

            // Both kinds of direct-message tab get the DM context menu; every other tab type gets
            // the tweet menu.
            if (type.Type == TabTypes.DirectMessage || type.Type == TabTypes.SentDirectMessage)
            {
                tweetTab.TimeLine.ContextMenuStrip = tweetTab.DirectMessageMenu;
            }
            else
            {
                tweetTab.TimeLine.ContextMenuStrip = tweetTab.TweetMenu;
            }

            TabSettingClass settings;
            // 設定がない場合には、ファイルからタブの設定を読み込む。
            if ((File.Exists(TabSettingFilePath) && TabSettings.Search(tabName) != -1))
            {
                // Saved settings are used only when the settings file exists and holds an entry
                // with exactly this tab name; Search returns -1 otherwise. The saved
                // TweetForeColor is applied as pictureBox1's background.
                settings = TabSettings.Get(TabSettings.Search(tabName));
                tweetTab.pictureBox1.BackColor = settings.TweetForeColor;
            }
            else
            {
                // Defaults are built from ProgramSettings with a transparent back color. This new
                // object is not added to TabSettings here.
                settings = new TabSettingClass(ProgramSettings.DefaultFont, ProgramSettings.DefaultForeColor, Color.Transparent, true, ProgramSettings.AutoTweetCheckEnabled, tabName);
            }
            tweetTab.TweetSettings = settings;
            // The polling timer follows the global auto-check option, not the per-tab settings
            // object.
            if (ProgramSettings.AutoTweetCheckEnabled)
            {
                tweetTab.UpdateTimer.Enabled = true;
            }
            else
            {
                tweetTab.UpdateTimer.Enabled = false;
            }

            // The option is in minutes and is converted to milliseconds: 1.5 becomes 90000 ms and
            // 5 becomes 300000 ms.
            tweetTab.UpdateTimer.Interval = (int) (ProgramSettings.AutoTweetCheckInterval*60000);
            //画面描画
            tabControl1.Refresh();
            //追加したタブを表示します
            tabControl1.SelectTab(tabControl1.TabPages.Count - 1);
            // データの取得
            var thread = new System.Threading.Thread(tweetTab.CoreObject.GetTimeLine);
            // The timeline is fetched on a new thread. The tab is already added and selected
            // before any data arrives.
            thread.Start();
        }

        /// <summary>
        /// ユーザー一覧のタブを追加する。
        /// すれ違い, 送信フォロワー一覧
        /// </summary>
        /// <param name="tabName">タブに表示するタブの名称</param>
        /// <param name="type">ユーザー登録先のタブ種別</param>
        public void UserTabAdd(string tabName, UserListTabType type)
        {
            var tp = new TabPage();
            tp.Text = tabName;
            tp.Name = tabName;
            // Same two-way link as in TweetTabAdd, here between a UserListTab view and its
            // user-list type.
            var userTab = new UserListTab();
            // CoreObjectからListTabへの追随を作成する
            type.ParentTab = userTab;
            userTab.CoreObject = type;
            userTab.CoreObject.TabName = tabName;

            tp.Controls.Add(userTab);
            tabControl1.Controls.Add(tp);
            userTab.Dock = DockStyle.Fill;
            // User tabs draw their avatars from the same shared IconList.
            userTab.Users.LargeImageList = IconList;
            userTab.Users.SmallImageList = IconList;
            //画面描画
            tabControl1.Refresh();
            //追加したタブを表示します
            tabControl1.SelectTab(tabControl1.TabPages.Count - 1);
            // データの取得
            var thread = new System.Threading.Thread(userTab.CoreObject.GetUserList);
            // The close button is disabled while the fetch thread starts and re-enabled in
            // finally. Thread.Start returns as soon as the thread is launched, so the button comes
            // back right away, and a start failure is logged instead of thrown.
            try
            {
                userTab.TabClose.Enabled = false;
                thread.Start();
            }
            catch (Exception exception)
            {
                Utility.PrintLog("log.log", exception.Message);
            }
            finally
            {
                userTab.TabClose.Enabled = true;
            }
        }

        /// <summary>
        /// ユーザーの購読しているリストを表示するタブを追加する。
        /// </summary>
        /// <param name="tabName"></param>
        /// <param name="type"></param>
        public void ListTabAdd(string tabName, ListTabType type)
        {
            var tp = new TabPage();
            tp.Text = tabName;
            tp.Name = tabName;

            // List tabs use a FollowByLists view, wired to its type the same way as the other tab
            // kinds.
            FollowByLists listsTab = new FollowByLists();
            // CoreObjectからListTabへの追随を作成する
            type.ParentTab = listsTab;
            listsTab.CoreObject = type;
            listsTab.CoreObject.TabName = tabName;

            tp.Controls.Add(listsTab);
            tabControl1.Controls.Add(tp);
            listsTab.Dock = DockStyle.Fill;
            listsTab.Lists.LargeImageList = IconList;
            listsTab.Lists.SmallImageList = IconList;
            //画面描画
            tabControl1.Refresh();
            //追加したタブを表示します
            tabControl1.SelectTab(tabControl1.TabPages.Count - 1);

            // Lists are fetched on a separate thread, and this method has no error handling around
            // the start.
            var thread = new System.Threading.Thread(listsTab.CoreObject.GetLists);
            thread.Start();
        }

        /// <summary>
        /// つぶやく
        /// </summary>
        /// <param name="text"></param>
        public bool PostTweet(string text)
        {
            // Returns true only when Twitterizer reports RequestResult.Success. Any other result
            // gives false, and exceptions from the call reach the caller.
            var ret = TwitterStatus.Update(accessToken, text);
            if (ret.Result == RequestResult.Success)
                return true;
            return false;
        }

        /// <summary>
        /// ユーザーIDのユーザー情報を取得する
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public TwitterUser GetUserInfomation(string id)
        {
            // Looks up the account held in UserID and returns the response object, which the
            // caller hands to UserInfo.
            var ret = TwitterUser.Show(accessToken, decimal.Parse(UserID));
            return ret.ResponseObject;
        }

        #endregion

        #region フォームイベント

        /// <summary>
        /// ツイート一覧が閉じる際のイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TweetListFormClosing(object sender, FormClosingEventArgs e)
        {
            // Both settings files are written before anything is disposed, so options and tab
            // settings changed in this session are kept.
            Utility.SaveToBinaryFile(ProgramSettings, SettingFilePath);
            Utility.SaveTabSettings(TabSettings, TabSettingFilePath);
            // メインパネル画面を閉じる
            if (MainTweetPanel != null)
            {
                // MainForm is a separate top-level window, so it is disposed here together with
                // this form.
                MainTweetPanel.Dispose();
            }
            Dispose();
        }

        /// <summary>
        /// キーの制御
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TweetListKeyDown(object sender, KeyEventArgs e)
        {
        }

        private void ユーザー情報ToolStripMenuItemClick(object sender, EventArgs e)
        {
            // Any exception from the lookup or from opening the window is shown as exhausted API
            // calls and logged to log.log.
            try
            {
                var user = GetUserInfomation(UserID);
                var form = new UserInfo(user, accessToken, this);
                form.Show();
            }
            catch (Exception exception)
            {
                var msg = new MessageWindow("ツイッターのAPI使用残高がありません");
                msg.Show();
                Utility.PrintLog("log.log", exception.Message);
            }
        }

        private void バージョン情報AToolStripMenuItemClick(object sender, EventArgs e)
        {
            var vinfo = new VersionInfo(this);
            vinfo.Show();
        }

        #endregion

        private void TweetList_Load(object sender, EventArgs e)
        {
            // The API counter in the status bar is filled at load time, before Shown creates the
            // tabs.
            GetUserStatus();
        }

        /// <summary>
        /// 「終了Xメニュー」をクリック時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 終了XToolStripMenuItemClick(object sender, EventArgs e)
        {
            Close();
        }

        #region ユーザー情報取得関数

        /// <summary>
        /// API残高を残り回数/総回数でステータスバーに表示する
        /// </summary>
        public void GetUserStatus()
        {
            TwitterResponse<TwitterRateLimitStatus> user;
            try
            {
                user = TwitterRateLimitStatus.GetStatus(accessToken);
                // Shows remaining calls over the hourly limit; for example, 320 left of 350 reads
                // "API: 320/350". On any exception the label keeps its previous text and a message
                // window opens.
                toolStripStatusLabel1.Text = "API: " + user.ResponseObject.RemainingHits + "/" + user.ResponseObject.HourlyLimit;
            }
            catch (Exception exception)
            {
                var msg = new MessageWindow("ツイッターのAPI使用残高がありません");
                msg.Show();
                Utility.PrintLog("log.log", exception.Message);
            }
        }
        #endregion

        private void ホームタイムラインToolStripMenuItemClick(object sender, EventArgs e)
        {
            // The check mark mirrors whether the tab exists. Unchecking stops each matching tab's
            // timer and removes it; checking creates the tab again. The name compared here must
            // equal the one passed to TweetTabAdd.
            if (ホームタイムラインToolStripMenuItem.Checked)
            {
                ホームタイムラインToolStripMenuItem.Checked = false;
                foreach (TabPage page in tabControl1.TabPages)
                {
                    // The timer is stopped before removal, so the removed view does not keep
                    // polling after it is disposed.
                    if (page.Name == "ホームタイムライン")
                    {
                        ((TweetListTab) page.Controls[0]).UpdateTimer.Enabled = false;
                        tabControl1.TabPages.Remove(page);
                        page.Dispose();
                    }
                }
            }
            else
            {
                ホームタイムラインToolStripMenuItem.Checked = true;
                var homeTab = new TweetTabType(TabTypes.HomeTimeLine);
                homeTab.Token = accessToken;
                TweetTabAdd("ホームタイムライン", homeTab);
            }
        }

        private void メッセージToolStripMenuItemClick(object sender, EventArgs e)
        {
            if (メッセージToolStripMenuItem.Checked)
            {
                メッセージToolStripMenuItem.Checked = false;
                foreach (TabPage page in tabControl1.TabPages)
                {
                    // Must match the name TweetListShown gives the mention tab.
                    if (page.Name == "@メッセージ")
                    {
                        ((TweetListTab) page.Controls[0]).UpdateTimer.Enabled = false;
                        tabControl1.TabPages.Remove(page);
                        page.Dispose();
                    }
                }
            }
            else
            {
                メッセージToolStripMenuItem.Checked = true;
                var mentionTab = new TweetTabType(TabTypes.Mention);
                mentionTab.Token = accessToken;
                TweetTabAdd("@メッセージ", mentionTab);
            }
        }

        private void ダイレクトメッセージToolStripMenuItemClick(object sender, EventArgs e)
        {
            if (ダイレクトメッセージToolStripMenuItem.Checked)
            {
                ダイレクトメッセージToolStripMenuItem.Checked = false;
                foreach (TabPage page in tabControl1.TabPages)
                {
                    // Same toggle pattern, keyed by the received-DM tab name.
                    if (page.Name == "受信したダイレクトメッセージ")
                    {
                        ((TweetListTab) page.Controls[0]).UpdateTimer.Enabled = false;
                        tabControl1.TabPages.Remove(page);
                        page.Dispose();
                    }
                }
            }
            else
            {
                ダイレクトメッセージToolStripMenuItem.Checked = true;
                var homeTab = new TweetTabType(TabTypes.DirectMessage);
                homeTab.Token = accessToken;
                TweetTabAdd("受信したダイレクトメッセージ", homeTab);
            }
        }

        private void お気に入りToolStripMenuItemClick(object sender, EventArgs e)
        {
            if (お気に入りToolStripMenuItem.Checked)
            {
                お気に入りToolStripMenuItem.Checked = false;
                foreach (TabPage page in tabControl1.TabPages)
                {
                    // Same toggle pattern for the favourites tab. This item starts unchecked
                    // because no favourites tab exists at start.
                    if (page.Name == "お気に入り")
                    {
                        ((TweetListTab) page.Controls[0]).UpdateTimer.Enabled = false;
                        tabControl1.TabPages.Remove(page);
                        page.Dispose();
                    }
                }
            }
            else
            {
                お気に入りToolStripMenuItem.Checked = true;
                var homeTab = new TweetTabType(TabTypes.Favorite);
                homeTab.Token = accessToken;
                TweetTabAdd("お気に入り", homeTab);
            }
        }


        /// <summary>
        /// 最前面チェックボックスの切り替え処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TopMostCheckCheckedChanged(object sender, EventArgs e)
        {
            // Checking raises both this form and MainForm, and unchecking lowers both again.
            if (TopMostCheck.Checked)
            {
                TopMost = true;
                MainTweetPanel.TopMost = true;
            }
            else
            {
                TopMost = false;
                MainTweetPanel.TopMost = false;
            }
        }

        public string GetUserName()
        {
            TwitterResponse<TwitterUser> user;
            try
            {
                // Each call makes a user lookup request. On any exception, or a failed lookup with
                // no user, the error is logged and an empty string is returned, so callers get an
                // empty name rather than an exception.
                user = TwitterUser.Show(accessToken, decimal.Parse(UserID));
                return user.ResponseObject.ScreenName;
            }
            catch (Exception exception)
            {
                Utility.PrintLog("log.log", exception.Message);
                return "";
            }
        }

        #region 購読リスト関係

        private ToolStripMenuItem GetNewToolStripMenuItem(string ItemName, bool flg)
        {
            var newitem = new ToolStripMenuItem(ItemName);
            // flg selects the click handler. True opens the item text as one of the user's own
            // lists; false treats the text as a "list / owner" membership entry.
            if (flg)
            {
                newitem.Click += ListNameClick;
            }
            else
            {
                newitem.Click += MembershipsListNameClick;
            }
            return newitem;
        }

        private void ListNameClick(object sender, EventArgs e)
        {
            // The item text is the list name, so changing how the text is built changes which list
            // is looked up.
            UserListAdd(((ToolStripMenuItem) sender).Text);
        }

        private void MembershipsListNameClick(object sender, EventArgs e)
        {
            // The text is passed on whole, in the "list / owner" form that UserMembershipsListAdd
            // splits.
            UserMembershipsListAdd(((ToolStripMenuItem) sender).Text);
        }

        /// <summary>
        /// 購読しているユーザーリストを取得
        /// </summary>
        public void GetLists()
        {
            TwitterResponse<TwitterListCollection> list;
            TwitterResponse<TwitterListCollection> memberships;
            TwitterResponse<TwitterListCollection> subscriptions;
            try
            {
                // あなたが購読しているリスト情報の取得
                list = TwitterList.GetLists(accessToken, GetUserName());
                // With no own lists, a placeholder item is added; memberships and subscriptions
                // are still fetched.
                if (list.ResponseObject.Count == 0)
                {
                    リストToolStripMenuItem.DropDownItems.Add("リストはありません");
                }
                else
                {
                    foreach (TwitterList twitterList in list.ResponseObject)
                    {
                        ToolStripMenuItem newListItem = GetNewToolStripMenuItem(twitterList.Name, true);
                        // Each menu item shows the list owner's icon, loaded from the file path
                        // that Utility.GetUserIcon returns.
                        newListItem.Image = Image.FromFile(Utility.GetUserIcon(twitterList.User.ProfileImageLocation));
                        リストToolStripMenuItem.DropDownItems.Add(newListItem);
                    }
                }

                // あなたが登録されているリスト情報を取得
                memberships = TwitterList.GetMemberships(accessToken, GetUserName());
                // Membership items are labelled "list / owner", for example "news / someone".
                // UserMembershipsListAdd splits that label again. An empty result adds a
                // placeholder, and subscriptions are still fetched.
                if (memberships.ResponseObject.Count == 0)
                {
                    あなたが登録されているリストToolStripMenuItem.DropDownItems.Add("リストはありません");
                }
                else
                {
                    foreach (TwitterList twitterList in memberships.ResponseObject)
                    {
                        ToolStripMenuItem newMembershipsItem = GetNewToolStripMenuItem(twitterList.Name + " / " + twitterList.User.ScreenName, false);
                        newMembershipsItem.Image = Image.FromFile(Utility.GetUserIcon(twitterList.User.ProfileImageLocation));
                        あなたが登録されているリストToolStripMenuItem.DropDownItems.Add(newMembershipsItem);
                    }
                }

                // あなたが登録されているあなたの購読リストを取得
                subscriptions = TwitterList.GetSubscriptions(accessToken, GetUserName());
                // Subscribed lists go under the same menu as the user's own lists, but they use
                // the membership click handler.
                if (subscriptions.ResponseObject.Count == 0)
                {
                    return;
                }
                else
                {
                    foreach (TwitterList twitterList in subscriptions.ResponseObject)
                    {
                        ToolStripMenuItem newSubscriptionsItem = GetNewToolStripMenuItem(twitterList.Name + " / " + twitterList.User.ScreenName, false);
                        newSubscriptionsItem.Image = Image.FromFile(Utility.GetUserIcon(twitterList.User.ProfileImageLocation));
                        リストToolStripMenuItem.DropDownItems.Add(newSubscriptionsItem);
                    }
                }
            }
            catch (Exception exception)
            {
                // A failure part way through keeps the items already added and is only logged.
                Utility.PrintLog("log.log", exception.Message);
            }

            list = null;
            memberships = null;
            subscriptions = null;

            // The responses are released and a full collection over all generations is forced.
            GC.Collect(GC.MaxGeneration);
        }

        public void UserListAdd(string ListName)
        {
            // -1 means "not found". The first list whose name equals ListName wins, and no tab is
            // added when none matches.
            long listId = -1;
            // あなたが購読しているリスト情報の取得
            TwitterResponse<TwitterListCollection> list = TwitterList.GetLists(accessToken, GetUserName());
            foreach (TwitterList twitterList in list.ResponseObject)
            {
                if (twitterList.Name == ListName)
                {
                    listId = twitterList.Id;
                    break;
                }
            }

            if (listId != -1)
            {
                var UserList = new TweetTabType(TabTypes.UserList);
                UserList.Token = accessToken;
                // Option carries the list ID as a long in slot 0 and the account's screen name in
                // slot 1.
                UserList.Option = new object[2];
                ((object[]) UserList.Option)[0] = listId;
                ((object[]) UserList.Option)[1] = GetUserName();
                TweetTabAdd(ListName, UserList);
            }
        }

        public void UserMembershipsListAdd(string ListName)
        {
            // あなたが購読しているリスト情報の取得
            TwitterResponse<TwitterListCollection> list = TwitterList.GetMemberships(accessToken, GetUserName());
            foreach (TwitterList twitterList in TwitterList.GetSubscriptions(accessToken, GetUserName()).ResponseObject) list.ResponseObject.Add(twitterList);
            string listId = "";
            // "news / someone" splits into ["news", "someone"]. Only the list part is compared, so
            // two memberships with the same list name from different owners resolve to the first
            // one returned.
            string[] names = Regex.Split(ListName, " / ");

            foreach (TwitterList twitterList in list.ResponseObject)
            {
                if (twitterList.Name == names[0])
                {
                    listId = twitterList.Id.ToString();
                    break;
                }
            }

            // An empty string means "not found". Here the ID is stored as a string, unlike the
            // long in UserListAdd, and the owner comes from the split label.
            if (listId != "")
            {
                var UserList = new TweetTabType(TabTypes.FollowingToMeList);
                UserList.Token = accessToken;
                UserList.Option = new object[2];
                ((object[]) UserList.Option)[0] = listId;
                ((object[]) UserList.Option)[1] = names[1];
                TweetTabAdd(ListName, UserList);
            }
        }
        #endregion

        /// <summary>
        /// TweetBoxを分離表示するメソッド
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TweetBoxを表示するToolStripMenuItemClick(object sender, EventArgs e)
        {
            // The check mark means the box is currently detached: a click while checked reattaches
            // it, and a click while unchecked detaches it. tBoxSeparation sets the check and
            // SeparationTweetBoxDelete clears it.
            if (tweetBoxを表示するToolStripMenuItem.Checked)
            {
                tBoxIntegration();
            }
            else if (tweetBoxを表示するToolStripMenuItem.Checked == false)
            {
                tBoxSeparation();
            }
        }

        private void あなたのリツイートToolStripMenuItemClick(object sender, EventArgs e)
        {
            // These three retweet views are not toggles: each click adds another tab, even when
            // one with the same name already exists.
            var myRTerTab = new TweetTabType(TabTypes.RetweetedByMe);
            myRTerTab.Token = accessToken;
            TweetTabAdd("あなたのリツイート", myRTerTab);
        }

        private void リツイートされたあなたのツイートToolStripMenuItemClick(object sender, EventArgs e)
        {
            var myRTedTab = new TweetTabType(TabTypes.RetweetedOfMe);
            myRTedTab.Token = accessToken;
            TweetTabAdd("リツイートされたあなたのツイート", myRTedTab);
        }

        private void みんなのリツイートToolStripMenuItemClick(object sender, EventArgs e)
        {
            var justRTTab = new TweetTabType(TabTypes.RetweetedToMe);
            justRTTab.Token = accessToken;
            TweetTabAdd("みんなのリツイート", justRTTab);
        }

        private void オプションOToolStripMenuItemClick(object sender, EventArgs e)
        {
            // The dialog gets the current settings and returns an edited object in ret, which
            // replaces ProgramSettings only on OK.
            var dset = new DetailSettings(ProgramSettings, MainTweetPanel, this);
            if (dset.ShowDialog() == DialogResult.OK)
            {
                ProgramSettings = dset.ret;
                // Existing timeline tabs get the new auto-check state and interval at once.
                SetUpdateTimer();

                MainTweetPanel.Location = ProgramSettings.PanelLocation;
                MainTweetPanel.Size = ProgramSettings.PanelSize;
                MainTweetPanel.panel1.Location = new Point(0, 0);
                MainTweetPanel.panel1.Size = MainTweetPanel.Size;
                MainTweetPanel.panel1.Dock = DockStyle.Fill;
                MainTweetPanel.PanelHeight = ProgramSettings.PanelSize.Height;
            }
            // Runs after either dialog result: MainForm is cleared, its Worker array is resized to
            // OnceVisibleTweetNum slots (20 gives 20 threads' worth of slots), and the settings
            // are saved.
            MainTweetPanel.Clear();
            int setsize = int.Parse(ProgramSettings.OnceVisibleTweetNum.ToString());
            MainTweetPanel.Worker = new Thread[setsize];

            Utility.SaveToBinaryFile(ProgramSettings, SettingFilePath);

            dset.Dispose();
        }

        /// <summary>
        /// 自動更新タイマーの更新を行う
        /// </summary>
        private void SetUpdateTimer()
        {
            // An exact type match, so only TweetListTab pages are touched. Each page is expected
            // to hold its view as Controls[0].
            foreach (TabPage page in tabControl1.TabPages)
            {
                // タブの種別がListTabであるかどうか確認する
                if (page.Controls[0].GetType() == typeof (TweetListTab))
                {
                    ((TweetListTab) page.Controls[0]).UpdateTimer.Enabled = ProgramSettings.AutoTweetCheckEnabled;
                    ((TweetListTab) page.Controls[0]).UpdateTimer.Interval = (int) (ProgramSettings.AutoTweetCheckInterval*60000);
                }
            }
        }

        /// <summary>
        /// 画像のアップロードを行い、成功した際には画像のURLを返す
        /// </summary>
        /// <param name="path">画像ファイルのパス</param>
        /// <param name="tweetComment">ツイート内容</param>
        /// <returns>画像のURL</returns>
        public string PictureUpload(string path, string tweetComment)
        {
            //いったんメモリーストリームの読み込み
            //※これをしないとFileStreamのまま送信することになるのでParameterで正しくデータが送信されない
            string contenttype = "image/jpeg";
            // The whole file is read into memory so the helper receives bytes rather than a
            // stream. The content type is always sent as image/jpeg, whatever the file's format.
            byte[] fileBytesV;
            using (var myFsV = new FileStream(path, FileMode.Open))
            {
                fileBytesV = new byte[myFsV.Length];
                myFsV.Read(fileBytesV, 0, (int) myFsV.Length);
            }

            TwitterUtils utils = new TwitterUtils();
            
            // Returns whatever URL string the helper produces for the uploaded picture.
            return utils.PostPictureToTwitpic(fileBytesV, path, tweetComment, ConsumerKey, ConsumerSecretKey, AccessTokens, AccessTokenSecret, TwitpicKey, contenttype);
        }

        /// <summary>
        /// 送信したダイレクトメッセージ管理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 送信したダイレクトメッセージToolStripMenuItemClick(object sender, EventArgs e)
        {
            // Same toggle pattern as the other View items, keyed by the sent-DM tab name.
            if (送信したダイレクトメッセージToolStripMenuItem.Checked)
            {
                送信したダイレクトメッセージToolStripMenuItem.Checked = false;
                foreach (TabPage page in tabControl1.TabPages)
                {
                    if (page.Name == "送信したダイレクトメッセージ")
                    {
                        ((TweetListTab) page.Controls[0]).UpdateTimer.Enabled = false;
                        tabControl1.TabPages.Remove(page);
                        page.Dispose();
                    }
                }
            }
            else
            {
                送信したダイレクトメッセージToolStripMenuItem.Checked = true;
                var homeTab = new TweetTabType(TabTypes.SentDirectMessage);
                homeTab.Token = accessToken;
                TweetTabAdd("送信したダイレクトメッセージ", homeTab);
            }
        }

        /// <summary>
        /// アップデートの確認メソッド
        /// </summary>
        /// <param name="VisibleFlg">成功失敗時のダイアログ表示メッセージ　trueならメッセージを表示する</param>
        private void UpdateCheck(bool VisibleFlg)
        {
            // VisibleFlg is passed through unchanged. The Help menu command uses true so the
            // outcome is shown, and startup uses false.
            UpdateChecker check = new UpdateChecker("にこついーと", 1.50, VisibleFlg, this);

            check.UpdateChecking();
        }

        /// <summary>
        /// ヘルプ→アップデート確認の動作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void アップデートの確認ToolStripMenuItemClick(object sender, EventArgs e)
        {
            UpdateCheck(true);
        }

        /// <summary>
        /// ログアウト処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ログアウトするLToolStripMenuItemClick(object sender, EventArgs e)
        {
            var userSetting = NicoTweet.Properties.Settings.Default;
            // Reset clears the stored token, so the new process finds no AccessToken and shows the
            // login dialog.
            userSetting.Reset();

            // 再起動
            string proc = Path.Combine(Application.StartupPath, this.ProductName + ".exe");
            // The new instance is started from the program's own folder plus ProductName.exe
            // before this one closes, whatever the working directory is.
            System.Diagnostics.Process.Start(proc);
            this.Close();
        }

        /// <summary>
        /// フォーム表示直後の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TweetListShown(object sender, EventArgs e)
        {
            // Default tabs are created once the form is visible. They match the three View items
            // the designer marks as checked, so those toggles start in step with the tabs. The
            // list menus are filled afterwards, and the first tab is selected again because each
            // TweetTabAdd selects the tab it just added.
            var homeTab = new TweetTabType(TabTypes.HomeTimeLine);
            homeTab.Token = accessToken;
            TweetTabAdd("ホームタイムライン", homeTab);

            var mentionTab = new TweetTabType(TabTypes.Mention);
            mentionTab.Token = accessToken;
            TweetTabAdd("@メッセージ", mentionTab);

            var dmTab = new TweetTabType(TabTypes.DirectMessage);
            dmTab.Token = accessToken;
            TweetTabAdd("受信したダイレクトメッセージ", dmTab);

            // ユーザーリストの取得
            GetLists();

            // デフォルトのタブを「ホームタイムライン」に切り替える
            tabControl1.SelectTab(0);
        }

        /// <summary>
        /// 非アクティブ時の透明処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void このウィンドウの透明化ToolStripMenuItemClick(object sender, EventArgs e)
        {
            // This only flips the check mark; the Activated and Deactivate handlers apply the
            // effect.
            if (このウィンドウの透明化ToolStripMenuItem.Checked)
            {
                このウィンドウの透明化ToolStripMenuItem.Checked = false;
            }
            else if (このウィンドウの透明化ToolStripMenuItem.Checked == false)
            {
                このウィンドウの透明化ToolStripMenuItem.Checked = true;
            }
        }

        private void TweetListActivated(object sender, EventArgs e)
        {
            if (このウィンドウの透明化ToolStripMenuItem.Checked)
            {
                // When active, the Snow back color differs from the Gray key, so no background
                // area is see-through.
                BackColor = Color.Snow;
                TransparencyKey = Color.Gray;
            }
        }

        private void TweetListDeactivate(object sender, EventArgs e)
        {
            if (このウィンドウの透明化ToolStripMenuItem.Checked)
            {
                // When inactive, the back color and the key are both White, so uncovered
                // background stays see-through until the form is activated again.
                BackColor = Color.White;
                TransparencyKey = Color.White;
            }
        }

        private void ユーザーの検索ToolStripMenuItemClick(object sender, EventArgs e)
        {
            var uSeach = new UserSeacher();
            // The typed text is passed as a screen name, and the dialog is disposed on both
            // outcomes.
            if (uSeach.ShowDialog() == DialogResult.OK)
            {
                SeachUser(uSeach.textBox1.Text);
            }
            uSeach.Dispose();
        }

        public void SeachUser(string uId)
        {
            try
            {
                // The string overload looks the user up by screen name. Any exception, including a
                // user that does not exist, is logged and shown as one message.
                var searchedUser = TwitterUser.Show(accessToken, uId);
                var userInfo = new UserInfo(searchedUser.ResponseObject, accessToken, this);
                userInfo.Show();
            }
            catch (Exception exception)
            {
                //ユーザー検索を行ったがSeach結果が存在しなかった場合
                Utility.PrintLog("log.log", exception.Message);
                var errorMessageWindow = new MessageWindow("ユーザーが存在していないか、Twitterサーバからの応答がありませんでした");
                errorMessageWindow.Show();
            }
        }

        private void リストToolStripMenuItemClick(object sender, EventArgs e)
        {
        }

        private void TwitterフレンドToolStripMenuItemClick(object sender, EventArgs e)
        {
        }

        private void フォローしているToolStripMenuItemClick(object sender, EventArgs e)
        {
            // Option holds the ID text and the screen name. The screen name also builds the tab
            // title, so an empty name from a failed lookup leaves only the suffix as the title.
            var followingUserTab = new UserListTabType(TabTypes.Follows);
            followingUserTab.Token = accessToken;
            followingUserTab.Option = new object[2];
            ((object[]) followingUserTab.Option)[0] = UserID;
            ((object[]) followingUserTab.Option)[1] = GetUserName();
            UserTabAdd(((object[]) followingUserTab.Option)[1] + "がフォローしているユーザー", followingUserTab);
        }

        private void フォローされているToolStripMenuItemClick(object sender, EventArgs e)
        {
            // Same layout as the following tab, with the followers type and a different title
            // suffix.
            var followedUserTab = new UserListTabType(TabTypes.Followers);
            followedUserTab.Token = accessToken;
            followedUserTab.Option = new object[2];
            ((object[]) followedUserTab.Option)[0] = UserID;
            ((object[]) followedUserTab.Option)[1] = GetUserName();
            UserTabAdd(((object[]) followedUserTab.Option)[1] + "をフォローしているユーザー", followedUserTab);
        }

        /// <summary>
        /// ツイートの検索
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ツイートの検索ToolStripMenuItemClick(object sender, EventArgs e)
        {
            var tSeach = new TweetSearcher();
            if (tSeach.ShowDialog() == DialogResult.OK)
            {
                var res = Utility.TweetSearch(tSeach.SearchQuery, accessToken, 1);
                if (res.Count != 0)
                {
                    MessageBox.Show(res.Count.ToString());
                }
            }
        }

        /// <summary>
        /// リストエディタメソッド
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void リストエディタToolStripMenuItemClick(object sender, EventArgs e)
        {
            // The screen name is fetched first; if that fails, the editor still receives the empty
            // string GetUserName returns.
            var UserName = GetUserName();

            var listEditer = new ListEdit(accessToken, UserName, this);
            listEditer.Show();
        }

        private void ツイートするToolStripMenuItemClick(object sender, EventArgs e)
        {
            tBox.textBox1.Focus();
        }

        /// <summary>
        /// 画面のリフレッシュメソッド
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 画面をリフレッシュToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Clears only MainForm; tab contents are left as they are.
            MainTweetPanel.Clear();
        }

        /// <summary>
        /// ツイート検索メソッド
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ツイート検索ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var seacher = new TweetSearcher();
            if (seacher.ShowDialog() == DialogResult.OK)
            {
                var searchTab = new TweetTabType(TabTypes.TweetSearch);
                searchTab.Token = accessToken;
                searchTab.Option = new object[1];
                ((object[]) searchTab.Option)[0] = seacher.SearchQuery;
                TweetTabAdd(seacher.SearchQuery, searchTab);
            }
            seacher.Dispose();
        }

        /// <summary>
        /// ニコニコ動画用の処理
        /// </summary>
        public void NicoVideo()
        {
        }

        /// <summary>
        /// タイムラインをリフレッシュ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void タイムラインリフレッシュToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Forwards to TimeLineRefresh, which other code can also call directly.
            TimeLineRefresh();
        }

        public void TimeLineRefresh()
        {
            // Icons are shared, so they are dropped once for all tabs before each timeline tab is
            // emptied and refetched.
            IconList.Images.Clear();
            // Each timeline tab is cleared, FirstExecution is set to true, and GetTimeLine is
            // called on the calling thread rather than on a new thread as in TweetTabAdd. User and
            // list tabs are skipped.
            foreach (TabPage tp in tabControl1.TabPages)
            {
                // タブの種別がListTabであるかどうか確認する
                if (tp.Controls[0].GetType() == typeof (TweetListTab))
                {
                    ((TweetListTab) tp.Controls[0]).TimeLine.Items.Clear();
                    ((TweetListTab) tp.Controls[0]).CoreObject.FirstExecution = true;
                    ((TweetListTab) tp.Controls[0]).CoreObject.GetTimeLine();
                }
            }
            // A full collection is forced after the old items and icons are released.
            GC.Collect(GC.MaxGeneration);
        }

        private void TweetList_ClientSizeChanged(object sender, EventArgs e)
        {
        }

        private void tweetBox1_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// フォームが閉じた後に実行される処理をここへ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TweetList_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The icon cache is removed after the form has closed.
            IconCashDelete();
        }

        /// <summary>
        /// アイコンキャッシュフォルダを削除する。
        /// </summary>
        private void IconCashDelete()
        {
            // Only files directly in %TEMP%\NicoTweet\ are deleted; subfolders and the folder
            // itself are left.
            var tmpPath = Path.Combine(Environment.GetEnvironmentVariable("TEMP"), "NicoTweet") + Path.DirectorySeparatorChar;
            if (Directory.Exists(tmpPath))
            {
                foreach (var fileName in Directory.GetFiles(tmpPath))
                {
                    // Each file is deleted on its own, and any exception, such as a file still in
                    // use, is swallowed so the remaining files are still tried.
                    try
                    {
                        File.Delete(fileName);
                    }
                    catch (FileNotFoundException)
                    {
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// TweetBoxを分離する
        /// </summary>
        public void tBoxSeparation()
        {
            // 元のツイートボックスを破壊する
            if (tBox != null)
            {
                // The docked box is disposed and its current splitter height saved only if the box
                // still exists, so a second call keeps the height saved earlier.
                tBox.Dispose();
                tBox = null;
                SplitterDistanceNum = splitContainer1.SplitterDistance;
            }
            // Moving the splitter to the container's full height collapses the lower panel, so the
            // tabs fill the window.
            splitContainer1.SplitterDistance = splitContainer1.Size.Height;

            // 新しいツイートボックスを作る
            SeparationTweetBox = new TweetBoxSeparation(this);
            // A new detached window is created on every call.
            SeparationTweetBox.Show();

            // メニューのチェックを入れる
            tweetBoxを表示するToolStripMenuItem.Checked = true;
        }

        /// <summary>
        /// TweetBoxを統合する
        /// </summary>
        public void tBoxIntegration()
        {
            // 分離したツイートボックスを破棄する
            if (SeparationTweetBox != null)
            {
                // The detached window is disposed first; then a fresh docked box is built and the
                // saved splitter height restored before the box is added to the lower panel.
                SeparationTweetBox.Dispose();
                SeparationTweetBox = null;
            }
            tBox = new TweetBox(this);
            splitContainer1.SplitterDistance = SplitterDistanceNum;
            splitContainer1.Panel2.Controls.Add(tBox);
            tBox.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// 分離したフォームを削除する
        /// </summary>
        public void SeparationTweetBoxDelete()
        {
            // Drops the reference and clears the check without disposing the detached window.
            SeparationTweetBox = null;
            // メニューのチェックを外す
            tweetBoxを表示するToolStripMenuItem.Checked = false;
        }

        /// <summary>
        /// Handler wired to the search menu item, which the designer hides. The query becomes both
        /// the tab name and Option[0], so searching the same query twice gives two tabs with one
        /// name.
        /// </summary>
        private void ツイート検索ToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            var seacher = new TweetSearcher();
            if (seacher.ShowDialog() == DialogResult.OK)
            {
                var searchTab = new TweetTabType(TabTypes.TweetSearch);
                searchTab.Token = accessToken;
                searchTab.Option = new object[1];
                ((object[])searchTab.Option)[0] = seacher.SearchQuery;
                TweetTabAdd(seacher.SearchQuery, searchTab);
            }
            seacher.Dispose();
        }
    }
}
