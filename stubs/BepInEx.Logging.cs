// Stand-in for the mod loader BepInEx: log sources that print each line to the console.
namespace BepInEx.Logging;

public class ManualLogSource(string sourceName)
{
    public void LogMessage(object data) => Write("Message", data);

    public void LogDebug(object data) => Write("Debug", data);

    private void Write(string level, object data) => Console.WriteLine($"[{level,-7}:{sourceName}] {data}");
}

public static class Logger
{
    public static ManualLogSource CreateLogSource(string sourceName) => new(sourceName);
}
