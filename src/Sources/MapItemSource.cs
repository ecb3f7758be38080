/*
 * Supplies the property grid with the name of every map DataManager holds, in that order, rebuilt
 * on each GetValues call; duplicate names stay as separate entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;
using AnvilMG.Models;

namespace AnvilMG.Sources
{
    class MapItemSource : IItemsSource
    {
        public ItemCollection GetValues() {
            ItemCollection itemCollection = new ItemCollection();
            IEnumerable<String> maps = DataManager.Instance.Maps.Select(o => o.MapName);
            foreach (String m in maps)
            {
                itemCollection.Add(m);
            }
            return itemCollection;
        }
    }
}
