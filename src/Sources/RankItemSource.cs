/*
 * Gives the property grid a fixed list of seven rank strings. A new unit's default, SERGEANT, is
 * among them, and PRIVATE is the rank that Unit.ToSQM leaves out.
 */
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;

namespace AnvilMG.Sources
{
    class RankItemSource : IItemsSource
    {
        public ItemCollection GetValues()  {
            ItemCollection itemCollection = new ItemCollection();
            itemCollection.Add("PRIVATE");
            itemCollection.Add("CORPORAL");
            itemCollection.Add("SERGEANT");
            itemCollection.Add("LIEUTENANT");
            itemCollection.Add("CAPTAIN");
            itemCollection.Add("MAJOR");
            itemCollection.Add("COLONEL");
            return itemCollection;
        }
    }
}
