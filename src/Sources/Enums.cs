/*
 * Option sets for mission generation. Most of them start with UNCHANGED = 0, so a zeroed field
 * means the setting is left as it is, and the other values count up from 1.
 */
namespace AnvilMG.Sources
{
    internal enum CombatTypes
    {
        UNCHANGED = 0,
        CARELESS,
        SAFE,
        COMBAT,
        STEALTH
    }

    internal enum Formations
    {
        UNCHANGED = 0,
        COLUMN,
        STAG_COLUMN,
        WEDGE,
        ECH_LEFT,
        ECH_RIGHT,
        VEE,
        LINE,
        DIAMOND,
        FILE
    }

    internal enum MissionGeneratorType
    {
        RandomMission = 0,
        DefensiveMission,
        CaptureMission,
        PatrolMission,
        AirPatrolMission
    }

    internal enum MovementSpeeds
    {
        UNCHANGED = 0,
        LIMITED,
        NORMAL,
        FULL
    }

    internal enum RulesOfEngagement
    {
        UNCHANGED = 0,
        BLUE,
        GREEN,
        WHITE,
        YELLOW,
        RED
    }

    internal enum SpawnType
    {
        Urban,
        RoadJunction,
        Hilltop,
        Airfield,
        /// <summary>
        /// Any is placed at 99, apart from the consecutive 0 to 3 of the specific spawn types.
        /// </summary>
        Any = 99,
    }
}
