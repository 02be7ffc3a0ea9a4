/*
 * Randomizes each zone's data just before the game creates the zone, drawing from GenerationRNG in
 * a fixed order gated by the Main config switches. Afterwards it puts the three resource
 * multipliers back. The prefix saves those multipliers into Harmony's state object and the postfix
 * restores them, so changes to them last only for that one CreateZone call.
 */
using GameData;
using HarmonyLib;
using System;

namespace ZoneRandomizer;

[HarmonyPatch]
public static class Patch
{
    /// <summary>
    /// Read on each use, so it picks up the generator that is rebuilt whenever Main.Seed is set.
    /// </summary>
    private static Random SeedRng => Main.GenerationRNG;
    // This makes zone roulette random resource values per zone instead of per layer which is a bit more epic
    public struct StateData
    {
        /// <summary>
        /// Snapshot of the three multipliers only; the seeds, light setting and consumable
        /// distribution are not restored.
        /// </summary>
        public float AmmoMulti { get; private set; }
        public float MediMulti { get; private set; }
        public float ToolMulti { get; private set; }

        public void Save(ExpeditionZoneData zoneData)
        {
            AmmoMulti = zoneData.WeaponAmmoMulti;
            MediMulti = zoneData.HealthMulti;
            ToolMulti = zoneData.ToolAmmoMulti;
        }

        public void Restore(ExpeditionZoneData zoneData)
        {
            zoneData.WeaponAmmoMulti = AmmoMulti;
            zoneData.HealthMulti = MediMulti;
            zoneData.ToolAmmoMulti = ToolMulti;
        }
    }


    [HarmonyPatch(typeof(LevelGeneration.LG_Layer), nameof(LevelGeneration.LG_Layer.CreateZone))]
    [HarmonyPrefix]
    public static void LG_Zone_Prefix(ExpeditionZoneData zoneData, out StateData __state)
    {
        // The out parameter must be assigned before Save can run on it, and Harmony then passes
        // the filled value to the postfix.
        __state = default;
        __state.Save(zoneData);
        // Every Next call advances GenerationRNG, so which switches are on changes the numbers
        // that later zones get, and peers need the same settings to match.
        if (Main._randomizeSubSeed.Value)
            zoneData.SubSeed = SeedRng.Next();
        if (Main._randomizeMarkers.Value)
            zoneData.MarkerSubSeed = SeedRng.Next();
        if (Main._randomizeLights.Value)
            zoneData.LightsSubSeed = SeedRng.Next();
        if (Main._randomizeLightSettings.Value)
        {
            var lightSettings = GameDataBlockBase<LightSettingsDataBlock>.GetAllBlocks();
            // Next(0, Count) picks an index from 0 to Count - 1, so with 5 blocks any of the
            // indexes 0 to 4 can be chosen.
            LightSettingsDataBlock lightSetting = lightSettings[SeedRng.Next(0, lightSettings.Count)];
            zoneData.LightSettings = lightSetting.persistentID;
        }
        if (Main._randomizeResourceValues.Value)
        {
            zoneData.ToolAmmoMulti *= SeedRng.Next(0, 2);
            zoneData.HealthMulti *= SeedRng.Next(0, 2);
            zoneData.WeaponAmmoMulti *= SeedRng.Next(0, 2);
        }
        if (Main._randomizeConsumableValues.Value)
        {
            var consumables = GameDataBlockBase<ConsumableDistributionDataBlock>.GetAllBlocks();
            // With no block list the method returns early and skips the log line below.
            if (consumables == null)
                return;
            ConsumableDistributionDataBlock consumableSetting = consumables[SeedRng.Next(0, consumables.Count)];
            zoneData.ConsumableDistributionInZone = consumableSetting.persistentID;
        }
        Log.Debug($"Local Index: {zoneData.LocalIndex}, seeds: " +
            $"sub seed {zoneData.SubSeed}, " +
            $"marker seed: {zoneData.MarkerSubSeed}, " +
            $"light seed: {zoneData.LightsSubSeed}");
    }

    [HarmonyPatch(typeof(LevelGeneration.LG_Layer), nameof(LevelGeneration.LG_Layer.CreateZone))]
    [HarmonyPostfix]
    public static void LG_Zone_Postfix(ExpeditionZoneData zoneData, StateData __state)
    {
        __state.Restore(zoneData);
        Log.Debug("");
    }
}
