/*
 * Shows Twitter users in a ListView with four columns: a follow checkbox, "screen/name", the
 * profile text and a zero-width id column. CoreObject holds the token, tab type and cursor and
 * performs the fetch, and AddUserList adds rows, re-invoking itself on the UI thread when called
 * from another thread. Update reloads from cursor -1 on the UI thread, while "more" runs
 * MoreUpdate on a new thread starting from NextCursor. Ticking or unticking a row asks for
 * confirmation and then follows or unfollows that id. Menu actions use the first selected row and
 * assume ParentForm is a TweetList.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using Twitterizer;
using NicoTweet;
using CommonFunctions;

namespace TweetData
{
    public partial class UserListTab : UserControl
    {
        /// <summary>
        /// Must be set before any button, check or menu event runs, since they read its Token,
        /// tabType and Next_Cursor.
        /// </summary>
        public UserListTabType CoreObject = null;

        public UserListTab()
        {
            InitializeComponent();
        }


        void DetailButtonClick(object sender, EventArgs e)
        {
            if (this.Users.SelectedItems.Count == 0)
                return;

            //ユーザー情報取得
            String name = this.Users.SelectedItems[0].SubItems[1].Text;

            // Column 1 holds "screen/name", so the text before the first '/' is the screen name;
            // for example, "alice/Alice A" gives "alice".
            TwitterResponse<TwitterUser> info = TwitterUser.Show(name.Split('/')[0]);


            //表示
            UserInfo ui = new UserInfo(info.ResponseObject,((TweetList)this.ParentForm).accessToken,((TweetList)this.ParentForm));
            ui.Show();
        }

        public void EnabledChange(bool value)
        {
            // From another thread, this re-invokes itself on the UI thread with the same value and
            // returns, so only the UI thread sets TabClose.Enabled.
            if(this.InvokeRequired)
            {
                SetEnabled se = new SetEnabled(EnabledChange);
                object[] args = { value };
                this.Invoke(se, args);
                return;
            }

            this.TabClose.Enabled = value;
        }

        public void AddUserList(TwitterUser user)
        {
            if(this.InvokeRequired)
            {
                AddUser au = new AddUser(AddUserList);
                object[] args = { user };
                this.Invoke(au, args);
                return;
            }

            // Skips a user whose id already appears in column 3, so overlapping pages add no
            // duplicate rows; the check scans every row.
            foreach (ListViewItem li in Users.Items)
            {
            	if (user.Id.ToString().Equals(li.SubItems[3].Text))
            		return;
            }
            
            //表示内容作成
			String[] row = new String[4];
			// The returned path is also the image key in the parent form's shared IconList.
			String path = Utility.GetUserIcon(user.ProfileImageLocation);
			row[0] = "";
			row[1] = user.ScreenName + "/" + user.Name;
			row[2] = user.Description;
			// Column 3 is the zero-width id column; the check and menu handlers parse it back with
			// decimal.Parse.
			row[3] = user.Id.ToString();

            // Loads each icon once per key, reading the bytes fully into a MemoryStream so the
            // file is not held open. A missing or unreadable file is only logged, and the row
            // keeps a key with no image.
            if (!((TweetList)this.ParentForm).IconList.Images.Keys.Contains(path))
            {
                try
                {

                    ((TweetList)this.ParentForm).IconList.Images.Add(path, Image.FromStream(new MemoryStream(File.ReadAllBytes(path))));
                }
                catch (FileNotFoundException ex)
                {
                    Utility.PrintLog("log.log", ex.Message);
                }
                catch (Exception ex)
                {
                    Utility.PrintLog("log.log", ex.Message);
                }
            }


			//リスト項目に追加
            	ListViewItem item = new ListViewItem(row);
            	item.ImageKey=path;
            	// GetFollowState makes one relationship request per user on whichever thread is
            	// running here.
            	item.Checked = GetFollowState(user);
            	//新規だった場合
            	if (CoreObject.Next_Cursor == -1)
            	{
                    // A fresh load (cursor -1) inserts each row at the top, so users arriving A,
                    // B, C show as C, B, A; a continued load appends at the bottom.
                    Users.Items.Insert(0, item);
            	}
            	//継続の場合
            	else
            	{
                    Users.Items.Add(item);
           		}
        }
        #region FollowStatus
        private bool GetFollowState(TwitterUser user)
        {
            //ユーザーのRelationshipを取得
            TwitterResponse<TwitterRelationship> relation =
                TwitterFriendship.Show(CoreObject.Token, user.Id);
            TwitterRelationship relationship = relation.ResponseObject.Relationship;
            // When source and target are the same account, the row is always shown checked.
            if (relationship.Target.Id == relationship.Source.Id)
            {
                return true;
            }

            //フォローユーザーのリストで表示しているのが自分かどうか
            if (this.CoreObject.tabType == TabTypes.Follows)
            {
                // Both Follows and Followers tabs use Target.IsFollowedBy, with null read as
                // false; any other tab type gives false.
                if (relationship.Target.IsFollowedBy != null)
                {
                    return (relationship.Target.IsFollowedBy.Value) ? true : false;
                }
                else
                {
                    return false;
                }
            }
                //フォロワーのリストで表示しているのが自分かどうか
            else if (CoreObject.tabType == TabTypes.Followers)
            {
                if (relationship.Target.IsFollowedBy != null)
                {
                    return (relationship.Target.IsFollowedBy.Value) ? true : false;
                }
                else
                {
                    return false;
                }
            }
            return false;
        }
        #endregion
        //とじるボタンのイベント
        private void TabCloseClick(object sender, EventArgs e)
        {
            ((TweetList)this.ParentForm).tabControl1.TabPages.Remove((TabPage)this.Parent);
            // Runs after the hosting TabPage is removed from the parent's tabControl1, so Parent
            // must still be that TabPage when this handler starts.
            this.Users.Items.Clear();
            this.Dispose();
            System.GC.Collect(System.GC.MaxGeneration);
        }
        //ロードメソッド
        private void UserListLoad(object sender, EventArgs e)
        {
        }


        //もっと読み込む
        private void ManyUpdateClick(object sender, EventArgs e)
        {
            System.Threading.Thread t = new System.Threading.Thread(MoreUpdate);
            try
            {
                this.TabClose.Enabled = false;
                t.Start();
            }
            catch (Exception ex)
            {
                Utility.PrintLog("log.log", ex.Message);
                //始まらなかったときだけ戻す。始まったときは読み込みの終わりにMoreUpdateが戻す
                this.TabClose.Enabled = true;
            }
        }
        //もっと読み込むメソッド (別スレッドで動くので、画面はInvokeを通して触る)
        private void MoreUpdate()
        {
            // Copying NextCursor into CoreObject makes the fetch continue past the rows already
            // shown. Any value other than -1 also makes AddUserList append rows.
            CoreObject.Next_Cursor = NextCursor;
            // This runs off the UI thread, so the selection is cleared through Invoke. With
            // nothing selected, UsersItemChecked ignores check changes made while rows arrive.
            this.Invoke(new MethodInvoker(Users.SelectedItems.Clear));
            try
            {
                this.EnabledChange(false);
                CoreObject.GetUserList();
            }
            catch (Exception ex)
            {
                this.Invoke(new MethodInvoker(delegate
                {
                    // The window is created inside Invoke so that it belongs to the UI thread.
                    MessageWindow mw = new MessageWindow("読み込みに失敗しました");
                    mw.Show();
                }));
                Utility.PrintLog("log.log", ex.Message);
            }
            finally
            {
                // Runs on both success and failure, so the close button comes back after the load.
                this.EnabledChange(true);
            }

        }
        //更新ボタン
        private void UpdateButtonClick(object sender, EventArgs e)
        {
            // -1 marks a fresh load, so AddUserList inserts at the top. This fetch runs on the UI
            // thread and blocks it until it finishes.
            CoreObject.Next_Cursor = -1;
            Users.SelectedItems.Clear();
            try
            {
                this.TabClose.Enabled = false;
                CoreObject.GetUserList();
            }
            catch (Exception ex)
            {
                MessageWindow mw = new MessageWindow("読み込みに失敗しました");
                mw.Show();
                Utility.PrintLog("log.log", ex.Message);
            }
            finally
            {
                this.TabClose.Enabled = true;
            }
        }
        //------------------------------------
        private void UserFollow(decimal uId)
        {
            // Only RequestResult.Success counts as done; any other result shows a generic error,
            // and the checkbox keeps its new state.
            TwitterResponse<TwitterUser> res = TwitterFriendship.Create(CoreObject.Token, uId);

            if (res.Result == RequestResult.Success)
            {
                MessageWindow mw = new MessageWindow(res.ResponseObject.ScreenName + " さんを\r\nフォローしました");
                mw.Show();
            }
            else
            {
                MessageWindow mw = new MessageWindow("ツイッターで何らかのエラーが発生しました\r\n要求は満たされませんでした");
                mw.Show();
            }
        }
        private void UserUnFollow(decimal uId)
        {
            TwitterResponse<TwitterUser> res = TwitterFriendship.Delete(CoreObject.Token, uId);
            if (res.Result == RequestResult.Success)
            {
                MessageWindow mw = new MessageWindow("フォローを解除しました");
                mw.Show();
            }
            else
            {
                MessageWindow mw = new MessageWindow("ツイッターで何らかのエラーが発生しました\r\n要求は満たされませんでした");
                mw.Show();
            }
        }


        //フォローチェック状態が変化
        private void UsersItemChecked(object sender, ItemCheckedEventArgs e)
        {
            // When the row being reverted below was the only selected one, deselecting it first
            // makes the reverted Checked change return here without a second prompt.
            if (Users.SelectedItems.Count == 0)
                return;
            
			if (e.Item.Checked)
			{                
                Check c = new Check("確認", "このユーザーをフォローします\r\nよろしいですか？");
				if (c.ShowDialog() == DialogResult.OK)
				{
                    // Column 3 holds the numeric user id; decimal.Parse throws on any other text.
                    this.UserFollow(decimal.Parse(e.Item.SubItems[3].Text));
				}
				else if (c.DialogResult != DialogResult.OK)
				{
					e.Item.Selected = false;
					e.Item.Checked = false;
				}
                c.Dispose();
				
			}
			else if (!e.Item.Checked)
			{
                Check c = new Check("確認", "このユーザーのフォローを解除します\r\nよろしいですか？");
				if (c.ShowDialog() == DialogResult.OK)
				{
                    this.UserUnFollow(decimal.Parse(e.Item.SubItems[3].Text));
				}
                else if (c.DialogResult != DialogResult.OK)
				{
					e.Item.Selected = false;
					e.Item.Checked = true;
				}
                c.Dispose();
			}
        }

        private void UsersItemCheck(object sender, ItemCheckEventArgs e)
        {
        }

        #region メニュー
        //詳細表示メニュー
		private void このユーザーの詳細ToolStripMenuItemClick(object sender, EventArgs e)
		{
            if (this.Users.SelectedItems.Count == 0)
                return;
            //ユーザー情報取得
            String name = this.Users.SelectedItems[0].SubItems[1].Text;
            TwitterResponse<TwitterUser> info = TwitterUser.Show(name.Split('/')[0]);
            //表示
            UserInfo ui = new UserInfo(info.ResponseObject, ((TweetList)this.ParentForm).accessToken, ((TweetList)this.ParentForm));
            ui.Show();
		}
        //ツイート表示
        private void このユーザーのツイートを見るToolStripMenuItemClick(object sender, EventArgs e)
        {
            if (this.Users.SelectedItems.Count == 0)
                return;
            string name = this.Users.SelectedItems[0].SubItems[1].Text;
            //ユーザー名
            String user = name.Split('/')[0];
            //タブタイプを作る
            TweetTabType ty = new TweetTabType(TabTypes.UserTimeLine);
            // The new UserTimeLine tab gets the parent's token and, in Option[0], the id text from
            // column 3. TweetTabAdd titles the tab with the screen name.
            ty.Token = ((TweetList)this.ParentForm).accessToken;
            //ユーザーID
            ty.Option = new object[] { Users.SelectedItems[0].SubItems[3].Text};
            //タブを追加
            ((TweetList)this.ParentForm).TweetTabAdd(user, ty);
        }
        //ユーザー宛ツイート作成
        private void このユーザーへメッセージを送信するToolStripMenuItemClick(object sender, EventArgs e)
        {
            if (this.Users.SelectedItems.Count == 0)
                return;
            //ユーザー名
            string name = this.Users.SelectedItems[0].SubItems[1].Text;
            // Replaces any text in the parent's compose box with "@screen " and focuses it.
            string user = name.Split('/')[0];

            ((TweetList)this.ParentForm).tBox.textBox1.Text = "@" + user + " ";
            ((TweetList)this.ParentForm).tBox.textBox1.Focus();
        }
        //ダイレクトメッセージ
        private void このユーザーへダイレクトメッセージを送信するToolStripMenuItemClick(object sender, EventArgs e)
        {
            if (this.Users.SelectedItems.Count == 0)
                return;
            //ユーザー名
            string name = this.Users.SelectedItems[0].SubItems[1].Text;
            string user = name.Split('/')[0];
            SendDirectMessage sdm = new SendDirectMessage(user, ((TweetList)this.ParentForm).accessToken);
            // Shown modally, then disposed once it closes.
            sdm.ShowDialog();
            sdm.Dispose();
        }

		private void リストに追加するToolStripMenuItemClick(object sender, EventArgs e)
		{
			if (this.Users.SelectedItems.Count == 0)
                return;
			
            // ListEdit receives the parent form's own user name and a freshly fetched TwitterUser
            // for the selected id.
            String name = ((TweetList)this.ParentForm).GetUserName();

            decimal id = decimal.Parse(this.Users.SelectedItems[0].SubItems[3].Text);

            TwitterResponse<TwitterUser> info = TwitterUser.Show(CoreObject.Token, id);

			NicoTweet.ListEdit le = new ListEdit(this.CoreObject.Token, name,((TweetList)this.ParentForm),info.ResponseObject);
			le.Show();
		}
        #endregion

        /// <summary>
        /// Delegate for EnabledChange's self re-invocation on the UI thread.
        /// </summary>
        private delegate void SetEnabled(bool value);
        /// <summary>
        /// Cursor for the next page, which MoreUpdate copies into CoreObject; -1 means start from
        /// the first page.
        /// </summary>
        public long NextCursor = -1;

        #region コラムヘッダー
        
		private void Users_ColumnWidthChanging(object sender, ColumnWidthChangingEventArgs e)
		{
			// Cancelling every width change keeps the id column at zero width, even when the user
			// drags its edge.
			if (e.ColumnIndex == 3)
			{
				e.NewWidth = 0;
				e.Cancel = true;
			}
		}
        #endregion

        private void Users_DoubleClick(object sender, EventArgs e)
        {
            if (this.Users.SelectedItems.Count == 0)
            {
                return;
            }
            //ユーザー情報を表示
            try
            {
                //ユーザー情報取得
                String name = this.Users.SelectedItems[0].SubItems[1].Text;
                TwitterResponse<TwitterUser> info = TwitterUser.Show(name.Split('/')[0]);
                //表示
                UserInfo ui = new UserInfo(info.ResponseObject,((TweetList)this.ParentForm).accessToken,((TweetList)this.ParentForm));
                ui.Show();
            }
            catch (Exception)
            {
                // Unlike the Detail button and the detail menu item, this path catches lookup
                // failures such as a deleted account and shows a message instead.
                MessageWindow mw = new MessageWindow("情報の取得に失敗しました\r\n対象のユーザーは削除されている可能性があります");
                mw.Show();
            }
        }
        /// <summary>
        /// Delegate for AddUserList's self re-invocation on the UI thread.
        /// </summary>
        private delegate void AddUser(TwitterUser user);
    }
}
