/*
 * Typed list of TweetTabType built on CollectionBase, where each member forwards to the inner
 * IList. Add returns the new item's index, and the indexer casts items back to TweetTabType.
 */
using System.Collections.Generic;

namespace TweetData
{
	[System.Serializable]
	public class TweetTabTypeCollection:System.Collections.CollectionBase
	{
		public TweetTabTypeCollection()
			: base()
		{
		}
		public int Add(TweetTabType value)
		{
			return base.List.Add(value);
		}
		public int IndexOf(TweetTabType value)
		{
			return base.List.IndexOf(value);
		}

		public void Insert(int index, TweetTabType value)
		{
			base.List.Insert(index, value);
		}
		public void Remove(TweetTabType value)
		{
			base.List.Remove(value);
		}

		public TweetTabType this[int index]
		{
			get { return (TweetTabType)this.List[index]; }
			set { this.List[index] = value; }
		}
	}
}
