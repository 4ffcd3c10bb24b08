/*
 * Stand-in for the Twitterizer library: users, statuses, timelines, friendships, favourites,
 * direct messages, search, trends and the rate-limit status, each answered from the Store.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Twitterizer
{
    /// <summary>
    /// Each call is answered from the Store file instead of a request to the service, and the
    /// tokens only select a stored account. Any null answer inside a call is reported as
    /// FileNotFound, whatever the reason for it.
    /// </summary>
    public class TwitterUser
    {
        public decimal Id { get; set; }
        public string ScreenName { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Location { get; set; }
        public string ProfileImageLocation { get; set; }
        public int NumberOfFriends { get; set; }
        public int NumberOfFollowers { get; set; }
        public int NumberOfStatuses { get; set; }

        public static TwitterResponse<TwitterUser> Show(string screenName)
        {
            return Show(null, screenName);
        }

        public static TwitterResponse<TwitterUser> Show(OAuthTokens tokens, string screenName)
        {
            return Store.Call(tokens, (s, me) => { UserRec u = s.User(screenName); return u == null ? null : s.ToUser(u); });
        }

        public static TwitterResponse<TwitterUser> Show(OAuthTokens tokens, decimal id)
        {
            return Store.Call(tokens, (s, me) => { UserRec u = s.User(id); return u == null ? null : s.ToUser(u); });
        }
    }

    public class TwitterStatus
    {
        public decimal Id { get; set; }
        public string Text { get; set; }
        public DateTime CreatedDate { get; set; }
        public TwitterUser User { get; set; }
        public decimal? InReplyToStatusId { get; set; }
        public string InReplyToScreenName { get; set; }

        public static TwitterResponse<TwitterStatus> Update(OAuthTokens tokens, string text)
        {
            return Update(tokens, text, new StatusUpdateOptions());
        }

        /// <summary>Posts as the signed-in account; an empty text or one over 140 characters is refused.</summary>
        public static TwitterResponse<TwitterStatus> Update(OAuthTokens tokens, string text, StatusUpdateOptions options)
        {
            if (string.IsNullOrEmpty(text) || text.Length > 140)
            {
                return Store.Fail<TwitterStatus>(RequestResult.BadRequest);
            }
            return Store.Call(tokens, (s, me) =>
            {
                StatusRec st = new StatusRec { Id = s.NewId(), UserId = me.Id, Text = text, Created = DateTime.Now };
                if (options.InReplyToStatusId.HasValue && s.Status(options.InReplyToStatusId.Value) != null)
                {
                    st.InReplyTo = (long)options.InReplyToStatusId.Value;
                }
                s.Statuses.Add(st);
                return s.ToStatus(st);
            });
        }

        public static TwitterResponse<TwitterStatus> Show(decimal id)
        {
            return Show(null, id);
        }

        public static TwitterResponse<TwitterStatus> Show(OAuthTokens tokens, decimal id)
        {
            return Store.Call(tokens, (s, me) => { StatusRec st = s.Status(id); return st == null ? null : s.ToStatus(st); });
        }

        /// <summary>Retweets this status (the original of a retweet) as the signed-in account, once.</summary>
        public TwitterResponse<TwitterStatus> Retweet(OAuthTokens tokens)
        {
            // Retweeting a status a second time gives FileNotFound here, while the service refuses
            // a repeated retweet as forbidden.
            return Store.Call(tokens, (s, me) =>
            {
                StatusRec original = s.Status(Id);
                original = original != null && original.RetweetOf.HasValue ? s.Status(original.RetweetOf.Value) : original;
                if (original == null || s.Statuses.Any(st => st.UserId == me.Id && st.RetweetOf == original.Id))
                {
                    return null;
                }
                StatusRec rt = new StatusRec
                {
                    Id = s.NewId(),
                    UserId = me.Id,
                    RetweetOf = original.Id,
                    Created = DateTime.Now,
                    Text = "RT @" + s.User(original.UserId).ScreenName + ": " + original.Text
                };
                s.Statuses.Add(rt);
                return s.ToStatus(rt);
            });
        }
    }

    public class TwitterTimeline
    {
        public static TwitterResponse<TwitterStatusCollection> HomeTimeline(OAuthTokens tokens, TimelineOptions options)
        {
            return Statuses(tokens, options, (s, me) => s.Statuses.Where(st =>
                (st.UserId == me.Id || me.Following.Contains(st.UserId)) && (options.IncludeRetweets || st.RetweetOf == null)));
        }

        public static TwitterResponse<TwitterStatusCollection> Mentions(OAuthTokens tokens, TimelineOptions options)
        {
            return Statuses(tokens, options, (s, me) => s.Statuses.Where(st => st.UserId != me.Id
                && Regex.IsMatch(st.Text, "@" + me.ScreenName + @"\b", RegexOptions.IgnoreCase)
                && (options.IncludeRetweets || st.RetweetOf == null)));
        }

        public static TwitterResponse<TwitterStatusCollection> UserTimeline(OAuthTokens tokens, UserTimelineOptions options)
        {
            return Statuses(tokens, options, (s, me) => s.User(options.UserId) == null ? null
                : s.Statuses.Where(st => st.UserId == options.UserId && (options.IncludeRetweets || st.RetweetOf == null)));
        }

        public static TwitterResponse<TwitterStatusCollection> RetweetedByMe(OAuthTokens tokens, TimelineOptions options)
        {
            return Statuses(tokens, options, (s, me) => s.Statuses.Where(st => st.RetweetOf != null && st.UserId == me.Id));
        }

        public static TwitterResponse<TwitterStatusCollection> RetweetedToMe(OAuthTokens tokens, TimelineOptions options)
        {
            return Statuses(tokens, options, (s, me) => s.Statuses.Where(st => st.RetweetOf != null && me.Following.Contains(st.UserId)));
        }

        /// <summary>The signed-in account's own statuses that others have retweeted.</summary>
        public static TwitterResponse<TwitterStatusCollection> RetweetsOfMe(OAuthTokens tokens, RetweetsOfMeOptions options)
        {
            return Statuses(tokens, options, (s, me) => s.Statuses.Where(st => st.UserId == me.Id && st.RetweetOf == null
                && s.Statuses.Any(rt => rt.RetweetOf == st.Id)));
        }

        internal static TwitterResponse<TwitterStatusCollection> Statuses(OAuthTokens tokens, PagedOptions options, Func<Store, UserRec, IEnumerable<StatusRec>> query)
        {
            TwitterResponse<TwitterStatusCollection> r = Store.Call(tokens, (s, me) =>
            {
                IEnumerable<StatusRec> all = query(s, me);
                if (all == null)
                {
                    return null;
                }
                TwitterStatusCollection page = new TwitterStatusCollection();
                foreach (StatusRec st in Store.Page(all.OrderByDescending(st => st.Id), options))
                {
                    page.Add(s.ToStatus(st));
                }
                return page;
            });
            if (r.ResponseObject != null)
            {
                r.ResponseObject.Next = () => Statuses(tokens, options.NextPageOptions(), query);
            }
            return r;
        }
    }

    public class TwitterFavorite
    {
        public static TwitterResponse<TwitterStatus> Create(OAuthTokens tokens, decimal statusId)
        {
            return Store.Call(tokens, (s, me) =>
            {
                StatusRec st = s.Status(statusId);
                if (st != null && !me.Favorites.Contains(st.Id))
                {
                    me.Favorites.Add(st.Id);
                }
                return st == null ? null : s.ToStatus(st);
            });
        }

        public static TwitterResponse<TwitterStatusCollection> List(OAuthTokens tokens, ListFavoritesOptions options)
        {
            return TwitterTimeline.Statuses(tokens, options, (s, me) => s.Statuses.Where(st => me.Favorites.Contains(st.Id)));
        }
    }

    public class TwitterRelationshipUser
    {
        public decimal Id { get; set; }
        /// <summary>This side is followed by the other side.</summary>
        public bool? IsFollowedBy { get; set; }
    }

    /// <summary>The relationship between the signed-in account (Source) and another one (Target).</summary>
    public class TwitterRelationship
    {
        public TwitterRelationshipUser Source { get; set; }
        public TwitterRelationshipUser Target { get; set; }

        /// <summary>The answer's relationship object: this one.</summary>
        public TwitterRelationship Relationship
        {
            get { return this; }
        }
    }

    public class TwitterFriendship
    {
        public static TwitterResponse<TwitterUser> Create(OAuthTokens tokens, decimal userId)
        {
            return Store.Call(tokens, (s, me) =>
            {
                UserRec u = s.User(userId);
                if (u == null || u == me)
                {
                    return null;
                }
                if (!me.Following.Contains(u.Id))
                {
                    me.Following.Add(u.Id);
                }
                return s.ToUser(u);
            });
        }

        public static TwitterResponse<TwitterUser> Delete(OAuthTokens tokens, decimal userId)
        {
            return Store.Call(tokens, (s, me) =>
            {
                UserRec u = s.User(userId);
                me.Following.Remove((long)userId);
                return u == null ? null : s.ToUser(u);
            });
        }

        public static TwitterResponse<TwitterRelationship> Show(OAuthTokens tokens, decimal targetUserId)
        {
            return Store.Call(tokens, (s, me) =>
            {
                UserRec u = s.User(targetUserId);
                if (u == null)
                {
                    return null;
                }
                return new TwitterRelationship
                {
                    Source = new TwitterRelationshipUser { Id = me.Id },
                    Target = new TwitterRelationshipUser { Id = u.Id, IsFollowedBy = me.Following.Contains(u.Id) }
                };
            });
        }

        /// <summary>The accounts a user follows, the latest follow first.</summary>
        public static TwitterResponse<TwitterUserCollection> Friends(OAuthTokens tokens, FriendsOptions options)
        {
            return Users(tokens, options.Cursor, (s, me) =>
            {
                UserRec u = options.UserId != 0 ? s.User(options.UserId) : s.User(options.ScreenName);
                return u == null ? null : Enumerable.Reverse(u.Following).Select(id => s.User(id)).Where(f => f != null);
            });
        }

        public static TwitterResponse<TwitterUserCollection> Followers(OAuthTokens tokens, FollowersOptions options)
        {
            return Users(tokens, -1, (s, me) =>
            {
                UserRec u = options.UserId != 0 ? s.User(options.UserId) : s.User(options.ScreenName);
                return u == null ? null : s.Users.Where(f => f.Following.Contains(u.Id));
            });
        }

        internal static TwitterResponse<TwitterUserCollection> Users(OAuthTokens tokens, long cursor, Func<Store, UserRec, IEnumerable<UserRec>> query)
        {
            TwitterResponse<TwitterUserCollection> r = Store.Call(tokens, (s, me) =>
            {
                IEnumerable<UserRec> all = query(s, me);
                if (all == null)
                {
                    return null;
                }
                long next;
                TwitterUserCollection page = new TwitterUserCollection();
                foreach (UserRec u in Store.Slice(all.ToList(), cursor, out next))
                {
                    page.Add(s.ToUser(u));
                }
                page.NextCursor = next;
                return page;
            });
            if (r.ResponseObject != null)
            {
                r.ResponseObject.Fetch = next => Users(tokens, next, query);
            }
            return r;
        }
    }

    public class TwitterDirectMessage
    {
        public decimal Id { get; set; }
        public string Text { get; set; }
        public DateTime CreatedDate { get; set; }
        public TwitterUser Sender { get; set; }

        public static TwitterResponse<TwitterDirectMessageCollection> DirectMessages(OAuthTokens tokens, DirectMessagesOptions options)
        {
            return Messages(tokens, options, (m, me) => m.RecipientId == me.Id);
        }

        public static TwitterResponse<TwitterDirectMessageCollection> DirectMessagesSent(OAuthTokens tokens, DirectMessagesSentOptions options)
        {
            return Messages(tokens, options, (m, me) => m.SenderId == me.Id);
        }

        /// <summary>Sends a message to the account with this screen name; an empty text is refused.</summary>
        public static TwitterResponse<TwitterDirectMessage> Send(OAuthTokens tokens, string screenName, string text)
        {
            if (string.IsNullOrEmpty(text) || text.Length > 140)
            {
                return Store.Fail<TwitterDirectMessage>(RequestResult.BadRequest);
            }
            return Store.Call(tokens, (s, me) =>
            {
                UserRec to = s.User(screenName);
                if (to == null)
                {
                    return null;
                }
                MessageRec m = new MessageRec { Id = s.NewId(), SenderId = me.Id, RecipientId = to.Id, Text = text, Created = DateTime.Now };
                s.Messages.Add(m);
                return s.ToMessage(m);
            });
        }

        static TwitterResponse<TwitterDirectMessageCollection> Messages(OAuthTokens tokens, PagedOptions options, Func<MessageRec, UserRec, bool> mine)
        {
            return Store.Call(tokens, (s, me) =>
            {
                TwitterDirectMessageCollection page = new TwitterDirectMessageCollection();
                foreach (MessageRec m in Store.Page(s.Messages.Where(m => mine(m, me)).OrderByDescending(m => m.Id), options))
                {
                    page.Add(s.ToMessage(m));
                }
                return page;
            });
        }
    }

    public class TwitterRateLimitStatus
    {
        public int RemainingHits { get; set; }
        public int HourlyLimit { get; set; }

        /// <summary>The signed-in account's calls left this hour; asking does not count as a call.</summary>
        public static TwitterResponse<TwitterRateLimitStatus> GetStatus(OAuthTokens tokens)
        {
            // RemainingHits stops at 0, but the Store never refuses a call once the hits run out,
            // whereas the service refuses requests past the hourly limit.
            return Store.Call(tokens, (s, me) => new TwitterRateLimitStatus
            {
                HourlyLimit = Store.HourlyLimit,
                RemainingHits = Math.Max(0, Store.HourlyLimit - me.Hits)
            }, false);
        }
    }

    public class TwitterSearchResult
    {
        public decimal Id { get; set; }
        public string Text { get; set; }
        public DateTime CreatedDate { get; set; }
        public string FromUserScreenName { get; set; }
        public string ProfileImageLocation { get; set; }
    }

    public class TwitterSearch
    {
        /// <summary>Statuses whose text holds the query (any case), newest first, 20 a page.</summary>
        public static TwitterResponse<TwitterSearchResultCollection> Search(string query, SearchOptions options)
        {
            return Store.Call(null, (s, me) =>
            {
                TwitterSearchResultCollection page = new TwitterSearchResultCollection();
                IEnumerable<StatusRec> found = s.Statuses.Where(st => st.Text.IndexOf(query, StringComparison.OrdinalIgnoreCase) >= 0);
                foreach (StatusRec st in Store.Page(found.OrderByDescending(st => st.Id), new TimelineOptions { Page = options.PageNumber }))
                {
                    TwitterUser from = s.ToUser(s.User(st.UserId));
                    page.Add(new TwitterSearchResult { Id = st.Id, Text = st.Text, CreatedDate = st.Created, FromUserScreenName = from.ScreenName, ProfileImageLocation = from.ProfileImageLocation });
                }
                return page;
            });
        }
    }

    public class TwitterTrend
    {
        public string Name { get; set; }

        /// <summary>The ten hashtags found in most statuses.</summary>
        public static TwitterResponse<TwitterTrendCollection> Current()
        {
            return Store.Call(null, (s, me) =>
            {
                TwitterTrendCollection trends = new TwitterTrendCollection();
                foreach (var tag in s.Statuses.SelectMany(st => Regex.Matches(st.Text, @"#\w+").Cast<Match>().Select(m => m.Value))
                    .GroupBy(t => t).OrderByDescending(g => g.Count()).Take(10))
                {
                    trends.Add(new TwitterTrend { Name = tag.Key });
                }
                return trends;
            });
        }
    }
}
