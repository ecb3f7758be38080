// rev:2
// Sends a group to the position of another group under fire.
// Call: [group this, anvilGroup0] execVM "reinforce.sqf";
private ["_group", "_target", "_wp"];
_group = _this select 0;
_target = _this select 1;
waitUntil { sleep 5; behaviour leader _target == "COMBAT" };
_wp = _group addWaypoint [getPos leader _target, 50];
_wp setWaypointType "SAD";
_group setCurrentWaypoint _wp;
