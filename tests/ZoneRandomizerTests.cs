/*
 * Tests the plug-in through the same hooks the game would call: the lobby, the loadout page's
 * ready button and the layer's zone builder. The static constructor loads Main once and records
 * the six settings as loaded. Before each test, the instance constructor makes the host both local
 * player and master, turns every setting off and reloads three datablocks of each kind. Seed tests
 * compare Main.GenerationRNG against fresh Random objects built from the same seed. Zone tests
 * read the multipliers the stub printed while building and compare them with the zone's fields
 * afterwards.
 */
using BepInEx.Configuration;
using CellMenu;
using GameData;
using LevelGeneration;
using SNetwork;
using Xunit;

namespace ZoneRandomizer.Tests;

/// <summary>
/// Runs the plug-in as the example joins it: one <see cref="Main"/> loaded for the whole run.
/// The tests share static state, so they stay in this one class and run one at a time.
/// </summary>
public class ZoneRandomizerTests
{
    /// <summary>
    /// The lookups 1 and 2 are the values the seed-sync theory's InlineData refers to.
    /// </summary>
    private static readonly SNet_Player _host = new() { Lookup = 1, NickName = "Host" };
    private static readonly SNet_Player _guest = new() { Lookup = 2, NickName = "Guest" };
    private static readonly ConfigEntry<bool>[] _settings;
    private static readonly bool[] _loadedValues;

    static ZoneRandomizerTests()
    {
        SNet.Players.AddRange([_host, _guest]);
        new Main().Load();
        _settings = [Main._randomizeSubSeed, Main._randomizeMarkers, Main._randomizeLights,
            Main._randomizeLightSettings, Main._randomizeResourceValues, Main._randomizeConsumableValues];
        // Captured before any instance constructor turns the settings off, so these are the values
        // as Load bound them: read from a saved config file if one exists, otherwise the defaults.
        _loadedValues = _settings.Select(setting => setting.Value).ToArray();
    }

    public ZoneRandomizerTests()
    {
        SNet.LocalPlayer = SNet.Master = _host;
        foreach (ConfigEntry<bool> setting in _settings)
            setting.Value = false;
        // Reset on every run because one theory sets the consumable blocks to null.
        LightSettingsDataBlock.Blocks = [new() { persistentID = 11 }, new() { persistentID = 12 }, new() { persistentID = 13 }];
        ConsumableDistributionDataBlock.Blocks = [new() { persistentID = 21 }, new() { persistentID = 22 }, new() { persistentID = 23 }];
    }

    /// <summary>
    /// Every field starts with a distinct value, so any field the plug-in rewrites shows up as a
    /// difference.
    /// </summary>
    private static ExpeditionZoneData NewZone() => new()
    {
        SubSeed = 1, MarkerSubSeed = 2, LightsSubSeed = 3, LightSettings = 4, ConsumableDistributionInZone = 5,
        WeaponAmmoMulti = 2, HealthMulti = 1.5f, ToolAmmoMulti = 0.5f,
    };

    /// <summary>Builds a zone and returns it with the ammo, health and tool multipliers it was built with.</summary>
    private static (ExpeditionZoneData Zone, float[] BuiltMultipliers) BuildZone()
    {
        ExpeditionZoneData zone = NewZone();
        TextWriter console = Console.Out;
        StringWriter output = new();
        Console.SetOut(output);
        new LG_Layer().CreateZone(zone);
        Console.SetOut(console);
        // Takes the text after "multipliers " up to the line end; for example, "2/1.5/0.5" parses
        // to [2, 1.5, 0.5].
        string built = output.ToString().Split("multipliers ")[1].Split(Environment.NewLine)[0];
        return (zone, Array.ConvertAll(built.Split('/'), float.Parse));
    }

    [Fact]
    public void Load_BindsSixSettingsWithDefaults()
    {
        // The order follows _settings, so only the sub-seed setting is on by default.
        Assert.Equal([true, false, false, false, false, false], _loadedValues);
    }

