/*
 * Enumerates the tab content kinds, valued 0 to 18. TweetTabType.Type holds one of them, and
 * GetTimeLine's switch has a loading case for thirteen of them.
 */
namespace TweetData
{
    public enum TabTypes
    {
        HomeTimeLine = 0,
        Mention = 1,
        DirectMessage = 2,
        Favorite = 3,
        UserList = 4,
        UserTimeLine = 5,
        RetweetedByMe = 6,
        RetweetedOfMe = 7,
        RetweetedToMe = 8,
        Follows = 9,
        Followers = 10,
        TweetSearch = 11,
        UserSearch = 12,
        SentDirectMessage = 13,
        FollowingToMeList = 14,
        ListCollections = 15,
        ListMembers = 16,
        ListFollowers = 17,
        RelatedTweets = 18
    }
}
