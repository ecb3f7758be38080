/*
 * Describes a reusable group for editing in a property grid: a name, a description, position text
 * and a list of unit templates. It also offers a comma-separated list of unit names for display.
 * It is design data only, and ToSQM refuses to render it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using Newtonsoft.Json;

namespace AnvilMG.Models
{
    class GroupTemplate : BaseMissionModel<GroupTemplate>
    {
        private string _name;
        private string _description;

        private string _position;

        private List<UnitTemplate> _items = new List<UnitTemplate>();

        #region MissionModels
        /// <summary>
        /// Always throws, so code that serializes models must never reach a GroupTemplate.
        /// </summary>
        internal override string ToSQM()
        {
            throw new NotSupportedException("GroupTemplates cannot be used in SQM files - use Group instead");
        }
        #endregion

        #region Mission Settings
        [Editor(typeof(Xceed.Wpf.Toolkit.PropertyGrid.Editors.CollectionEditor), typeof(Xceed.Wpf.Toolkit.PropertyGrid.Editors.CollectionEditor))]
        [Description("The units that make up this group."), DisplayName("Disposition")]
        public List<UnitTemplate> Units
        {
            get
            {
                return _items;
            }
            set
            {
                _items = value;
            }
        }

        /// <summary>
        /// Left out of JSON because it is derived from Units. The empty setter discards any value
        /// assigned to it.
        /// </summary>
        [JsonIgnore]
        public string UnitNames
        {
            // used to display the units in a group
            get
            {
                // Joins the units' AnvilName values with a comma and a space; for example, units a
                // and b give "a, b". An empty list gives an empty string.
                return string.Join(", ", _items.Select(o => o.AnvilName));
            }
            set
            {
            }
        }

        [Description("The alphanumeric name for this group.  Use only a to z, and 0-9 and no spaces.")]
        [Category("General")]
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        [Category("General"), Description("A brief description of the group - for your information only")]
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
            }
        }

        /// <summary>
        /// Kept as raw text; nothing here parses or checks the x,y,z format.
        /// </summary>
        [Description("The starting position of this group enter as 'x,y,z', for instance '124,23,12'")]
        [Category("Disposition")]
        public string Position
        {
            get
            {
                return _position;
            }
            set
            {
                _position = value;
            }
        }

        #endregion
    }
}
