using AnvilMG.Models;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;

namespace AnvilMG.Sources
{
	/// <summary>
	/// Feeds a property grid choice list with every group the data manager holds, rebuilt on each
	/// call.
	/// </summary>
	class GroupItemSource : IItemsSource
	{
		public ItemCollection GetValues()
		{
			var l = new ItemCollection();
			foreach(var o in DataManager.Instance.Groups)
			{
				l.Add(o);
			}

			return l;
		}
	}
}
