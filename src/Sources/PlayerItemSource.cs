/*
 * Supplies a property grid drop-down with three fixed player choices, NON PLAYABLE, PLAYER
 * COMMANDER and PLAY CDG, in that order. A new collection is built on each call.
 */
namespace AnvilMG.Sources
{
    class PlayerItemSource : Xceed.Wpf.Toolkit.PropertyGrid.Attributes.IItemsSource
    {

        public Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemCollection GetValues()
        {
            Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemCollection sideValues = 
                new Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemCollection();
            sideValues.Add("NON PLAYABLE");
            sideValues.Add("PLAYER COMMANDER");
            sideValues.Add("PLAY CDG");

            return sideValues;
        }
    }
}
