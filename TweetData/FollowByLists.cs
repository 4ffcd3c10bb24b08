/*
 * A list panel that shows the lists the user follows, one row per list, and offers actions on the
 * selected row. AddFollowedByMeLists builds each row and can be called from any thread. Each row
 * stores "slug / owner" in column 1 and the list id in a hidden column 3. The action handlers
 * split those values back out to call TwitterList.GetList or to open a new tab. Every handler
 * expects CoreObject to be set, ParentForm to be a TweetList and Parent to be a TabPage.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Twitterizer;
using NicoTweet;
using System.IO;
using System.Text.RegularExpressions;

namespace TweetData
{
    public partial class FollowByLists : UserControl
    {
        /// <summary>
        /// Lets AddFollowedByMeLists pass itself to Invoke when it is called from a worker thread.
        /// </summary>
        private delegate void AddList(TwitterList tl);

        /// <summary>
        /// ManyUpdateClick copies this value into CoreObject's list response before it calls
        /// GetLists. Nothing in this class changes it.
        /// </summary>
        public Int32 NextCursor = -1;

        public FollowByLists()
        {
            InitializeComponent();
        }

        private void FollowByListsLoad(object sender, EventArgs e)
        {
            
        }

        private delegate void SetEnabled(bool value);
        /// <summary>
        /// フォームのEnabledをスレッドセーフに変更
        /// </summary>
        /// <param name="value"></param>
        public void EnabledChange(bool value)
        {
            // When called from a worker thread, this call re-enters itself on the UI thread
            // through Invoke and waits for it. Only the close button is toggled, not the whole
            // control.
            if (this.InvokeRequired)
            {
                SetEnabled inv = new SetEnabled(EnabledChange);
                this.Invoke(inv,value);
                return;
            }
            this.TabClose.Enabled = value;
        }

        private void DetailButtonClick(object sender, EventArgs e) //リストの詳細ボタン
        {
            if (Lists.SelectedItems.Count == 0)
                return;

            // Splitting "news / alice" gives ["news", "alice"], so names[1] is the owner's screen
            // name.
            String[] names = Regex.Split(Lists.SelectedItems[0].SubItems[1].Text, " / ");

            String listId = Lists.SelectedItems[0].SubItems[3].Text;

            // The list is looked up by owner screen name and hidden id. On any result other than
            // Success the click does nothing.
            TwitterResponse<TwitterList> result = TwitterList.GetList(this.CoreObject.Token, names[1], listId);

            if (result.Result != RequestResult.Success)
                return;

            ListDetails l = new ListDetails(result.ResponseObject, (TweetList)this.ParentForm, CoreObject.Token);
            l.ShowDialog();
        }

        /// <summary>
        /// Rows are unique by list id. If a list whose id is already in column 3 arrives again, it
        /// is ignored.
        /// </summary>
        public void AddFollowedByMeLists(TwitterList tl)   //リストを追加
        {
            if (this.InvokeRequired)
            {
                AddList method = new AddList(AddFollowedByMeLists);
                this.Invoke(method, tl);
                return;
            }

            foreach (System.Windows.Forms.ListViewItem lvi in Lists.Items)
            {
                if (tl.Id.ToString() == lvi.SubItems[3].Text)
                    return;
            }

            string[] lviItem = new string[4];

            // The returned key is also the path of the image file read below.
            String iconKey = Utility.GetUserIcon(tl.User.ProfileImageLocation);

            // Column 0 has no text because it shows only the owner icon, through ImageKey.
            lviItem[0] = "";
            lviItem[1] = tl.Slug + " / " + tl.User.ScreenName;
            lviItem[2] = tl.Description;
            lviItem[3] = tl.Id.ToString();

            //IconListに取得したアイコンがなければ追加
            if (!((TweetList)this.ParentForm).IconList.Images.Keys.Contains(iconKey))
            {
                // A failed image load is only logged. The row is still added, with an ImageKey
                // that IconList does not contain.
                try
                {
                    ((TweetList)this.ParentForm).IconList.Images.Add(iconKey, Image.FromStream(new MemoryStream(File.ReadAllBytes(iconKey))));
                }
                catch (System.IO.FileNotFoundException e)
                {
                    Utility.PrintLog("log.log", e.Message);
                }
                catch (Exception e)
                {
                    Utility.PrintLog("log.log", e.Message);
                }
            }

            System.Windows.Forms.ListViewItem item = new ListViewItem(lviItem);

            item.ImageKey = iconKey;

            Lists.Items.Add(item);

            lviItem = null;
            iconKey = null;
            item = null;
        }

        private void ManyUpdateClick(object sender, EventArgs e)
        {
            // The cursor has to be set before GetLists so that the fetch continues from it.
            this.CoreObject.ListCollect.ResponseObject.NextCursor = this.NextCursor;
            this.CoreObject.Next_Cursor = this.NextCursor;
            this.Lists.SelectedItems.Clear();
            try
            {
                // The close button is disabled during the fetch so the tab cannot be closed
                // mid-request. finally turns it back on even when the fetch throws.
                this.TabClose.Enabled = false;
                this.CoreObject.GetLists();
            }
            catch (Exception ex)
            {
                MessageWindow mw = new MessageWindow("取得時にエラーが発生しました");
                mw.Show();
                Utility.PrintLog("log.log", ex.Message);
            }
            finally
            {
                this.TabClose.Enabled = true;
            }
        }

        /// <summary>
        /// The whole tab page holding this control is removed, then its rows are cleared, the
        /// control is disposed and a full collection is forced.
        /// </summary>
        private void TabCloseClick(object sender, EventArgs e)
        {
            ((TweetList)this.ParentForm).tabControl1.TabPages.Remove((TabPage)this.Parent);
            Lists.Items.Clear();
            Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        private void ShowListTweetToolStripMenuItemClick(object sender, EventArgs e)
        {
            if (Lists.SelectedItems.Count == 0)
                return;

            String[] names = Regex.Split(Lists.SelectedItems[0].SubItems[1].Text, " / ");

            String listId = Lists.SelectedItems[0].SubItems[3].Text;

            // A row with an empty id opens no tab.
            if (listId != "")
            {
                TweetTabType listTab = new TweetTabType(TabTypes.FollowingToMeList);
                listTab.Token = this.CoreObject.Token;
                // The new tab reads the list id from Option[0] and the owner screen name from
                // Option[1]. The tab title is the "slug / owner" text.
                listTab.Option = new object[2];
                listTab.Option[0] = listId;
                listTab.Option[1] = names[1];
                ((TweetList)this.ParentForm).TweetTabAdd(Lists.SelectedItems[0].SubItems[1].Text, listTab);
            }
        }

        private void ListCreaterToolStripMenuItemClick(object sender, EventArgs e)
        {
            if (Lists.SelectedItems.Count == 0)
                return;

            String[] names = Regex.Split(Lists.SelectedItems[0].SubItems[1].Text, " / ");

            try
            {
                this.TabClose.Enabled = false;
                // The list is fetched again so its owner can be opened as a non-modal UserInfo
                // window. On a failed result nothing is shown, and exceptions are only logged.
                TwitterResponse<TwitterList> tl = TwitterList.GetList(CoreObject.Token, names[1], Lists.SelectedItems[0].SubItems[3].Text);

                if (tl.Result == RequestResult.Success)
                {
                    //ユーザ取得
                    UserInfo ui = new UserInfo(tl.ResponseObject.User, this.CoreObject.Token, (TweetList)this.ParentForm);
                    ui.Show();
                }
            }
            catch (Exception ex)
            {
                Utility.PrintLog("log.log", ex.Message);
            }
            finally
            {
                this.TabClose.Enabled = true;
            }
        }

        private void このリストの詳細ToolStripMenuItemClick(object sender, EventArgs e)
        {
            if (Lists.SelectedItems.Count == 0)
                return;

            String[] names = Regex.Split(Lists.SelectedItems[0].SubItems[1].Text, " / ");

            String listId = Lists.SelectedItems[0].SubItems[3].Text;

            // Does the same lookup and opens the same modal ListDetails dialog as
            // DetailButtonClick.
            TwitterResponse<TwitterList> result = TwitterList.GetList(this.CoreObject.Token, names[1], listId);

            if (result.Result != RequestResult.Success)
                return;

            ListDetails l = new ListDetails(result.ResponseObject, (TweetList)this.ParentForm, CoreObject.Token);
            l.ShowDialog();
        }

        private void Lists_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {

        }

        private void Lists_ColumnWidthChanging(object sender, ColumnWidthChangingEventArgs e)
        {
            // Index 3 is the ListID column, the fourth added to Columns. Cancelling the resize
            // keeps it hidden at width 0, even after the user reorders columns.
            if (e.ColumnIndex == 3)
            {
                e.NewWidth = 0;
                e.Cancel = true;
            }
        }
    }
}
