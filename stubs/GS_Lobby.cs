// Stand-in for the game's lobby state; the plug-in's patches hook its methods.
using System.Runtime.CompilerServices;

public class GS_Lobby
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Enter() { }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void OnMasterChanged() { }
}
