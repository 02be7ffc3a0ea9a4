// Stand-in for the mod loader BepInEx (IL2CPP): the base a plug-in derives from, with its log
// and its config file BepInEx/config/<GUID>.cfg under the working folder.
using BepInEx.Configuration;
using BepInEx.Logging;
using System.Reflection;

namespace BepInEx.IL2CPP;

public abstract class BasePlugin
{
    protected BasePlugin()
    {
        BepInPlugin plugin = GetType().GetCustomAttribute<BepInPlugin>();
        Log = Logger.CreateLogSource(plugin.Name);
        Config = new(Path.Combine("BepInEx", "config", plugin.GUID + ".cfg"));
    }

    public ManualLogSource Log { get; }

    public ConfigFile Config { get; }

    public abstract void Load();
}
