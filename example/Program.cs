// Does the mod loader's and the game's part: loads the plug-in, enters the lobby, builds a
// level, hands the master role on and presses the ready button.
using CellMenu;
using GameData;
using LevelGeneration;
using SNetwork;
using ZoneRandomizer;

SNet_Player host = new() { Lookup = 1, NickName = "Host" };
SNet_Player guest = new() { Lookup = 2, NickName = "Guest" };
SNet.Players.AddRange([host, guest]);
SNet.LocalPlayer = SNet.Master = host;
LightSettingsDataBlock.Blocks = [new() { persistentID = 11 }, new() { persistentID = 12 }, new() { persistentID = 13 }];
ConsumableDistributionDataBlock.Blocks = [new() { persistentID = 21 }, new() { persistentID = 22 }, new() { persistentID = 23 }];

new Main().Load();

GS_Lobby lobby = new();
lobby.Enter();

LG_Layer layer = new();
for (int i = 0; i < 3; i++)
{
    layer.CreateZone(new()
    {
        LocalIndex = i,
        SubSeed = 100 + i,
        WeaponAmmoMulti = 1 + i,
        HealthMulti = 1.5f,
        ToolAmmoMulti = 0.5f,
    });
}

SNet.Master = guest;
lobby.OnMasterChanged();

CM_PageLoadout loadout = new();
loadout.Setup();
loadout.m_readyButton.OnBtnPressCallback(0);
