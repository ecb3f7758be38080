// rev:3
// Puts a group into the buildings near its position.
// Call from a leader's init: [group this, 50] execVM "garrison.sqf";
private ["_group", "_radius", "_positions", "_i"];
_group = _this select 0;
_radius = _this select 1;
_positions = [];
{
    _i = 0;
    while { format ["%1", _x buildingPos _i] != "[0,0,0]" } do
    {
        _positions set [count _positions, _x buildingPos _i];
        _i = _i + 1;
    };
} forEach nearestObjects [getPos leader _group, ["House"], _radius];
{
    if (count _positions > 0) then
    {
        _i = floor random count _positions;
        _x setPos (_positions select _i);
        doStop _x;
        _positions set [_i, -1];
        _positions = _positions - [-1];
    };
} forEach units _group;
