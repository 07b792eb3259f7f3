// Stand-in for the wheel-blur script's inspector attributes W_Header and W_ToolTip: no effect outside the editor.
using UnityEngine;

public class W_HeaderAttribute : PropertyAttribute
{
    public W_HeaderAttribute(string header, string tooltip, int size) { }
}

public class W_ToolTipAttribute : PropertyAttribute
{
    public W_ToolTipAttribute(string tooltip) { }
}
