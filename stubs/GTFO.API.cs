// Working replacement for the modding API's network events. No other machine can be reached,
// so an event is delivered on this one, from the local player, to the handler under its name.
using SNetwork;

namespace GTFO.API;

public static class NetworkAPI
{
    private static readonly Dictionary<string, Delegate> _handlers = new();

    public static void RegisterEvent<T>(string eventName, Action<ulong, T> onReceive) where T : struct
        => _handlers[eventName] = onReceive;

    public static void InvokeEvent<T>(string eventName, T payload, SNet_Player target, SNet_ChannelType channelType) where T : struct
        => ((Action<ulong, T>)_handlers[eventName])(SNet.LocalPlayer.Lookup, payload);
}
