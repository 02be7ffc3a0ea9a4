// Stand-in for the mod loader BepInEx: the attributes a plug-in is marked with.
namespace BepInEx;

[AttributeUsage(AttributeTargets.Class)]
public class BepInPlugin(string guid, string name, string version) : Attribute
{
    public string GUID { get; } = guid;
    public string Name { get; } = name;
    public string Version { get; } = version;
}

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class BepInDependency(string dependencyGUID) : Attribute
{
    public string DependencyGUID { get; } = dependencyGUID;
}
