// Stand-in for the Extended WPF Toolkit's PropertyGrid, its item-source attributes and the editors
// that the models name: the grid lists the selected object's browsable properties, read only.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;

namespace Xceed.Wpf.Toolkit.PropertyGrid
{
    public class PropertyGrid : ItemsControl
    {
        private object _selectedObject;

        public object SelectedObject
        {
            get { return _selectedObject; }
            set
            {
                _selectedObject = value;
                ItemsSource = value == null ? null : TypeDescriptor.GetProperties(value).Cast<PropertyDescriptor>()
                    .Where(p => p.IsBrowsable)
                    .Select(p => p.DisplayName + ": " + p.GetValue(value))
                    .ToList();
            }
        }
    }
}

namespace Xceed.Wpf.Toolkit.PropertyGrid.Attributes
{
    public interface IItemsSource
    {
        ItemCollection GetValues();
    }

    public class ItemCollection : List<object>
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class ItemsSourceAttribute : Attribute
    {
        private Type _type;

        public ItemsSourceAttribute(Type type)
        {
            _type = type;
        }

        public Type Type
        {
            get { return _type; }
        }
    }
}

namespace Xceed.Wpf.Toolkit.PropertyGrid.Editors
{
    public class CollectionEditor
    {
    }

    public class TextBoxEditor
    {
    }
}
