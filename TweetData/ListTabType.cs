/*
 * Fetches the Twitter lists a given user is a member of, page by page, and hands each list to the
 * owning FollowByLists tab. GetLists disables the parent's controls and fetches the first page
 * when Next_Cursor is -1, otherwise the page after the stored response. It then writes the new
 * cursor to ParentTab.NextCursor and re-enables the tab. GetNext continues from the last response.
 * ParentTab, Token and Option must be set before either call.
 */
using System;

namespace TweetData
{
    public class ListTabType
    {

		#region 宣言
		public int GetNums = 20;
		//取得するツイートの数
		public TabTypes tabType;
		public Twitterizer.OAuthTokens Token = null;
		public object[] Option = null;
		public Twitterizer.TwitterResponse<Twitterizer.TwitterListCollection> ListCollect = null;

		public String TabName = "";
		public long Next_Cursor = -1;
		public FollowByLists ParentTab = null;
		#endregion
		//--------------------------------
		//リスト情報取得クラス
		public ListTabType(TabTypes t)
		{
			this.tabType = t;
		}

		#region メソッド--------------------
		//リスト列挙
		public void GetLists()
		{
			ParentTab.EnabledChange(false);
			switch (tabType)
			{
				case TabTypes.ListCollections:
					GetFollowedByMeList();
					break;
			}
		}
		//自分がフォローしているユーザのリスト
		private void GetFollowedByMeList()
		{
			Twitterizer.OptionalProperties op = new Twitterizer.OptionalProperties();
			
			try
			{
				if (this.Next_Cursor == -1)
				{
					// Option[0] supplies the user argument as text; a null or empty Option throws
					// here and lands in the catch below.
					this.ListCollect = Twitterizer.TwitterList.GetMemberships(Token, Option[0].ToString(), op);
				}
				else
				{
					// The next page comes from the stored response, so ListCollect must already
					// hold an earlier result; Next_Cursor's value itself is not sent.
					ListCollect = this.ListCollect.ResponseObject.NextPage();
				}
				foreach (Twitterizer.TwitterList li in this.ListCollect.ResponseObject)
				{
					ParentTab.AddFollowedByMeLists(li);
				}
			}
			catch (Exception ex)
			{
				// On failure the tab is re-enabled, the error is logged and ParentTab.NextCursor
				// keeps its old value.
				ParentTab.EnabledChange(true);
				 Utility.PrintLog("log.log", ex.Message);
				return;
			}


			//次のカーソルを設定
			ParentTab.NextCursor = ListCollect.ResponseObject.NextCursor;
			ParentTab.EnabledChange(true);
		}
		
		//次のリスト項目を追加
		public void GetNext()
		{
			// Requires ListCollect from an earlier fetch; exceptions are not caught here, so they
			// reach the caller.
			this.ListCollect= ListCollect.ResponseObject.NextPage();
			foreach (Twitterizer.TwitterList li in this.ListCollect.ResponseObject)
			{
				ParentTab.AddFollowedByMeLists(li);
			}
			ParentTab.NextCursor = ListCollect.ResponseObject.NextCursor;
			ParentTab.EnabledChange(true);
		}
        #endregion
    }
}
