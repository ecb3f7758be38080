// Stand-in for the Extended WPF Toolkit's PropertyGrid, its item-source attributes and the editors
// that the models name: the grid edits the selected object's browsable properties, a row each, with
// a pick list, a line-per-entry box, a nested item list or a text box by the property.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;
using Xceed.Wpf.Toolkit.PropertyGrid.Editors;

namespace Xceed.Wpf.Toolkit.PropertyGrid
{
    /// <summary>
    /// Unlike the toolkit's grid, this one has no category grouping, sorting or search box, and its
    /// rows follow the order in which TypeDescriptor returns the properties.
    /// </summary>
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
                    .Select(p => Row(value, p))
                    .ToList();
            }
        }

        private static FrameworkElement Row(object owner, PropertyDescriptor property)
        {
            var label = new TextBlock { Text = property.DisplayName, ToolTip = property.Description, Width = 110 };
            var row = new DockPanel { Margin = new Thickness(2) };
            DockPanel.SetDock(label, Dock.Left);
            row.Children.Add(label);
            row.Children.Add(Editor(owner, property));
            return row;
        }

        private static FrameworkElement Editor(object owner, PropertyDescriptor property)
        {
            var itemsSource = (ItemsSourceAttribute)property.Attributes[typeof(ItemsSourceAttribute)];
            if (itemsSource != null)
            {
                var comboBox = new ComboBox { IsEditable = true, ItemsSource = ((IItemsSource)Activator.CreateInstance(itemsSource.Type)).GetValues() };
                comboBox.SetBinding(ComboBox.TextProperty, new Binding(property.Name) { Source = owner, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
                return comboBox;
            }

            var value = property.GetValue(owner);
            if (property.PropertyType == typeof(List<string>))
            {
                var lines = (List<string>)value ?? new List<string>();
                property.SetValue(owner, lines);
                var linesBox = new TextBox { AcceptsReturn = true, Text = string.Join(Environment.NewLine, lines) };
                linesBox.TextChanged += (sender, e) =>
                {
                    lines.Clear();
                    lines.AddRange(linesBox.Text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries));
                };
                return linesBox;
            }

            var editor = (EditorAttribute)property.Attributes[typeof(EditorAttribute)];
            if (editor != null && editor.EditorTypeName == typeof(CollectionEditor).AssemblyQualifiedName)
            {
                var items = new StackPanel();
                FillItems(items, (IList)value, property.PropertyType.GetGenericArguments()[0]);
                return items;
            }

            if (property.IsReadOnly)
            {
                return new TextBlock { Text = Convert.ToString(value) };
            }
            var textBox = new TextBox();
            textBox.SetBinding(TextBox.TextProperty, new Binding(property.Name) { Source = owner, Mode = BindingMode.TwoWay });
            return textBox;
        }

        private static void FillItems(StackPanel panel, IList items, Type itemType)
        {
            panel.Children.Clear();
            for (var i = 0; i < items.Count; i++)
            {
                var index = i;
                var remove = new Button { Content = "Remove", VerticalAlignment = VerticalAlignment.Top };
                remove.Click += (sender, e) =>
                {
                    items.RemoveAt(index);
                    FillItems(panel, items, itemType);
                };
                var entry = new DockPanel { Margin = new Thickness(0, 0, 0, 4) };
                DockPanel.SetDock(remove, Dock.Right);
                entry.Children.Add(remove);
                entry.Children.Add(new PropertyGrid { SelectedObject = items[i] });
                panel.Children.Add(entry);
            }
            var add = new Button { Content = "Add", HorizontalAlignment = HorizontalAlignment.Left };
            add.Click += (sender, e) =>
            {
                items.Add(Activator.CreateInstance(itemType));
                FillItems(panel, items, itemType);
            };
            panel.Children.Add(add);
        }
    }
}

namespace Xceed.Wpf.Toolkit.PropertyGrid.Attributes
{
    public interface IItemsSource
    {
        ItemCollection GetValues();
    }

    /// <summary>
    /// In the toolkit, ItemCollection is a list of Item entries that pair a value with a display
    /// name. Here it holds bare objects, so a pick list's values are the shown entries themselves.
    /// </summary>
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
