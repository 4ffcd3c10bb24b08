/*
 * Stand-in for the Twitterizer library: lists, their members and subscribers, and their
 * statuses, answered from the Store. A list is named by its owner's screen name and its id or slug.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Twitterizer
{
    /// <summary>
    /// Every call below is answered from the Store file rather than sent over the network, so what
    /// it returns depends only on that file and on the account the tokens pick.
    /// </summary>
    public class TwitterList
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string Slug { get; set; }
        public string Description { get; set; }
        public bool IsPublic { get; set; }
        public TwitterUser User { get; set; }
        public int NumberOfMembers { get; set; }
        public int NumberOfSubscribers { get; set; }

        /// <summary>The lists that the user owns.</summary>
        public static TwitterResponse<TwitterListCollection> GetLists(OAuthTokens tokens, string screenName)
        {
            return Lists(tokens, -1, (s, u) => s.Lists.Where(l => l.OwnerId == u.Id), screenName);
        }

        /// <summary>The lists that have the user as a member.</summary>
        public static TwitterResponse<TwitterListCollection> GetMemberships(OAuthTokens tokens, string screenName)
        {
            return GetMemberships(tokens, screenName, null);
        }

        public static TwitterResponse<TwitterListCollection> GetMemberships(OAuthTokens tokens, string screenName, OptionalProperties options)
        {
            // The options argument is ignored in this stub, which always starts at the first
            // cursor page, whereas the library passes the options on with its request.
            return Lists(tokens, -1, (s, u) => s.Lists.Where(l => l.Members.Contains(u.Id)), screenName);
        }

        /// <summary>The lists that the user subscribes to.</summary>
        public static TwitterResponse<TwitterListCollection> GetSubscriptions(OAuthTokens tokens, string screenName)
        {
            return Lists(tokens, -1, (s, u) => s.Lists.Where(l => l.Subscribers.Contains(u.Id)), screenName);
        }

        public static TwitterResponse<TwitterList> GetList(OAuthTokens tokens, string owner, string listIdOrSlug)
        {
            return Store.Call(tokens, (s, me) => { ListRec l = s.List(owner, listIdOrSlug); return l == null ? null : s.ToList(l); });
        }

        public static TwitterResponse<TwitterUserCollection> GetMembers(OAuthTokens tokens, string owner, string listIdOrSlug)
        {
            return GetMembers(tokens, owner, listIdOrSlug, new GetListMembersOptions());
        }

        public static TwitterResponse<TwitterUserCollection> GetMembers(OAuthTokens tokens, string owner, string listIdOrSlug, GetListMembersOptions options)
        {
            return TwitterFriendship.Users(tokens, options.Cursor, (s, me) =>
            {
                ListRec l = s.List(owner, listIdOrSlug);
                return l == null ? null : l.Members.Select(id => s.User(id));
            });
        }

        public static TwitterResponse<TwitterUserCollection> GetSubscribers(OAuthTokens tokens, string owner, string listIdOrSlug)
        {
            return TwitterFriendship.Users(tokens, -1, (s, me) =>
            {
                ListRec l = s.List(owner, listIdOrSlug);
                return l == null ? null : l.Subscribers.Select(id => s.User(id));
            });
        }

        /// <summary>The statuses of the list's members, newest first.</summary>
        public static TwitterResponse<TwitterStatusCollection> GetStatuses(OAuthTokens tokens, string owner, string listIdOrSlug, ListStatusesOptions options)
        {
            return TwitterTimeline.Statuses(tokens, options, (s, me) =>
            {
                ListRec l = s.List(owner, listIdOrSlug);
                return l == null ? null : s.Statuses.Where(st => l.Members.Contains(st.UserId));
            });
        }

        /// <summary>Makes a list owned by the signed-in account, who must be the named owner.</summary>
        public static TwitterResponse<TwitterList> New(OAuthTokens tokens, string owner, string name, bool isPublic, string description)
        {
            if (string.IsNullOrEmpty(name))
            {
                return Store.Fail<TwitterList>(RequestResult.BadRequest);
            }
            return Store.Call(tokens, (s, me) =>
            {
                string slug = name.Trim().ToLowerInvariant().Replace(' ', '-');
                if (s.User(owner) != me || s.List(owner, slug) != null)
                {
                    return null;
                }
                ListRec l = new ListRec { Id = (long)s.NewId(), OwnerId = me.Id, Name = name, Slug = slug, Description = description, IsPublic = isPublic };
                s.Lists.Add(l);
                return s.ToList(l);
            });
        }

        public static TwitterResponse<TwitterList> Delete(OAuthTokens tokens, string owner, string listIdOrSlug)
        {
            return Store.Call(tokens, (s, me) =>
            {
                ListRec l = s.List(owner, listIdOrSlug);
                if (l == null || l.OwnerId != me.Id)
                {
                    return null;
                }
                s.Lists.Remove(l);
                return s.ToList(l);
            });
        }

        public static TwitterResponse<TwitterList> AddMember(OAuthTokens tokens, string owner, string listIdOrSlug, decimal userId)
        {
            return Store.Call(tokens, (s, me) =>
            {
                ListRec l = s.List(owner, listIdOrSlug);
                if (l == null || l.OwnerId != me.Id || s.User(userId) == null)
                {
                    return null;
                }
                if (!l.Members.Contains((long)userId))
                {
                    l.Members.Add((long)userId);
                }
                return s.ToList(l);
            });
        }

        static TwitterResponse<TwitterListCollection> Lists(OAuthTokens tokens, long cursor, Func<Store, UserRec, IEnumerable<ListRec>> query, string screenName)
        {
            TwitterResponse<TwitterListCollection> r = Store.Call(tokens, (s, me) =>
            {
                UserRec u = s.User(screenName);
                if (u == null)
                {
                    return null;
                }
                long next;
                TwitterListCollection page = new TwitterListCollection();
                foreach (ListRec l in Store.Slice(query(s, u).ToList(), cursor, out next))
                {
                    page.Add(s.ToList(l));
                }
                page.NextCursor = (int)next;
                return page;
            });
            if (r.ResponseObject != null)
            {
                r.ResponseObject.Fetch = next => Lists(tokens, next, query, screenName);
            }
            return r;
        }
    }
}
