/*
 * Supplies a property grid drop-down with the two side names EAST and WEST, the same strings the
 * generators compare Side against.
 */
namespace AnvilMG.Sources
{
    class SideItemSource : Xceed.Wpf.Toolkit.PropertyGrid.Attributes.IItemsSource
    {
        public Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemCollection GetValues()
        {
            Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemCollection sideValues = new Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemCollection();
            sideValues.Add("EAST");
            sideValues.Add("WEST");

            return sideValues;
        }
    }
}
