// rev:1
// Writes the mission name and description into the briefing.
// Call from init.sqf: [name, description] execVM "briefing.sqf";
private ["_name", "_text"];
_name = _this select 0;
_text = _this select 1;
player createDiaryRecord ["Diary", [_name, _text]];