    [Fact]
    public void SeedRoll_MasterRollsOnLobbyEnterAndMasterChange_OthersKeepTheirSeed()
    {
        GS_Lobby lobby = new();
        // -1 marks the seed as not yet rolled.
        Main.Seed = -1;
        lobby.Enter();
        int entered = Main.Seed;
        Assert.NotEqual(-1, entered);
        lobby.OnMasterChanged();
        Assert.NotEqual(entered, Main.Seed);
        // The generator restarts from the new seed, so its first draw equals the first draw of a
        // fresh Random built from that seed.
        Assert.Equal(new Random(Main.Seed).Next(), Main.GenerationRNG.Next());

        // The host is still local but is no longer master, so neither call may change the seed.
        SNet.Master = _guest;
        int kept = Main.Seed;
        lobby.Enter();
        lobby.OnMasterChanged();
        Assert.Equal(kept, Main.Seed);
    }

    [Theory]
    [InlineData(1UL, 2UL, true)] // a client asks the master and adopts its answer
    [InlineData(1UL, 1UL, false)] // the master sends no request
    [InlineData(9UL, 2UL, false)] // a sender who is not among the players gets no answer
    public void SeedSync_ReadyPressRestartsGenerationFromTheAnsweredSeed(ulong local, ulong master, bool answered)
    {
        // Lookup 9 matches no player, so SNet.TryGetPlayer cannot find this sender.
        SNet.LocalPlayer = SNet.Players.Find(p => p.Lookup == local) ?? new() { Lookup = local };
        SNet.Master = SNet.Players.Find(p => p.Lookup == master);
        Main.Seed = 42;
        // Advances the generator once, so the next draw shows whether the ready press restarted it
        // from 42.
        Main.GenerationRNG.Next();
        CM_PageLoadout loadout = new();
        loadout.Setup();

        loadout.m_readyButton.OnBtnPressCallback(0);

        Random expected = new(42);
        if (!answered)
            expected.Next();
        Assert.Equal(42, Main.Seed);
        Assert.Equal(expected.Next(), Main.GenerationRNG.Next());
    }

    [Fact]
    public void CreateZone_DrawsZoneValuesFromTheSeed_AndRestoresMultipliers()
    {
        foreach (ConfigEntry<bool> setting in _settings)
            setting.Value = true;
        Main.Seed = 7;
        (ExpeditionZoneData zone, float[] built) = BuildZone();

        // Expected draw order: three sub-seeds, then a light index, then the tool, health and ammo
        // factors, then a consumable index.
        Random rng = new(7);
        Assert.Equal([rng.Next(), rng.Next(), rng.Next()], [zone.SubSeed, zone.MarkerSubSeed, zone.LightsSubSeed]);
        // Next(0, 3) yields 0 to 2, which picks persistent ID 11, 12 or 13.
        Assert.Equal(11 + rng.Next(0, 3), (int)zone.LightSettings);
        // Next(0, 2) is 0 or 1, so each multiplier is either zeroed or left as it was.
        float tool = 0.5f * rng.Next(0, 2), health = 1.5f * rng.Next(0, 2), ammo = 2f * rng.Next(0, 2);
        Assert.Equal([ammo, health, tool], built);
        Assert.Equal(21 + rng.Next(0, 3), (int)zone.ConsumableDistributionInZone);
        // After the build, the zone's multipliers are back to their original values.
        Assert.Equal([2, 1.5f, 0.5f], [zone.WeaponAmmoMulti, zone.HealthMulti, zone.ToolAmmoMulti]);

        // The same seed must rebuild an identical zone.
        Main.Seed = 7;
        Assert.Equivalent(zone, BuildZone().Zone);
    }

    [Theory]
    [InlineData(false)] // every setting off
    [InlineData(true)] // consumables on, but no consumable datablocks loaded
    public void CreateZone_LeavesZoneAlone_WhenSettingsAreOffOrNoConsumablesLoaded(bool consumablesOn)
    {
        Main._randomizeConsumableValues.Value = consumablesOn;
        // With no consumable blocks loaded, the zone must stay unchanged even when the consumable
        // setting is on.
        ConsumableDistributionDataBlock.Blocks = null;

        (ExpeditionZoneData zone, float[] built) = BuildZone();

        Assert.Equivalent(NewZone(), zone);
        Assert.Equal([2, 1.5f, 0.5f], built);
    }
}
