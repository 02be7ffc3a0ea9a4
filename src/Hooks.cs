/*
 * Turns three game moments (entering the lobby, a change of lobby master, and a press of the
 * loadout ready button) into static events that other code subscribes to, using Harmony patches
 * that run around the game's own methods.
 */
using CellMenu;
using HarmonyLib;
using System;

namespace ZoneRandomizer;

[HarmonyPatch]
public static class Hooks
{
    public static event Action LobbyEnter;
    public static event Action LobbyMasterChanged;
    public static event Action<bool> LobbyReady;

    [HarmonyPatch(typeof(GS_Lobby), nameof(GS_Lobby.OnMasterChanged))]
    [HarmonyPrefix]
    public static void GS_Lobby_OnMasterChanged()
    {
        Log.Debug("Master changed");
        LobbyMasterChanged?.Invoke();
    }

    [HarmonyPatch(typeof(GS_Lobby), nameof(GS_Lobby.Enter))]
    [HarmonyPostfix]
    public static void GS_Lobby_Entered()
    {
        Log.Debug("Lobby entered");
        LobbyEnter?.Invoke();
    }


    [HarmonyPatch(typeof(CM_PageLoadout), nameof(CM_PageLoadout.Setup))]
    [HarmonyPostfix]
    public static void CM_PageLoadout_Setup(CM_PageLoadout __instance)
    {
        Log.Debug("Button callback");
        __instance.m_readyButton.OnBtnPressCallback += (Action<int>)((id) =>
        {
            // Subscribers get the button's hold state at the moment of the press, not the button
            // id.
            LobbyReady?.Invoke(__instance.m_readyButton.m_holdBtnActive);
        });

    }

}
