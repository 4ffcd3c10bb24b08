/*
 * Loads one tab's tweets, direct messages or search results through Twitterizer and inserts them
 * into the owning NicoTweet.TweetListTab. GetTimeLine disables the tab, dispatches on Type to one
 * private fetcher, and then clears FirstExecution. Each fetcher builds options from GetNums and
 * PageCount, calls the API, and re-enables the tab when it finishes or when the request fails.
 * Page 1 results are inserted above the existing rows in response order, and later pages are
 * appended below them. Callers raise PageCount to load more, and most fetchers reset it to 1 after
 * a successful load.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Web;

using Twitterizer;

namespace TweetData
{
    [Serializable]
    public class TweetTabType
    {
        /// <summary>
        /// Selects which fetcher GetTimeLine runs; kinds without a case in its switch load nothing.
        /// </summary>
        public TabTypes Type;
        /// <summary>
        /// OAuth tokens passed to each API call here, except the status lookups in
        /// GetRelatedTweets.
        /// </summary>
        public OAuthTokens Token;
        /// <summary>
        /// Per-type arguments, read by index. UserTimeLine parses [0] as a decimal user ID,
        /// UserList and FollowingToMeList pass [1] and then [0] as strings, TweetSearch passes [0]
        /// as a string to Utility.TweetSearch, and RelatedTweets casts [0] to the starting
        /// TwitterStatus.
        /// </summary>
        public object[] Option;
        /// <summary>
        /// Tab that receives the items; the fetchers use its EnabledChange, TimeLine, Pages and
        /// UpdateTimer.
        /// </summary>
        public NicoTweet.TweetListTab ParentTab;
        /// <summary>
        /// Items requested per call, passed as Count in every options object.
        /// </summary>
        public int GetNums = 20;
        /// <summary>
        /// One-based page to load next. A value of 1 means a refresh that inserts at the top;
        /// anything larger loads older items at the bottom. Most fetchers reset it to 1 after each
        /// successful load.
        /// </summary>
        public int PageCount = 1;
        /// <summary>
        /// True until the first GetTimeLine call returns, whether or not that fetch succeeded.
        /// </summary>
        public bool FirstExecution = true;
        public string TabName = "";
        /// <summary>
        /// Last status response, kept across calls so the home, mention and user timelines can call
        /// NextPage on it. GetFavorite and the direct-message fetchers declare a local of the same
        /// name instead.
        /// </summary>
        TwitterResponse<TwitterStatusCollection> res;

        /// <summary>
        /// Sets only Type. Token, Option and ParentTab stay null, and GetTimeLine dereferences
        /// ParentTab at once, so they must be assigned before it runs.
        /// </summary>
        public TweetTabType(TabTypes type)
        {
            this.Type = type;
        }

        /// <summary>
        /// Stores the tab, tokens and per-type arguments that the fetchers read; the option array
        /// is kept by reference.
        /// </summary>
        public TweetTabType(TabTypes type, OAuthTokens token, NicoTweet.TweetListTab tb, object[] option)
        {
            this.Type = type;
            this.Token = token;
            this.Option = option;
            this.ParentTab = tb;
        }

        /// <summary>
        /// Entry point for both refreshes and paging: set PageCount before calling to choose which
        /// page the fetcher loads.
        /// </summary>
        public void GetTimeLine()
        {
            // Pairs with the EnabledChange(true) that each fetcher issues on its way out.
            ParentTab.EnabledChange(false);

            // Follows, Followers, UserSearch, ListCollections, ListMembers and ListFollowers have
            // no case and fall to default, which loads nothing and does not re-enable the tab.
            switch (this.Type)
            {
                case TabTypes.HomeTimeLine:
                    GetHomeTimeLine();
                    break;
                case TabTypes.Mention:
                    GetMentions();
                    break;
                case TabTypes.DirectMessage:
                    GetDirectmessage();
                    break;
                case TabTypes.Favorite:
                    GetFavorite();
                    break;
                case TabTypes.UserList:
                    GetUserList();
                    break;
                case TabTypes.UserTimeLine:
                    GetUserTimeLine();
                    break;
                case TabTypes.RetweetedByMe:
                    GetRetweetedByMe();
                    break;
                case TabTypes.RetweetedOfMe:
                    GetRetweetsOfMe();
                    break;
                case TabTypes.RetweetedToMe:
                    GetRetweetedToMe();
                    break;
                case TabTypes.SentDirectMessage:
                    GetSentDirectMessage();
                    break;
                case TabTypes.FollowingToMeList:
                    GetFollowingMeList();
                    break;
                case TabTypes.TweetSearch:
                    GetSearchTweets();
                    break;
                case TabTypes.RelatedTweets:
                    this.GetRelatedTweets();
                    break;
                default:
                    break;
            }

            // Cleared after any dispatch, including failed or empty loads.
            if (this.FirstExecution)
            {
                this.FirstExecution = false;
            }
        }

        /// <summary>
        /// ホームのタイムラインを取得します。
        /// </summary>
        private void GetHomeTimeLine()
        {
            // opt.Page matters only on the first-page path below; later pages come from NextPage.
            TimelineOptions opt = new TimelineOptions()
            {
                Count = this.GetNums,
                Page = this.PageCount,
                IncludeRetweets = true
            };

            try
            {
                // Page 1 sends a new request. Any higher PageCount asks the previous response in
                // res for its next page, so res must already hold a home-timeline response;
                // otherwise the resulting exception is caught and logged below.
                if (PageCount == 1)
                {
                    res = TwitterTimeline.HomeTimeline(Token, opt);
                }
                else
                {
                    res = res.ResponseObject.NextPage();
                }
            }
            catch (Exception e)
            {
                // Failures re-enable the tab, write the exception message to log.log and leave
                // PageCount as it was, so the same page can be requested again.
                ParentTab.EnabledChange(true);
                Utility.PrintLog("log.log", e.Message);
                return;
            }

            // A response whose Result is not Success is dropped without logging, again keeping
            // PageCount.
            if (res.Result != RequestResult.Success)
            {
                ParentTab.EnabledChange(true);
                return;
            }
            //表示
            if (this.PageCount == 1)
            {
                // Each item is inserted at index 0, so pushing everything first and then popping
                // keeps the response order. For items A, B, C: C is inserted, then B above it,
                // then A, giving A, B, C above the older rows.
                Stack ss = new Stack();

                foreach (var item in res.ResponseObject)
                {
                    ss.Push(item);
                }

                while (ss.Count != 0)
                {
                    ParentTab.AddTweetList((TwitterStatus)ss.Pop(), 0);
                }

                ss.Clear();
            }
            else
            {
                // Later pages go to the end of TimeLine in response order, below what is already
                // shown.
                foreach (var item in res.ResponseObject)
                {
                    ParentTab.AddTweetList(item, ParentTab.TimeLine.Items.Count);
                }
            }

            // Tells the tab the next page number, for example 2 after a refresh or 4 after loading
            // page 3. PageCount then returns to 1, so a plain call refreshes the top again.
            ParentTab.Pages = this.PageCount + 1;
            this.PageCount = 1;

            ParentTab.EnabledChange(true);
        }

        /// <summary>
        /// ホームの@タイムラインを取得します。
        /// </summary>
        private void GetMentions()
        {
            // Same flow as GetHomeTimeLine, but for the mentions timeline; paging past page 1 also
            // relies on NextPage of the shared res.
            TimelineOptions opt = new TimelineOptions()
            {
                Count = this.GetNums,
                Page = this.PageCount,
                IncludeRetweets = true
            };

            try
            {
                if (PageCount == 1)
                {
                    res = TwitterTimeline.Mentions(Token, opt);
                }
                else
                {
                    // Fails into the catch below if res still holds no earlier response.
                    res = res.ResponseObject.NextPage();
                }
            }
            catch (Exception e)
            {
                ParentTab.EnabledChange(true);
                Utility.PrintLog("log.log", e.Message);
                return;
            }

            if (res.Result != RequestResult.Success)
            {
                ParentTab.EnabledChange(true);
                return;
            }
            //表示
            if (this.PageCount == 1)
            {
                Stack ss = new Stack();

                foreach (var item in res.ResponseObject)
                {
                    ss.Push(item);
                }

                while (ss.Count != 0)
                {
                    // Inserting at index 0 in pop order keeps the response's order at the top of
                    // the list.
                    ParentTab.AddTweetList((TwitterStatus)ss.Pop(), 0);
                }

                ss.Clear();
            }
            else
            {
                foreach (var item in res.ResponseObject)
                {
                    ParentTab.AddTweetList(item, ParentTab.TimeLine.Items.Count);
                }
            }

            ParentTab.Pages = this.PageCount + 1;
            this.PageCount = 1;

            ParentTab.EnabledChange(true);
        }

        /// <summary>
        /// Loads received direct messages. Unlike the NextPage timelines, it passes PageCount to
        /// the API on every page.
        /// </summary>
        private void GetDirectmessage()
        {
            DirectMessagesOptions opt = new DirectMessagesOptions
            {
                Count = this.GetNums,
                Page = this.PageCount
            };

            // This local hides the res field, so direct-message responses never replace the cached
            // status response.
            TwitterResponse<TwitterDirectMessageCollection> res;

            try
            {
                res = TwitterDirectMessage.DirectMessages(Token, opt);
            }
            catch (Exception e)
            {
                ParentTab.EnabledChange(true);
                Utility.PrintLog("log.log", e.Message);
                return;
            }

            if (res.Result != RequestResult.Success)
            {
                ParentTab.EnabledChange(true);
                return;
            }
            //表示
            if (this.PageCount == 1)
            {
                Stack ss = new Stack();

                foreach (var item in res.ResponseObject)
                {
                    ss.Push(item);
                }

                while (ss.Count != 0)
                {
                    // Direct messages go through AddDirectMessageList, with the same stack
                    // ordering as statuses.
                    ParentTab.AddDirectMessageList((TwitterDirectMessage)ss.Pop(), 0);
                }

                ss.Clear();
            }
            else
            {
                foreach (var item in res.ResponseObject)
                {
                    ParentTab.AddDirectMessageList(item, ParentTab.TimeLine.Items.Count);
                }
            }

            // Unlike most status fetchers, this one does not update ParentTab.Pages.
            this.PageCount = 1;

            ParentTab.EnabledChange(true);
        }

        /// <summary>
        /// Loads favorites, passing the page number in the options on every call.
        /// </summary>
        private void GetFavorite()
        {
            ListFavoritesOptions opt = new ListFavoritesOptions
            {
                Count = this.GetNums,
                Page = this.PageCount
            };

            // This local hides the field, so a favorites load does not change the response that
            // NextPage uses.
            TwitterResponse<TwitterStatusCollection> res;

            try
            {
                res = TwitterFavorite.List(Token, opt);
            }
            catch (Exception e)
            {
                ParentTab.EnabledChange(true);
                Utility.PrintLog("log.log", e.Message);
                return;
            }

            if (res.Result != RequestResult.Success)
            {
                ParentTab.EnabledChange(true);
                return;
            }
            //表示
            if (this.PageCount == 1)
            {
                Stack ss = new Stack();

                foreach (var item in res.ResponseObject)
                {
                    ss.Push(item);
                }

                while (ss.Count != 0)
                {
                    ParentTab.AddTweetList((TwitterStatus)ss.Pop(), 0);
                }

                ss.Clear();
            }
            else
            {
                foreach (var item in res.ResponseObject)
                {
                    ParentTab.AddTweetList(item, ParentTab.TimeLine.Items.Count);
                }
            }

            // Sets the next page number the same way GetHomeTimeLine does.
            ParentTab.Pages = this.PageCount + 1;
            this.PageCount = 1;

            ParentTab.EnabledChange(true);
        }

        /// <summary>
        /// Loads a list's statuses. Option needs at least two entries, and [1] is passed before [0]
        /// to GetStatuses.
        /// </summary>
        private void GetUserList()
        {
            ListStatusesOptions option = new ListStatusesOptions
            {
                Count = this.GetNums,
                Page = this.PageCount,
                IncludeEntites = true
            };

            try
            {
                // Assigns the shared res field, even though this fetcher pages through the Page
                // option rather than NextPage.
                res = TwitterList.GetStatuses(Token, Option[1].ToString(), Option[0].ToString(), option);
            }
            catch (Exception e)
            {
                ParentTab.EnabledChange(true);
                Utility.PrintLog("log.log", e.Message);
                return;
            }

            if (res.Result != RequestResult.Success)
            {
                ParentTab.EnabledChange(true);
                return;
            }

            //表示
            if (this.PageCount == 1)
            {
                Stack ss = new Stack();

                foreach (var item in res.ResponseObject)
                {
                    ss.Push(item);
                }

                while (ss.Count != 0)
                {
                    ParentTab.AddTweetList((TwitterStatus)ss.Pop(), 0);
                }

                ss.Clear();
            }
            else
            {
                foreach (var item in res.ResponseObject)
                {
                    ParentTab.AddTweetList(item, ParentTab.TimeLine.Items.Count);
                }
            }

            ParentTab.Pages = this.PageCount + 1;
            this.PageCount = 1;

            ParentTab.EnabledChange(true);
        }

        private void GetUserTimeLine()
        {
            // Option[0] must be text that decimal.Parse accepts. The parse runs before the try
            // block, so a parse error leaves GetTimeLine with the tab still disabled.
            UserTimelineOptions opt = new UserTimelineOptions
            {
                UserId = decimal.Parse(Option[0].ToString()),
                Count = this.GetNums,
                Page = this.PageCount,
                IncludeRetweets = true
            };

            try
            {
                // As in GetHomeTimeLine, later pages call NextPage on res, so the user ID and
                // options take effect only for page 1.
                if (PageCount == 1)
                {
                    res = TwitterTimeline.UserTimeline(Token, opt);
                }
                else
                {
                    res = res.ResponseObject.NextPage();
                }
               
            }
            catch (Exception e)
            {
                ParentTab.EnabledChange(true);
                Utility.PrintLog("log.log", e.Message);
                return;
            }

            if (res.Result != RequestResult.Success)
            {
                ParentTab.EnabledChange(true);
                return;
            }

            //表示
            if (this.PageCount == 1)
            {
                Stack ss = new Stack();

                foreach (var item in res.ResponseObject)
                {
                    ss.Push(item);
                }

                while (ss.Count != 0)
                {
                    ParentTab.AddTweetList((TwitterStatus)ss.Pop(), 0);
                }

                ss.Clear();
            }
            else
            {
                foreach (var item in res.ResponseObject)
                {
                    // Older pages of the user's timeline are appended below the current rows.
                    ParentTab.AddTweetList(item, ParentTab.TimeLine.Items.Count);
                }
            }

            ParentTab.Pages = this.PageCount + 1;
            this.PageCount = 1;

            ParentTab.EnabledChange(true);
        }

        /// <summary>
        /// Same shape as the other fetchers that page through the Page option, calling
        /// RetweetedByMe; ParentTab.Pages is left unchanged.
        /// </summary>
        private void GetRetweetedByMe()
        {
            TimelineOptions opt = new TimelineOptions()
            {
                Count = this.GetNums,
                Page = this.PageCount,
                IncludeRetweets = true
            };

            try
            {
                res = TwitterTimeline.RetweetedByMe(Token, opt);
            }
            catch (Exception e)
            {
                ParentTab.EnabledChange(true);
                Utility.PrintLog("log.log", e.Message);
                return;
            }

            if (res.Result != RequestResult.Success)
            {
                ParentTab.EnabledChange(true);
                return;
            }
            //表示
            if (this.PageCount == 1)
            {
                Stack ss = new Stack();

                foreach (var item in res.ResponseObject)
                {
                    ss.Push(item);
                }

                while (ss.Count != 0)
                {
                    ParentTab.AddTweetList((TwitterStatus)ss.Pop(), 0);
                }

                ss.Clear();
            }
            else
            {
                foreach (var item in res.ResponseObject)
                {
                    ParentTab.AddTweetList(item, ParentTab.TimeLine.Items.Count);
                }
            }

            this.PageCount = 1;

            ParentTab.EnabledChange(true);
        }

        /// <summary>
        /// Sets only Count and Page on its options, unlike the TimelineOptions fetchers that also
        /// set IncludeRetweets.
        /// </summary>
        private void GetRetweetsOfMe()
        {
            RetweetsOfMeOptions opt = new RetweetsOfMeOptions
            {
                Count = this.GetNums,
                Page = this.PageCount
            };

            try
            {
                res = TwitterTimeline.RetweetsOfMe(Token, opt);
            }
            catch (Exception e)
            {
                ParentTab.EnabledChange(true);
                Utility.PrintLog("log.log", e.Message);
                return;
            }

            if (res.Result != RequestResult.Success)
            {
                ParentTab.EnabledChange(true);
                return;
            }
            //表示
            if (this.PageCount == 1)
            {
                Stack ss = new Stack();

                foreach (var item in res.ResponseObject)
                {
                    ss.Push(item);
                }

                while (ss.Count != 0)
                {
                    ParentTab.AddTweetList((TwitterStatus)ss.Pop(), 0);
                }

                ss.Clear();
            }
            else
            {
                foreach (var item in res.ResponseObject)
                {
                    ParentTab.AddTweetList(item, ParentTab.TimeLine.Items.Count);
                }
            }

            this.PageCount = 1;
            ParentTab.EnabledChange(true);
        }

        /// <summary>
        /// Same as GetRetweetedByMe, but calls the RetweetedToMe endpoint.
        /// </summary>
        private void GetRetweetedToMe()
        {
            TimelineOptions opt = new TimelineOptions()
            {
                Count = this.GetNums,
                Page = this.PageCount,
                IncludeRetweets = true
            };

            try
            {
                res = TwitterTimeline.RetweetedToMe(Token, opt);
            }
            catch (Exception e)
            {
                ParentTab.EnabledChange(true);
                Utility.PrintLog("log.log", e.Message);
                return;
            }

            if (res.Result != RequestResult.Success)
            {
                ParentTab.EnabledChange(true);
                return;
            }
            //表示
            if (this.PageCount == 1)
            {
                Stack ss = new Stack();

                foreach (var item in res.ResponseObject)
                {
                    ss.Push(item);
                }

                while (ss.Count != 0)
                {
                    ParentTab.AddTweetList((TwitterStatus)ss.Pop(), 0);
                }

                ss.Clear();
            }
            else
            {
                foreach (var item in res.ResponseObject)
                {
                    ParentTab.AddTweetList(item, ParentTab.TimeLine.Items.Count);
                }
            }

            this.PageCount = 1;
            ParentTab.EnabledChange(true);
        }

        /// <summary>
        /// Sent direct messages, with the same page handling and local res as GetDirectmessage.
        /// </summary>
        private void GetSentDirectMessage()
        {
            DirectMessagesSentOptions opt = new DirectMessagesSentOptions
            {
                Count = this.GetNums,
                Page = this.PageCount,
            };

            TwitterResponse<TwitterDirectMessageCollection> res;

            try
            {
                res = TwitterDirectMessage.DirectMessagesSent(Token, opt);
            }
            catch (Exception e)
            {
                ParentTab.EnabledChange(true);
                Utility.PrintLog("log.log", e.Message);
                return;
            }

            if (res.Result != RequestResult.Success)
            {
                ParentTab.EnabledChange(true);
                return;
            }
            //表示
            if (this.PageCount == 1)
            {
                Stack ss = new Stack();

                foreach (var item in res.ResponseObject)
                {
                    ss.Push(item);
                }

                while (ss.Count != 0)
                {
                    ParentTab.AddDirectMessageList((TwitterDirectMessage)ss.Pop(), 0);
                }

                ss.Clear();
            }
            else
            {
                foreach (var item in res.ResponseObject)
                {
                    ParentTab.AddDirectMessageList(item, ParentTab.TimeLine.Items.Count);
                }
            }

            this.PageCount = 1;

            ParentTab.EnabledChange(true);
        }

        /// <summary>
        /// Issues the same list request as GetUserList, with the same two Option entries, but does
        /// not update ParentTab.Pages.
        /// </summary>
        private void GetFollowingMeList()
        {
            ListStatusesOptions option = new ListStatusesOptions
            {
                Count = this.GetNums,
                Page = this.PageCount,
                IncludeEntites = true
            };

            try
            {
                res = TwitterList.GetStatuses(Token, Option[1].ToString(), Option[0].ToString(), option);
            }
            catch (Exception e)
            {
                ParentTab.EnabledChange(true);
                Utility.PrintLog("log.log", e.Message);
                return;
            }

            if (res.Result != RequestResult.Success)
            {
                ParentTab.EnabledChange(true);
                return;
            }

            //表示
            if (this.PageCount == 1)
            {
                Stack ss = new Stack();

                foreach (var item in res.ResponseObject)
                {
                    ss.Push(item);
                }

                while (ss.Count != 0)
                {
                    ParentTab.AddTweetList((TwitterStatus)ss.Pop(), 0);
                }

                ss.Clear();
            }
            else
            {
                foreach (var item in res.ResponseObject)
                {
                    ParentTab.AddTweetList(item, ParentTab.TimeLine.Items.Count);
                }
            }

            this.PageCount = 1;
            ParentTab.EnabledChange(true);
        }

        /// <summary>
        /// Delegates the search to Utility.TweetSearch with the current PageCount and treats a null
        /// result as failure. Nothing here catches exceptions, so anything thrown during the call
        /// leaves this method with the tab disabled.
        /// </summary>
        private void GetSearchTweets()
        {
            TwitterSearchResultCollection res = Utility.TweetSearch(Option[0].ToString(), Token, this.PageCount);

            if (res == null)
            {
                ParentTab.EnabledChange(true);
                return;
            }

            //表示
            if (this.PageCount == 1)
            {
                Stack ss = new Stack();

                foreach (var item in res)
                {
                    ss.Push(item);
                }

                while (ss.Count != 0)
                {
                    // Search results are inserted with AddSearchList, using the same stack
                    // ordering as the status fetchers.
                    ParentTab.AddSearchList((TwitterSearchResult)ss.Pop(), 0);
                }

                ss.Clear();
            }
            else
            {
                foreach (var item in res)
                {
                    ParentTab.AddSearchList(item, ParentTab.TimeLine.Items.Count);
                }
            }

            // Pages is not set for search, but PageCount still returns to 1.
            this.PageCount = 1;

            ParentTab.EnabledChange(true);
        }

        /// <summary>
        /// Builds a reply chain from the status in Option[0] by following InReplyToStatusId one
        /// request at a time, then shows the whole chain. PageCount and GetNums play no part.
        /// </summary>
        private void GetRelatedTweets()
        {
            // The tab's update timer is switched off before loading, and nothing in this method
            // turns it back on.
            this.ParentTab.UpdateTimer.Enabled = false;

            TwitterStatusCollection tweets = new TwitterStatusCollection();
            TwitterStatus tweet = (TwitterStatus)Option[0];

            // The starting status comes first in the collection, followed by each ancestor it
            // replies to.
            tweets.Add(tweet);

            try
            {
                while (true)
                {
                    if (!tweet.InReplyToStatusId.HasValue)
                    {
                        break;
                    }
                    // Each lookup calls TwitterStatus.Show without Token; the cast is reached only
                    // after HasValue has been checked.
                    TwitterStatus InReply = TwitterStatus.Show((decimal)tweet.InReplyToStatusId).ResponseObject;
                    //消された・非公開のツイートでは、そこまでの会話を表示する
                    if (InReply == null)
                    {
                        break;
                    }
                    tweets.Add(InReply);
                    tweet = InReply;
                }
            }
            catch(Exception e)
            {
                // A failure anywhere in the chain discards the statuses gathered so far and only
                // logs the message.
                this.ParentTab.EnabledChange(true);
                Utility.PrintLog("log.log", e.Message);
                return;
            }

            // For a chain T replying to P replying to G, tweets holds T, P, G. Inserting at 0 in
            // pop order leaves T on top and G at the bottom, above any rows already shown.
            Stack sta = new Stack();

            foreach (TwitterStatus item in tweets)
            {
                sta.Push(item);
            }

            while (sta.Count != 0)
            {
                this.ParentTab.AddTweetList((TwitterStatus)sta.Pop(), 0);
            }

            sta.Clear();

            this.ParentTab.EnabledChange(true);
        }

        private void GetTwitterTrend()
        {
            TwitterResponse<TwitterTrendCollection> result;

            try
            {
                result = TwitterTrend.Current();
            }
            catch(Exception)
            {
                this.ParentTab.EnabledChange(true);
                return;
            }

            if (result.Result != RequestResult.Success)
            {
                return;
            }

            Stack st = new Stack();

            foreach (TwitterTrend item in result.ResponseObject)
            {
                st.Push(item);
            }

            while (st.Count != 0)
            {
            }

            st.Clear();

            this.ParentTab.EnabledChange(true);
        }
    }
}
