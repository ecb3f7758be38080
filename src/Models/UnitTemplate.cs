/*
 * Holds a unit's Anvil name and init text for editing in a property grid, where the name is picked
 * from UnitItemSource. Neither value is used to write mission files: ToSQM throws and directs
 * callers to Unit for that.
 */
using AnvilMG.Sources;
using System;
using System.ComponentModel;

namespace AnvilMG.Models
{
    class UnitTemplate : BaseMissionModel<UnitTemplate>
    {
        private string _anvilUnitName;
        private string _init;
        internal override string ToSQM()
        {
            throw new NotSupportedException("UnitTemplates cannot be used in SQM files - use Unit instead");
        }

        [Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemsSource(typeof(UnitItemSource)), Category("General"), Description("The Anvil Name that uniquely identifies the unit - e.g. 'My_USMC_Soldier'."), DisplayName("Unit Name (Anvil)")]
        public string AnvilName
        {
            get { return _anvilUnitName; }
            set { _anvilUnitName = value; }
        }
        [Category("General"), Description("The value entered into the 'init' field for this unit in the mission editor."), DisplayName("Init Value")]
        public string Init
        {
            get { return _init; }
            set { _init = value; }
        }
    }
}
