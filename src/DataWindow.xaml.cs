/*
 * Shows the shared DataManager's maps, spawns, groups, units and scripts in five grids and lets
 * the user edit them through pgMain. Loading the window binds the grids. Choosing a row shows that
 * item in pgMain. Each add button creates an object marked CustomObject, appends it to its
 * collection, rebinds the grid, switches to its tab and selects it. Closing the window writes the
 * objects back through the manager.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using AnvilMG.Models;

namespace AnvilMG
{
    /// <summary>
    /// Interaction logic for DataWindow.xaml
    /// </summary>
    public partial class DataWindow : Window
    {
        /// <summary>
        /// Assigned only in WindowLoaded, so every other handler depends on the Loaded event having
        /// run first.
        /// </summary>
        private DataManager _dm;

        public DataWindow()
        {
            InitializeComponent();
        }

        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            _dm = DataManager.Instance;

            dgMaps.ItemsSource = _dm.Maps;
            dgSpawns.ItemsSource = _dm.Spawns;
            dgGroups.ItemsSource = _dm.Groups;
            dgUnits.ItemsSource = _dm.Units;
            dgScripts.ItemsSource = _dm.Scripts;
        }

        private void dgDataSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // All five grids share this handler; the sender tells which grid changed, so pgMain
            // follows whichever grid was clicked last.
            var dg = (DataGrid)sender;
            pgMain.SelectedObject = dg.SelectedItem;
        }

        private void btnAddMapClick(object sender, RoutedEventArgs e)
        {
            var newMap = new Map { CustomObject = true };
            _dm.Maps.Add(newMap);

            // refresh list
            dgMaps.ItemsSource = null;
            // Setting ItemsSource to null first is needed because assigning the same collection
            // reference again is not a change, so the grid would not re-read the list and show the
            // new item.
            dgMaps.ItemsSource = _dm.Maps;
            tiMaps.IsSelected = true;
            pgMain.SelectedObject = newMap;
        }

        private void btnAddSpawnClick(object sender, RoutedEventArgs e)
        {
            var newSpawn = new Spawn { CustomObject = true };
            _dm.Spawns.Add(newSpawn);

            // refresh list
            dgSpawns.ItemsSource = null;
            dgSpawns.ItemsSource = _dm.Spawns;
            tiSpawns.IsSelected = true;
            pgMain.SelectedObject = newSpawn;
        }

        private void btnAddGroupClick(object sender, RoutedEventArgs e)
        {
            var newGroup = new GroupTemplate { CustomObject = true };
            _dm.Groups.Add(newGroup);

            // refresh list
            dgGroups.ItemsSource = null;
            dgGroups.ItemsSource = _dm.Groups;
            tiGroups.IsSelected = true;
            pgMain.SelectedObject = newGroup;
        }

        private void btnAddUnitClick(object sender, RoutedEventArgs e)
        {
            var newUnit = new Unit { CustomObject = true };
            _dm.Units.Add(newUnit);

            // refresh list
            dgUnits.ItemsSource = null;
            dgUnits.ItemsSource = _dm.Units;
            tiUnits.IsSelected = true;
            pgMain.SelectedObject = newUnit;
        }

        private void WindowClosing(object sender, CancelEventArgs e)
        {
            // Changes made in the grids or pgMain are saved only here, when the window closes.
            _dm.WriteObjects();
        }

        private void DownloadSelectedScript(object sender, RoutedEventArgs e)
        {
            var script = (Script)dgScripts.SelectedItem;

            // Wrapped in a one-item list to pass the single selected script to DownloadDialog.
            var scriptList = new List<Script> { script };
            var dlDialog = new DownloadDialog(scriptList);
            dlDialog.ShowDialog();
        }
    }
}
