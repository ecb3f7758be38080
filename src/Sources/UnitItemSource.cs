/*
 * Supplies the property grid with the AnvilName of every unit DataManager holds, in that order,
 * rebuilt on each call; null names are added as they are.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;
using AnvilMG.Models;

namespace AnvilMG.Sources
{
    class UnitItemSource : IItemsSource
    {
        public ItemCollection GetValues()
        {
            ItemCollection itemCollection = new ItemCollection();
            IEnumerable<String> units = DataManager.Instance.Units.Select(o => o.AnvilName);
            foreach (String m in units)
            {
                itemCollection.Add(m);
            }
            return itemCollection;
        }
    }
}
