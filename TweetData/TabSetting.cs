/*
 * Typed, serializable collections built on CollectionBase, one of tab types and one of per-tab
 * display settings, together with the settings record itself. Each collection casts its untyped
 * inner List to the element type, so the indexer and Add work only with that type.
 * TabSettingCollection can also find and remove entries by TabName, and it always uses the first
 * match.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace TweetData
{
    [Serializable]
    public class UserListTabTypeCollection : System.Collections.CollectionBase
    {
        public UserListTabType this[int index]
        {
            get { return (UserListTabType)List[index]; }
            set { List[index] = value; }
        }

        public UserListTabTypeCollection()
            : base()
        {
        }

        public int Add(UserListTabType value)
        {
            return List.Add(value);
        }

        public int IndexOf(UserListTabType value)
        {
            return List.IndexOf(value);
        }

        public void Insert(int index, UserListTabType value)
        {
            List.Insert(index, value);
        }

        public void Remove(UserListTabType value)
        {
            List.Remove(value);
        }
    }

    [Serializable]
    public class TabSettingClass
    {
        public Font TweetFont;
        public Color TweetForeColor;
        public Color TweetBackColor;

        public Boolean TweetVisibleCheck;
        public Boolean AutoTweetCheck;

        public String TabName;

        /// <summary>
        /// Leaves every field at its default, with a null font and a null name.
        /// </summary>
        public TabSettingClass()
        {
        }

        public TabSettingClass(Font f, Color fColor, Color bColor, Boolean tvc, Boolean atc, String name)
        {
            this.TweetFont = f;
            this.TweetForeColor = fColor;
            this.TweetBackColor = bColor;
            this.TweetVisibleCheck = tvc;
            this.AutoTweetCheck = atc;
            this.TabName = name;
        }
    }

    [Serializable]
    public class TabSettingCollection : System.Collections.CollectionBase
    {
        public TabSettingClass this[int index]
        {
            get { return (TabSettingClass)List[index]; }
            set { List[index] = value; }
        }

        public TabSettingCollection()
            : base()
        {
        }

        public int Add(TabSettingClass value)
        {
            return List.Add(value);
        }

        public int IndexOf(TabSettingClass value)
        {
            return List.IndexOf(value);
        }

        public void Insert(int index, TabSettingClass value)
        {
            List.Insert(index, value);
        }

        public void Remove(TabSettingClass value)
        {
            List.Remove(value);
        }

        public void Remove(String tabName)
        {
            int index = 0;
            // tsc starts as a new instance that is not in the list. If no TabName matches,
            // nothing is removed.
            TabSettingClass tsc = new TabSettingClass();
            for (; index < List.Count; index++)
            {
                if (((TabSettingClass)List[index]).TabName == tabName)
                {
                    tsc = (TabSettingClass)List[index];
                    break;
                }
            }

            if (index < List.Count)
            {
                List.Remove(tsc);
            }
        }

        /// <summary>
        /// Returns the position of the first entry with this name, or -1. With the names ["Home",
        /// "Mentions"], Search("Mentions") returns 1.
        /// </summary>
        public int Search(String name)
        {
            Int32 found = -1;
            Int32 index = 0;
            foreach (TabSettingClass setting in List)
            {
                if (setting.TabName == name)
                {
                    found = index;
                    break;
                }
                index++;
            }
            return found;
        }

        /// <summary>
        /// Works the same as the indexer's getter and throws for an index out of range.
        /// </summary>
        public TabSettingClass Get(Int32 index)
        {
            return (TabSettingClass)List[index];
        }
    }
}
