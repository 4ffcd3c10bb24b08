/*
 * Fetches one page of users for a user-list tab from Twitter through Twitterizer and hands each
 * user to ParentTab.AddUserList. GetUserList disables the tab and dispatches on tabType to the
 * follows, followers, list-members or list-subscribers fetch. Each fetch re-enables the tab after
 * an exception, after a non-success result, or after adding the users, and stores the response's
 * next cursor on ParentTab. Next_Cursor equal to -1 marks the first page. The followers and list
 * fetches, and GetNext, take later pages from NextPage on the earlier response held in
 * UserCollect.
 */
using System;
using System.Collections;

using Twitterizer;

namespace TweetData
{
    /// <summary>
    /// ユーザー一覧を保持するタブの機能を規定する
    /// </summary>
    [Serializable]
    public class UserListTabType
    {
        //記録用
        public TabTypes tabType;
        /// <summary>
        /// Credentials passed to every Twitterizer request.
        /// </summary>
        public OAuthTokens Token;
        /// <summary>
        /// Option[0] is parsed as a decimal user ID and Option[1] cast to a screen-name string for
        /// the follows and followers fetches; the list fetches pass both as strings, Option[1]
        /// first.
        /// </summary>
        public object[] Option;

        //変化するもの
        public int GetNums = 20;
        /// <summary>
        /// -1 means no page has been fetched yet and selects the first-page branch in each fetch;
        /// this class never assigns it, only ParentTab.NextCursor.
        /// </summary>
        public long Next_Cursor = -1;
        public string TabName = "";
        public UserListTab ParentTab;

        /// <summary>
        /// Last response received; later pages are requested through its ResponseObject, so it must
        /// hold an earlier result before any non-first call.
        /// </summary>
        public TwitterResponse<TwitterUserCollection> UserCollect;

        /// <summary>
        /// Only the tab type is set here; ParentTab, Token and Option must be assigned before
        /// GetUserList, which uses them at once.
        /// </summary>
        public UserListTabType(TabTypes type)
        {
            tabType = type;
        }

        /// <summary>
        /// TimelineType分岐後、対応するメソッドを呼び出す
        /// </summary>
        public void GetUserList()
        {
            //disabl
            ParentTab.EnabledChange(false);

            // Other tab types fetch nothing, and on that path no call re-enables the tab.
            switch (tabType)
            {
                case TabTypes.Follows:
                    GetFollows();
                    break;
                case TabTypes.Followers:
                    GetFollowers();
                    break;
                case TabTypes.ListMembers:
                    GetListMembers();
                    break;
                case TabTypes.ListFollowers:
                    GetListFollowers();
                    break;
                default:
                    break;
            }

        }

         /// <summary>
        /// フォローユーザ一覧と次ページカーソル取得
        /// </summary>
        private void GetFollows()
        {
            // Unlike the other fetches, follows always makes a new request and passes Next_Cursor
            // as the page cursor instead of calling NextPage.
            FriendsOptions FollowsOption = new FriendsOptions
            {
                UserId = decimal.Parse(this.Option[0].ToString()),
                ScreenName = (string)this.Option[1],
                Cursor = Next_Cursor
            };

            // Any exception is written to log.log and the tab re-enabled, and no users are added.
            try
            {
                UserCollect = TwitterFriendship.Friends(Token, FollowsOption);
            }
            catch (Exception ex)
            {
                ParentTab.EnabledChange(true);
                Utility.PrintLog("log.log", ex.Message);
                return;
            }



            // A failed request re-enables the tab without adding users or changing
            // ParentTab.NextCursor.
            if (UserCollect.Result != RequestResult.Success)
            {
                //状態コードが200以外だったとき
                ParentTab.EnabledChange(true);
                return;
            }

            // On the first page, users are pushed onto a stack and popped, so AddUserList receives
            // them in reverse response order: A, B, C arrives as C, B, A. Later pages are added in
            // response order.
            if (Next_Cursor == -1)
            {
                //初回
                Stack userstack = new Stack();

                foreach (TwitterUser user in UserCollect.ResponseObject)
                {
                    userstack.Push(user);
                }

                while (userstack.Count != 0)
                {
                    ParentTab.AddUserList((TwitterUser)userstack.Pop());
                }
                userstack.Clear();
                
            }
            else
            {
                //2回目以降
                foreach (TwitterUser user in UserCollect.ResponseObject)
                {
                    ParentTab.AddUserList(user);
                }
            }
            // The next-page cursor is stored on the tab, not in Next_Cursor.
            ParentTab.NextCursor = UserCollect.ResponseObject.NextCursor;

            //有効化
            ParentTab.EnabledChange(true);
        }

