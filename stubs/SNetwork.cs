// Stand-in for the game's networking: the players of a lobby and which of them is master.
namespace SNetwork;

public class SNet_Player
{
    public ulong Lookup;
    public string NickName;
}

public enum SNet_ChannelType
{
    GameNonCritical,
}

public static class SNet
{
    public static List<SNet_Player> Players = new();
    public static SNet_Player LocalPlayer;
    public static SNet_Player Master;

    public static bool IsMaster => Master == LocalPlayer;

    public static bool TryGetPlayer(ulong lookup, out SNet_Player player)
    {
        player = Players.Find(p => p.Lookup == lookup);
        return player != null;
    }
}
