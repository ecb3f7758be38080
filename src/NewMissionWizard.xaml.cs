/*
 * Code-behind for the new-mission wizard window. The constructor fills the group, script and map
 * choices from the shared data manager. SetGenerator copies an existing generator's settings into
 * the controls, and the read-only properties turn the controls back into generator values. Weather
 * travels as 0–1 fractions in the generator and as 0–100 integers in the controls, so the scaling
 * here must stay in step with both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using AnvilMG.Models;
using AnvilMG.Generators;
using AnvilMG.Sources;

namespace AnvilMG
{
	/// <summary>
	/// Interaction logic for NewMissionWizard.xaml
	/// </summary>
	public partial class NewMissionWizard : Window
	{
		public NewMissionWizard()
		{
			InitializeComponent();

			// The available list holds bare group names, which AppendSelectedGroupTo casts back to
			// string.
			lvAvailableGroups.ItemsSource = from o in DataManager.Instance.Groups select o.Name;
			lvScripts.ItemsSource = DataManager.Instance.Scripts;
			foreach (string mapName in from o in DataManager.Instance.Maps select o.MapName)
				cbMap.Items.Add(mapName);

		}//end constructor

		internal void SetGenerator(BaseGenerator generator)
		{
			txtMissionName.Text = generator.Name;
			cbMap.SelectedItem = generator.MapName;
			txtMissionDescription.Text = generator.Description;
			// Fractions are scaled to whole percents and truncated: 0.457 becomes 45, which
			// StartWeather reads back as 0.45.
			iudStartWeather.Value = (int)(generator.MissionIntel.StartWeather * 100);
			iudEndWeather.Value = (int)(generator.MissionIntel.ForecastWeather * 100);
			dtpStartDate.Value = generator.MissionIntel.MissionStart;

			generator.RequiredScripts.ForEach(o =>
			{
				this.lvScripts.SelectedItems.Add(o);
			});

			// The side lists are cleared first so calling SetGenerator again replaces groups
			// instead of adding to them.
			this.lvBlueGroups.Items.Clear();
			this.lvRedGroups.Items.Clear();

			// Groups whose side is WEST go to the blue list and EAST to the red list; any other
			// side appears in neither.
			generator.Groups
				.Where(o => o.Side == "WEST")
				.ToList()
				.ForEach(o => lvBlueGroups.Items.Add(new AnvilListBoxItem (o.AnvilName)));

			generator.Groups
				.Where(o => o.Side == "EAST")
				.ToList()
				.ForEach(o => lvRedGroups.Items.Add(new AnvilListBoxItem(o.AnvilName)));

			// Random is checked for any type not named here, matching the fallback in MissionType.
			switch (generator.MissionType)
			{
				case MissionGeneratorType.CaptureMission:
					rbCapture.IsChecked = true;
					break;

				case MissionGeneratorType.DefensiveMission:
					rbDefend.IsChecked = true;
					break;

				case MissionGeneratorType.PatrolMission:
					rbPatrol.IsChecked = true;
					break;

				case MissionGeneratorType.AirPatrolMission:
					rbAirPatrol.IsChecked = true;
					break;

				default:
					rbRandom.IsChecked = true;
					break;
			}
			cbBluforWP.IsChecked = generator.GenerateBluforWaypoints;
		}//end method SetGenerator()

		private void btnRedAddClick(object sender, RoutedEventArgs e)
		{ AppendSelectedGroupTo(lvRedGroups); }
		
		private void btnRedRemoveClick(object sender, RoutedEventArgs e)
		{
			// After removal the selection moves to the previous item; removing index 3 selects 2,
			// while removing index 0 keeps index 0, now the former second item.
			int idx = lvRedGroups.SelectedIndex;
			lvRedGroups.Items.Remove(lvRedGroups.SelectedItem);
			lvRedGroups.SelectedIndex = idx > 0 ? idx - 1 : idx;
			lvRedGroups.Focus();
		}//end method btnRedRemoveClick()

		private void btnBlueAddClick(object sender, RoutedEventArgs e)
		{ AppendSelectedGroupTo(lvBlueGroups); }

		private void btnBlueRemoveClick(object sender, RoutedEventArgs e)
		{ 
			int idx = lvBlueGroups.SelectedIndex;
			lvBlueGroups.Items.Remove(lvBlueGroups.SelectedItem);
			lvBlueGroups.SelectedIndex = idx > 0 ? idx - 1 : idx;
			lvBlueGroups.Focus();
		}//end method btnBlueRemoveClick()

		/// <summary>
		/// Does nothing when no available group is selected; the same group may be added more than
		/// once.
		/// </summary>
		private void AppendSelectedGroupTo(ListView lv)
		{
			string val = (string)lvAvailableGroups.SelectedItem;
			if (val == null)
				return;
			lv.Items.Add(new AnvilListBoxItem(val));
		}//end method AppendSelectedGroupTo()

		/// <summary>
		/// Matching is case-insensitive through ToUpper, and an empty filter restores the full
		/// list.
		/// </summary>
		private void tbFilterAvailableGroupsKeyUp(object sender, KeyEventArgs e)
		{
			if (tbFilterAvailableGroups.Text.Length == 0)
			{
				lvAvailableGroups.ItemsSource = from o in DataManager.Instance.Groups
														select o.Name;
				return;
			}

			lvAvailableGroups.ItemsSource = from o in DataManager.Instance.Groups
													  where o.Name.ToUpper().Contains(tbFilterAvailableGroups.Text.ToUpper())
													  select o.Name;
		}//end method tbFilterAvailableGroupsKeyUp()

		#region Properties

		/// <summary>
		/// Wraps a group name for the side lists; ToString returns the name, which BlueGroups and
		/// RedGroups read back.
		/// </summary>
		internal class AnvilListBoxItem
		{
			private string _value;

			internal AnvilListBoxItem(string val)
			{_value = val;} 

			public override string ToString()
			{ return _value; }

			internal string Value
			{
				get { return _value; }
				set { _value = value; }
			}
		}//end class AnvilListBoxItem

		internal Xceed.Wpf.Toolkit.Wizard GetWizard
		{ get { return this.wizNewMission; } }

		internal string MissionName
		{
			get { return txtMissionName.Text; }
		}

		internal string MissionDescription
		{ get { return txtMissionDescription.Text; } }

		/// <summary>
		/// The nullable integer divided by 100d is a nullable double; if the control holds no
		/// value, .Value throws InvalidOperationException.
		/// </summary>
		internal double StartWeather
		{ 
			get 
			{
				return (iudStartWeather.Value / 100d).Value;
			}
		}//end prop StartWeather

		internal double ForecastWeather
		{
			get
			{
				return (iudEndWeather.Value / 100d).Value;
			}
		}//end prop ForecastWeather

		internal DateTime? StartDate
		{ get { return dtpStartDate.Value; } }

		/// <summary>
		/// Returns an empty string when no map is chosen.
		/// </summary>
		internal string MapName
		{
			get
			{
				var mapName = cbMap.SelectedValue;
				return mapName == null ? "" : mapName.ToString();
			}
		}//end prop mapName

		/// <summary>
		/// Each call builds a new list from the items' display text, so changing it does not change
		/// the control.
		/// </summary>
		internal List<string> BlueGroups
		{
			get
			{
				List<string> blueGroups = new List<string>();
				foreach (var blueGroup in lvBlueGroups.Items)
					blueGroups.Add(blueGroup.ToString());
				return blueGroups;
			}
		}//end prop BlueGroups

		internal List<string> RedGroups
		{
			get
			{
				List<string> redGroups = new List<string>();
				foreach (var redGroup in lvRedGroups.Items)
					redGroups.Add(redGroup.ToString());
				return redGroups;
			}
		}//end prop redGroups

		/// <summary>
		/// Every selected item is cast to Script, so the list must only ever hold Script objects.
		/// </summary>
		internal List<Script> RequiredScripts
		{
			get { return lvScripts.SelectedItems.Cast<Script>().ToList(); }
		}

		/// <summary>
		/// The buttons are tested in this order and the first checked one wins; with none checked
		/// the mission is random.
		/// </summary>
		internal MissionGeneratorType MissionType
		{
			get
			{
				if (rbCapture.IsChecked == true && rbCapture.IsChecked.HasValue)
					return MissionGeneratorType.CaptureMission;
				else if (rbDefend.IsChecked == true && rbDefend.IsChecked.HasValue)
					return MissionGeneratorType.DefensiveMission;
				else if (rbPatrol.IsChecked == true && rbPatrol.IsChecked.HasValue)
					return MissionGeneratorType.PatrolMission;
				else if (rbAirPatrol.IsChecked == true && rbAirPatrol.IsChecked.HasValue)
					return MissionGeneratorType.AirPatrolMission;
				else
					return MissionGeneratorType.RandomMission;
			}
		} //end prop MissionType

		internal bool GenerateBluforWaypoints
		{ get { return cbBluforWP.IsChecked == true && cbBluforWP.IsChecked.HasValue; } } //end prop GenerateBluforWaypoints

		#endregion Properties
	}//end class NewMissionWizard
}
