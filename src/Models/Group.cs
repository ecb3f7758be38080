/*
 * Holds a list of items and renders them as a tab-indented "class Groups" block. The block opens
 * with an items= line giving the list count, followed by each item's text in list order.
 */
using System.Collections.Generic;

namespace AnvilMG.Models
{
    class Group : BaseMissionModel<Group>
    {
        protected List<Item> _items = new List<Item>();

        internal override string ToSQM()
        {
            string result = "\tclass Groups" + System.Environment.NewLine;
            result += "\t{" + System.Environment.NewLine;
            result += "\t\titems=" + ItemCount.ToString() + ";" + System.Environment.NewLine;

            foreach (var i in _items)
            {
                result += i.ToSQM();
            }

            result += "\t};" + System.Environment.NewLine;

            return result;
        }

        internal void Add(Item i)
        {
            _items.Add(i);
        }

        internal void Clear()
        {
            _items.Clear();
        }

        internal int ItemCount
        {
            get
            {
                return _items.Count;
            }
        }

        /// <summary>
        /// Replacing the list through this setter also changes what ItemCount reports and what
        /// ToSQM writes.
        /// </summary>
        internal List<Item> Items
        {
            get
            {
                return _items;
            }
            set
            {
                _items = value;
            }
        }

    }
}
