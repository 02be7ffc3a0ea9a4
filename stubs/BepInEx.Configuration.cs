// Stand-in for the mod loader BepInEx: a config file of [Section] and Key = Value lines that
// gives bound settings their saved values and writes every bound setting back.
namespace BepInEx.Configuration;

public record ConfigDefinition(string Section, string Key);

public record ConfigDescription(string Description);

public class ConfigEntry<T>
{
    /// <summary>
    /// Setting Value here writes nothing to disk, unlike BepInEx, which by default saves the config
    /// file whenever a bound setting changes.
    /// </summary>
    public T Value { get; set; }
}

public class ConfigFile
{
    private readonly string _path;
    private readonly Dictionary<ConfigDefinition, string> _saved = new();
    private readonly List<(ConfigDefinition Definition, ConfigDescription Description, Func<object> Value)> _entries = new();

    public ConfigFile(string path)
    {
        _path = path;
        string section = "";
        foreach (string line in File.Exists(path) ? File.ReadAllLines(path) : [])
        {
            if (line.StartsWith('['))
                section = line.Trim('[', ']', ' ');
            else if (!line.StartsWith('#') && line.Split('=', 2) is [string key, string value])
                _saved[new(section, key.Trim())] = value.Trim();
        }
    }

    public ConfigEntry<T> Bind<T>(ConfigDefinition definition, T defaultValue, ConfigDescription description)
    {
        ConfigEntry<T> entry = new()
        {
            Value = _saved.TryGetValue(definition, out string saved) ? (T)Convert.ChangeType(saved, typeof(T)) : defaultValue
        };
        _entries.Add((definition, description, () => entry.Value));
        Directory.CreateDirectory(Path.GetDirectoryName(_path));
        File.WriteAllLines(_path, _entries.GroupBy(e => e.Definition.Section).SelectMany(section =>
            section.SelectMany(e => new[] { "", $"# {e.Description.Description}", $"{e.Definition.Key} = {e.Value()}" })
                .Prepend($"[{section.Key}]").Append("")));
        return entry;
    }
}
