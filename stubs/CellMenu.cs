// Stand-in for the game's loadout page and its ready button; the game calls the button's
// callback when it is pressed.
using System.Runtime.CompilerServices;

namespace CellMenu;

public class CM_Button
{
    public Action<int> OnBtnPressCallback;
    public bool m_holdBtnActive;
}

public class CM_PageLoadout
{
    public CM_Button m_readyButton = new();

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Setup() { }
}
