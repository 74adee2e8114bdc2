/*
 * Maps a list of strings to one string column by joining the items with commas on write and
 * splitting on commas on read. NHibernate calls NullSafeSet when saving and NullSafeGet when
 * loading. The copy, assemble and disassemble hooks all go through DeepCopy, which builds a fresh
 * List<string> from the text of each non-null item. Equals compares lists item by item as text, so
 * two separate lists with the same content count as equal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Text;
using NHibernate;
using NHibernate.Engine;
using NHibernate.SqlTypes;
using NHibernate.UserTypes;

namespace Quabevo.Core.NH
{
    public class ListStrings : IUserType
    {
        /// <summary>
        /// The same character is used to join and to split, so an item containing a comma, such as
        /// "a,b", is read back as two items.
        /// </summary>
        private static readonly char SPLITTER = ',';

        /// <summary>
        /// The whole list occupies a single string column, which is why NullSafeGet reads only
        /// names[0].
        /// </summary>
        private static readonly SqlType[] TYPES = new SqlType[]
        {
            NHibernateUtil.String.SqlType
        };

        #region IUserType Members

        public object DeepCopy(object value)
        {
            if (value == null) return null;
            var list = (IList)value;
            var ret = new List<string>();
            int i = 0;
            // Null items are skipped and other items are stored through ToString, so ["a", null,
            // 5] copies to ["a", "5"].
            while(i < list.Count)
            {
                if (null == list[i])
                { }
                else ret.Add(list[i].ToString());
                i++;
            }
            return ret;
        }

        public bool IsMutable
        {
            get { return false; }
        }

        public object Replace(object original, object target, object owner)
        {
            return original;
        }

        public object Assemble(object cached, object owner)
        {
            return DeepCopy(cached);
        }

        public object Disassemble(object value)
        {
            return DeepCopy(value);
        }

        public new int GetHashCode(object x)
        {
            return x.GetHashCode();
        }

        public object NullSafeGet(DbDataReader rs, string[] names, ISessionImplementor session, object owner)
        {
            // A database NULL yields a null list. An empty string is not treated as null: it
            // splits into a one-element list holding "".
            var dbString = (string)NHibernateUtil.String.NullSafeGet(rs, names[0], session);
            if (dbString != null)
            {
                return StringToList(dbString);
            }
            return null;
        }

        public void NullSafeSet(DbCommand cmd, object value, int index, ISessionImplementor session)
        {
            // A null list is written as database NULL. Any other list is joined first, so an empty
            // list is stored as an empty string.
            if (value != null)
            {
                var list = (IList)value;
                string convertedValue = ListToString(list);
                NHibernateUtil.String.NullSafeSet(cmd, convertedValue, index, session);
            }
            else
            {
                NHibernateUtil.String.NullSafeSet(cmd, value, index, session);
            }
        }

        public Type ReturnedType
        {
            get { return typeof(IList); }
        }

        public SqlType[] SqlTypes
        {
            get { return TYPES; }
        }

        public new bool Equals(object x, object y)
        {
            // Reference equality returns early, including the case where both values are null.
            if (x == y)
                return true;
            if (x == null || y == null)
                return false;


            var listX = (IList)x;
            var listY = (IList)y;
            if (listX.Count != listY.Count)
                return false;

            // Items are compared by their ToString text at each position, so 1 and "1" count as
            // equal.
            for (int i = 0; i < listX.Count; i++)
            {
                string iValueX = listX[i].ToString();
                string iValueY = listY[i].ToString();
                if (iValueX != iValueY)
                {
                    return false;
                }

            }
            return true;
        }

        #endregion

        private string ListToString(IList list)
        {
            if (list.Count == 0)
            {
                return string.Empty;
            }

            // output like "Item1,Item2,Item3"

            var sb = new StringBuilder();

            // For ["a", "b", "c"], the loop appends "a," and "b,", and the final append adds "c",
            // giving "a,b,c".
            for (int i = 0; i < list.Count - 1; i++)
            {
                sb.Append(list[i]).Append(SPLITTER);
            }

            // adding last element without SPLITTER
            sb.Append(list[list.Count - 1]);

            return sb.ToString();
        }

        private IList StringToList(string value)
        {
            // Split keeps empty pieces, so "a,,b" gives ["a", "", "b"] and a trailing comma adds a
            // final "".
            string[] vals = value.Split(SPLITTER);
            var list = new List<string>();
            for (int i = 0; i < vals.Length; i++)
            {
                list.Add(vals[i]);
            }
            return list;
        }

    }
}