        private void GetFollowers()
        {
            FollowersOptions FollowersOption = new FollowersOptions
            {
                UserId = decimal.Parse(this.Option[0].ToString()),
                ScreenName = (string)this.Option[1]
            };

            try
            {
                // Later pages come from NextPage on the previous response, so FollowersOption is
                // used only for the first request.
                if (Next_Cursor != -1)
                {
                    UserCollect = UserCollect.ResponseObject.NextPage();
                }
                else
                {
                    UserCollect = TwitterFriendship.Followers(Token, FollowersOption);
                }
                
            }
            catch (Exception ex)
            {
                ParentTab.EnabledChange(true);
                Utility.PrintLog("log.log", ex.Message);
                return;
            }

            if (UserCollect.Result != RequestResult.Success)
            {
                //状態コードが200以外だったとき
                ParentTab.EnabledChange(true);
                return;
            }

            if (Next_Cursor == -1)
            {
                //初回
                Stack userstack = new Stack();

                foreach (TwitterUser user in UserCollect.ResponseObject)
                {
                    userstack.Push(user);
                }

                while (userstack.Count != 0)
                {
                    ParentTab.AddUserList((TwitterUser)userstack.Pop());
                }
                userstack.Clear();
                
            }
            else
            {
                //2回目以降
                foreach (TwitterUser user in UserCollect.ResponseObject)
                {
                    ParentTab.AddUserList(user);
                }
            }
            ParentTab.NextCursor = UserCollect.ResponseObject.NextCursor;

            //有効化
            ParentTab.EnabledChange(true);
        }

        private void GetListMembers()
        {
            GetListMembersOptions ListMembersOption = new GetListMembersOptions
            {
                Cursor = Next_Cursor
            };

            try
            {
                // ListMembersOption carries Next_Cursor, but it is sent only on the first request,
                // where that value is -1; later pages use NextPage.
                if (Next_Cursor != -1)
                {
                    UserCollect = UserCollect.ResponseObject.NextPage();
                }
                else
                {
                    UserCollect = TwitterList.GetMembers(Token, this.Option[1].ToString(), this.Option[0].ToString(), ListMembersOption);
                }

                
            }
            catch (Exception ex)
            {
                ParentTab.EnabledChange(true);
                Utility.PrintLog("log.log", ex.Message);
                return;
            }

            if (UserCollect.Result != RequestResult.Success)
            {
                //状態コードが200以外だったとき
                ParentTab.EnabledChange(true);
                return;
            }

            if (Next_Cursor == -1)
            {
                //初回
                Stack userstack = new Stack();

                foreach (TwitterUser user in UserCollect.ResponseObject)
                {
                    userstack.Push(user);
                }

                while (userstack.Count != 0)
                {
                    ParentTab.AddUserList((TwitterUser)userstack.Pop());
                }
                userstack.Clear();
                
            }
            else
            {
                //2回目以降
                foreach (TwitterUser user in UserCollect.ResponseObject)
                {
                    ParentTab.AddUserList(user);
                }
            }
            ParentTab.NextCursor = UserCollect.ResponseObject.NextCursor;
            //有効化
            ParentTab.EnabledChange(true);
        }

        private void GetListFollowers()
        {
            // Only the first page is requested inside this try. For later pages, the result check
            // below applies to the response already in UserCollect, and the next page is fetched
            // after that check.
            try
            {
                //初回だけ最初のページを取得し、2回目以降は下で前のページの次を取得する
                if (Next_Cursor == -1)
                {
                    UserCollect = TwitterList.GetSubscribers(Token, this.Option[1].ToString(), this.Option[0].ToString());
                }
            }
            catch (Exception ex)
            {
                ParentTab.EnabledChange(true);
                Utility.PrintLog("log.log", ex.Message);
                return;
            }



            if (UserCollect.Result != RequestResult.Success)
            {
                //状態コードが200以外だったとき
                ParentTab.EnabledChange(true);
                return;
            }
            if (Next_Cursor != -1)
            {
                UserCollect = UserCollect.ResponseObject.NextPage();
            }

            if (Next_Cursor == -1)
            {
                //初回
                Stack userstack = new Stack();

                foreach (TwitterUser user in UserCollect.ResponseObject)
                {
                    userstack.Push(user);
                }

                while (userstack.Count != 0)
                {
                    ParentTab.AddUserList((TwitterUser)userstack.Pop());
                }
                userstack.Clear();
                
            }
            else
            {
                //2回目以降
                foreach (TwitterUser user in UserCollect.ResponseObject)
                {
                    ParentTab.AddUserList(user);
                }
            }
            ParentTab.NextCursor = UserCollect.ResponseObject.NextCursor;
            //有効化
            ParentTab.EnabledChange(true);
        }


        /// <summary>
        /// Fetches the page after UserCollect and appends its users in response order. It needs
        /// UserCollect from an earlier fetch, does not disable the tab first, and re-enables it at
        /// the end.
        /// </summary>
        public void GetNext()
        {
            UserCollect = UserCollect.ResponseObject.NextPage();

            foreach (TwitterUser user in UserCollect.ResponseObject)
            {
                ParentTab.AddUserList(user);
            }
            ParentTab.NextCursor = UserCollect.ResponseObject.NextCursor;

            //有効化
            ParentTab.EnabledChange(true);
        }
    }
}
