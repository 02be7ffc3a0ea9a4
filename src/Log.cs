using BepInEx.Logging;

namespace ZoneRandomizer;

/// <summary>
/// The plug-in's log for the patch classes, written under the mod's name.
/// </summary>
public static class Log
{
    private static readonly ManualLogSource _source = Logger.CreateLogSource(Main.MODNAME);

    public static void Debug(object data) => _source.LogDebug(data);
}
