/*
 * Stand-in for the Twitter service that the Twitterizer library talks to (neither can be had
 * here). Every answer is computed from one JSON data file: users with their follows, favourites,
 * PINs and access tokens, statuses (replies, retweets), direct messages, lists with members and
 * subscribers, and a per-account call counter for the rate-limit status. The file is named by the
 * TWITTERIZER_STORE environment variable (default: store.json beside this library), is copied
 * from seed.json on first use, is read again on each call and written back after it, under one
 * lock that the tabs' fetch threads share.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace Twitterizer
{
    internal class UserRec
    {
        public long Id;
        public string ScreenName, Name, Description, Location, Icon, Pin, Token, Secret;
        public List<long> Following = new List<long>();
        public List<long> Favorites = new List<long>();
        public int Hits;
        public DateTime HitsHour;
    }

    internal class StatusRec
    {
        public long Id, UserId;
        public string Text;
        public DateTime Created;
        public long? InReplyTo, RetweetOf;
    }

    internal class MessageRec
    {
        public long Id, SenderId, RecipientId;
        public string Text;
        public DateTime Created;
    }

    internal class ListRec
    {
        public long Id, OwnerId;
        public string Name, Slug, Description;
        public bool IsPublic = true;
        public List<long> Members = new List<long>();
        public List<long> Subscribers = new List<long>();
    }

    internal class Store
    {
        public const int HourlyLimit = 350;
        public const int CursorPageSize = 20;

        public List<UserRec> Users = new List<UserRec>();
        public List<StatusRec> Statuses = new List<StatusRec>();
        public List<MessageRec> Messages = new List<MessageRec>();
        public List<ListRec> Lists = new List<ListRec>();
        public long NextId = 1;

        static readonly object Gate = new object();
        static readonly string BaseDir = AppDomain.CurrentDomain.BaseDirectory;

        static string FilePath
        {
            get { return Environment.GetEnvironmentVariable("TWITTERIZER_STORE") ?? Path.Combine(BaseDir, "store.json"); }
        }

        /// <summary>
        /// Runs one call against the store as the account whose access token the tokens carry
        /// (no account for null tokens). An unknown token is refused; a null answer is "not found".
        /// </summary>
        internal static TwitterResponse<T> Call<T>(OAuthTokens tokens, Func<Store, UserRec, T> call, bool counts = true) where T : class
        {
            lock (Gate)
            {
                string path = FilePath;
                if (!File.Exists(path))
                {
                    File.Copy(Path.Combine(BaseDir, "seed.json"), path);
                }
                Store s = JsonConvert.DeserializeObject<Store>(File.ReadAllText(path));
                UserRec me = null;
                if (tokens != null)
                {
                    me = s.Users.FirstOrDefault(u => u.Token == tokens.AccessToken && u.Secret == tokens.AccessTokenSecret);
                    if (me == null)
                    {
                        return Fail<T>(RequestResult.Unauthorized);
                    }
                    if (me.HitsHour != Hour())
                    {
                        me.HitsHour = Hour();
                        me.Hits = 0;
                    }
                    if (counts)
                    {
                        me.Hits++;
                    }
                }
                T answer = call(s, me);
                File.WriteAllText(path, JsonConvert.SerializeObject(s, Formatting.Indented));
                return answer == null ? Fail<T>(RequestResult.FileNotFound) : new TwitterResponse<T> { Result = RequestResult.Success, ResponseObject = answer };
            }
        }

        internal static TwitterResponse<T> Fail<T>(RequestResult result)
        {
            return new TwitterResponse<T> { Result = result };
        }

        static DateTime Hour()
        {
            DateTime now = DateTime.Now;
            return new DateTime(now.Year, now.Month, now.Day, now.Hour, 0, 0);
        }

        internal long NewId()
        {
            return NextId++;
        }

        internal UserRec User(decimal id)
        {
            return Users.FirstOrDefault(u => u.Id == id);
        }

        internal UserRec User(string screenName)
        {
            return Users.FirstOrDefault(u => string.Equals(u.ScreenName, screenName, StringComparison.OrdinalIgnoreCase));
        }

        internal StatusRec Status(decimal id)
        {
            return Statuses.FirstOrDefault(st => st.Id == id);
        }

        /// <summary>A list of the owner with this screen name, found by its id or its slug.</summary>
        internal ListRec List(string owner, string listIdOrSlug)
        {
            UserRec u = User(owner);
            return u == null ? null : Lists.FirstOrDefault(l => l.OwnerId == u.Id && (l.Id.ToString() == listIdOrSlug || l.Slug == listIdOrSlug));
        }

        internal TwitterUser ToUser(UserRec u)
        {
            return new TwitterUser
            {
                Id = u.Id,
                ScreenName = u.ScreenName,
                Name = u.Name,
                Description = u.Description,
                Location = u.Location,
                ProfileImageLocation = new Uri(Path.Combine(BaseDir, "icons", u.Icon)).AbsoluteUri,
                NumberOfFriends = u.Following.Count,
                NumberOfFollowers = Users.Count(x => x.Following.Contains(u.Id)),
                NumberOfStatuses = Statuses.Count(st => st.UserId == u.Id)
            };
        }

        internal TwitterStatus ToStatus(StatusRec st)
        {
            StatusRec replied = st.InReplyTo.HasValue ? Status(st.InReplyTo.Value) : null;
            return new TwitterStatus
            {
                Id = st.Id,
                Text = st.Text,
                CreatedDate = st.Created,
                User = ToUser(User(st.UserId)),
                InReplyToStatusId = (decimal?)st.InReplyTo,
                InReplyToScreenName = replied == null ? null : User(replied.UserId).ScreenName
            };
        }

        internal TwitterDirectMessage ToMessage(MessageRec m)
        {
            return new TwitterDirectMessage
            {
                Id = m.Id,
                Text = m.Text,
                CreatedDate = m.Created,
                Sender = ToUser(User(m.SenderId))
            };
        }

        internal TwitterList ToList(ListRec l)
        {
            return new TwitterList
            {
                Id = l.Id,
                Name = l.Name,
                Slug = l.Slug,
                Description = l.Description,
                IsPublic = l.IsPublic,
                User = ToUser(User(l.OwnerId)),
                NumberOfMembers = l.Members.Count,
                NumberOfSubscribers = l.Subscribers.Count
            };
        }

        /// <summary>One page of the newest-first items: pages start at 1 and hold Count items (20 when unset).</summary>
        internal static IEnumerable<T> Page<T>(IEnumerable<T> newestFirst, PagedOptions o)
        {
            int count = o.Count > 0 ? o.Count : 20;
            return newestFirst.Skip((Math.Max(o.Page, 1) - 1) * count).Take(count);
        }

        /// <summary>
        /// Cursor paging: -1 is the first page, 0 is past the end, any other cursor is the position
        /// where its page starts. The next cursor is 0 on the last page.
        /// </summary>
        internal static List<T> Slice<T>(List<T> all, long cursor, out long next)
        {
            int start = cursor == -1 ? 0 : cursor <= 0 ? all.Count : (int)Math.Min(cursor, all.Count);
            next = start + CursorPageSize < all.Count ? start + CursorPageSize : 0;
            return all.Skip(start).Take(CursorPageSize).ToList();
        }
    }
}
