/*
 * Enumerates location kinds: None, Inner, Outer, then eight directions clockwise from Upper,
 * valued 0 to 10.
 */
namespace TweetData
{
    public enum LocationKind
    {
        None = 0,
        Inner = 1,
        Outer = 2,
        Upper = 3,
        UpperRight = 4,
        Right = 5,
        LowerRight = 6,
        Lower = 7,
        LowerLeft = 8,
        Left = 9,
        UpperLeft = 10
    }
}
