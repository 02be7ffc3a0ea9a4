// Stand-in for the game's level generation: building a zone prints the values it is built with.
using GameData;
using System.Runtime.CompilerServices;

namespace LevelGeneration;

public class LG_Layer
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void CreateZone(ExpeditionZoneData zoneData) => Console.WriteLine(
        $"Zone {zoneData.LocalIndex} built: sub seed {zoneData.SubSeed}, marker seed {zoneData.MarkerSubSeed}, " +
        $"light seed {zoneData.LightsSubSeed}, light setting {zoneData.LightSettings}, " +
        $"consumables {zoneData.ConsumableDistributionInZone}, " +
        $"ammo/health/tool multipliers {zoneData.WeaponAmmoMulti}/{zoneData.HealthMulti}/{zoneData.ToolAmmoMulti}");
}
