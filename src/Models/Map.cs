/*
 * Holds a map's name and the list of addons it needs, both editable in a property grid. A Map is
 * not rendered to SQM, and its ToSQM throws.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace AnvilMG.Models
{
    class Map : BaseMissionModel<Map>
    {
        private string _mapName;

        /// <summary>
        /// The whole list can be swapped through Addons, after which RequireAddon adds to the new
        /// list.
        /// </summary>
        private List<string> _addons = new List<string>();

        #region MissionModels
        internal override string ToSQM()
        {
            throw new System.NotSupportedException("Cannot serialize a Map as text");
        }
        #endregion

        #region Mission Settings
        [Category("General")]
        [DisplayName("Map Name")]
        [Description("The name of the map, e.g. 'CHERNARUS'. This is the same name as used in the ArmA game and is used to reference spawn points in the AnvilMG data.")]
        public string MapName
        {
            get
            {
                return _mapName;
            }
            set
            {
                _mapName = value;
            }
        }

        /// <summary>
        /// Appends without checking, so adding the same addon twice leaves it in the list twice.
        /// </summary>
        internal void RequireAddon(string addon)
        {
            _addons.Add(addon);
        }

        [Category("General"), DisplayName("Required Addons")]
        [Description(
            "The list of addons required to run this map - put each addon on a separate line with no punctuation."
            )]
        public List<string> Addons
        {
            get
            {
                return _addons;
            }
            set
            {
                _addons = value;
            }

        }
        #endregion
    }
}
