/*
 * Keeps one shared generation seed per lobby. The master rolls the seed when the lobby is entered
 * or the master changes, and a non-master asks the master for it on pressing ready and then adopts
 * the reply. Setting the Seed property rebuilds GenerationRNG, which the level generation patches
 * draw from, so peers holding equal seeds draw the same sequence. Load also registers the Harmony
 * patches, the two network events and the config switches those patches read.
 */
using BepInEx;
using BepInEx.IL2CPP;
using BepInEx.Configuration;
using GTFO.API;
using HarmonyLib;
using System;
using SNetwork;

namespace ZoneRandomizer;

    [BepInPlugin(GUID, MODNAME, VERSION)]
    [BepInDependency("dev.gtfomodding.gtfo-api")]
    public class Main : BasePlugin
{
    public const string MODNAME = "ZoneRandomizer";
    public const string AUTHOR = "obdenia";
    public const string VERSION = "1.2.0";
    public const string GUID = "com.obdenia." + MODNAME;

    /// <summary>
    /// Backing value for Seed; assign it through the property so GenerationRNG stays in step.
    /// </summary>
    private static int _seed;
    /// <summary>
    /// An unseeded source used only to roll fresh seeds on the master.
    /// </summary>
    public static Random SeedRNG;
    public static Random GenerationRNG;

    // Section names
    private const string SECTION_TARGETS = "Seed Randomization";
    private const string SETTING_SUBSEED = "Sub Seed";
    private const string SETTING_LIGHTSEED = "Light Seed";
    private const string SETTING_MARKERSEED = "Marker Seed";

    private const string SECTION_LEVELGEN = "Level Generation";
    private const string SETTING_RESOURCEMULTI = "Resource Multiplier";
    private const string SETTING_CONSUMABLEDIST = "Consumable Distribution";
    private const string SETTING_LIGHTSETTINGS = "Light Settings";

    // Setting Randomization
    internal static ConfigEntry<bool> _randomizeSubSeed;
    internal static ConfigEntry<bool> _randomizeLights;
    internal static ConfigEntry<bool> _randomizeMarkers;

    // Level Generation
    internal static ConfigEntry<bool> _randomizeLightSettings;
    internal static ConfigEntry<bool> _randomizeResourceValues;
    internal static ConfigEntry<bool> _randomizeConsumableValues;

    public static int Seed
    {
        get { return _seed; }
        // Reseeding here is what makes generation repeat: for example, Seed = 42 on two machines
        // gives both of them a Random(42).
        set { GenerationRNG = new Random(value); _seed = value; }
    }

    public override void Load()
    {
        // Just in case something really weird happens, we don't wanna override the seed we get from master
        SeedRNG = new();

        Harmony harmony = new(GUID);
        harmony.PatchAll();

        // Both lobby events reroll the seed, but ReRollSeed does nothing unless this peer is the
        // master.
        Hooks.LobbyMasterChanged += ReRollSeed;
        Hooks.LobbyEnter += ReRollSeed;
        Hooks.LobbyReady += Hooks_LobbyReady;

        // The request goes from a client to the master and the SeedInfo reply comes back, each
        // routed by its NetworkIdentity.
        NetworkAPI.RegisterEvent<SeedInfo>(SeedInfo.NetworkIdentity, ReceiveSeedInfo);
        NetworkAPI.RegisterEvent<RequestSeedInfo>(RequestSeedInfo.NetworkIdentity, ReceiveSeedRequest);

        // By default only the sub seed is randomized, and every other switch starts off.
        _randomizeSubSeed = Config.Bind(
            new(SECTION_TARGETS, SETTING_SUBSEED),
            true,
            new("The sub seed is used to pick which rooms will spawn in a level, this will affect the actual layout of the level")
        );

        _randomizeMarkers = Config.Bind(
            new(SECTION_TARGETS, SETTING_MARKERSEED),
            false,
            new("The marker seed is used to pick what rooms will be filled with; shelf placements, terminals, pillars, this settings affects those")
        );

        _randomizeLights = Config.Bind(
            new(SECTION_TARGETS, SETTING_LIGHTSEED),
            false,
            new("The light seed is used to pick which lights are on and if they are broken or not")
        );

        _randomizeLightSettings = Config.Bind(
            new(SECTION_LEVELGEN, SETTING_LIGHTSETTINGS),
            false,
            new("This setting will randomize what light setting each zone uses, changing the color of the lights")
        );

        _randomizeResourceValues = Config.Bind(
            new(SECTION_LEVELGEN, SETTING_RESOURCEMULTI),
            false,
            new("This setting will multiple the resource values in each zone by a random amount")
        );

        _randomizeConsumableValues = Config.Bind(
            new(SECTION_LEVELGEN, SETTING_CONSUMABLEDIST),
            false,
            new("This setting will randomize what consumables will spawn in each zone")
        );
    }

    private void ReRollSeed()
    {
        if (SNet.IsMaster)
        {
            Seed = SeedRNG.Next();
            Log.LogMessage($"Master: Generation Seed is {Seed}");
        }
        else
        {
            Log.LogDebug("Not Master");
        }
    }

    /// <summary>
    /// The bool from the ready button is ignored, so any press by a non-master sends a fresh
    /// request and picks up a seed the master has rerolled since the last press.
    /// </summary>
    private void Hooks_LobbyReady(bool obj)
    {
        if (!SNet.IsMaster)
        {
            NetworkAPI.InvokeEvent(RequestSeedInfo.NetworkIdentity, new RequestSeedInfo(), SNet.Master, SNet_ChannelType.GameNonCritical);
            Log.LogDebug("Sent master seed request");
        }
    }

    private void ReceiveSeedInfo(ulong sender, SeedInfo seedInfo)
    {
        // Overwrites whatever seed was held and reseeds GenerationRNG through the property.
        Seed = seedInfo.Seed;
        Log.LogMessage($"Got Master Seed: {Seed}");
    }

    private void ReceiveSeedRequest(ulong sender, RequestSeedInfo request)
    {
        // A sender that can't be resolved to a player gets no reply, and the reply goes only to
        // the player who asked.
        if (SNet.TryGetPlayer(sender, out SNet_Player player))
        {
            NetworkAPI.InvokeEvent(SeedInfo.NetworkIdentity, new SeedInfo { Seed = Seed }, player, SNet_ChannelType.GameNonCritical);
            Log.LogDebug($"Sent seed info to {player.NickName}");
        }
    }
}
