/*
 * Stand-in for the Twitterizer library: the answer, option and collection types that the program
 * calls. Timelines page by Count/Page and fetch the next page with NextPage(); user and list
 * collections page by cursor (see Store.Slice).
 */
using System;
using System.Collections.ObjectModel;

namespace Twitterizer
{
    /// <summary>
    /// Answers here carry only a result and the object, without the error message that the
    /// library's response holds, and failures use only these four results.
    /// </summary>
    public enum RequestResult
    {
        Success,
        BadRequest,
        Unauthorized,
        FileNotFound
    }

    public class TwitterResponse<T>
    {
        public RequestResult Result { get; set; }
        public T ResponseObject { get; set; }
    }

    public class OptionalProperties
    {
    }

    public abstract class PagedOptions : OptionalProperties
    {
        public int Count { get; set; }
        public int Page { get; set; }

        internal PagedOptions NextPageOptions()
        {
            PagedOptions next = (PagedOptions)MemberwiseClone();
            next.Page = Math.Max(Page, 1) + 1;
            return next;
        }
    }

    public class TimelineOptions : PagedOptions
    {
        public bool IncludeRetweets { get; set; }
    }

    public class UserTimelineOptions : TimelineOptions
    {
        public decimal UserId { get; set; }
    }

    public class RetweetsOfMeOptions : PagedOptions
    {
    }

    public class DirectMessagesOptions : PagedOptions
    {
    }

    public class DirectMessagesSentOptions : PagedOptions
    {
    }

    public class ListFavoritesOptions : PagedOptions
    {
    }

    public class ListStatusesOptions : PagedOptions
    {
        public bool IncludeEntites { get; set; }
    }

    public class FriendsOptions : OptionalProperties
    {
        public decimal UserId { get; set; }
        public string ScreenName { get; set; }
        public long Cursor { get; set; }

        public FriendsOptions()
        {
            Cursor = -1;
        }
    }

    public class FollowersOptions : OptionalProperties
    {
        public decimal UserId { get; set; }
        public string ScreenName { get; set; }
    }

    public class GetListMembersOptions : OptionalProperties
    {
        public long Cursor { get; set; }

        public GetListMembersOptions()
        {
            Cursor = -1;
        }
    }

    public class StatusUpdateOptions : OptionalProperties
    {
        public decimal? InReplyToStatusId { get; set; }
    }

    public class SearchOptions : OptionalProperties
    {
        public int PageNumber { get; set; }
        public string APIBaseAddress { get; set; }
    }

    public class TwitterStatusCollection : Collection<TwitterStatus>
    {
        internal Func<TwitterResponse<TwitterStatusCollection>> Next;

        public TwitterResponse<TwitterStatusCollection> NextPage()
        {
            return Next();
        }
    }

    public class TwitterUserCollection : Collection<TwitterUser>
    {
        internal Func<long, TwitterResponse<TwitterUserCollection>> Fetch;

        public long NextCursor { get; set; }

        public TwitterResponse<TwitterUserCollection> NextPage()
        {
            return Fetch(NextCursor);
        }
    }

    public class TwitterListCollection : Collection<TwitterList>
    {
        internal Func<long, TwitterResponse<TwitterListCollection>> Fetch;

        public int NextCursor { get; set; }

        public TwitterResponse<TwitterListCollection> NextPage()
        {
            return Fetch(NextCursor);
        }
    }

    public class TwitterDirectMessageCollection : Collection<TwitterDirectMessage>
    {
    }

    public class TwitterSearchResultCollection : Collection<TwitterSearchResult>
    {
    }

    public class TwitterTrendCollection : Collection<TwitterTrend>
    {
    }
}
