// Stand-in for NGUI's UITable, UIGrid, UIKeyNavigation and UIAtlas: layout and atlases only change looks; navigation keeps its links.
using UnityEngine;

public class UITable : MonoBehaviour
{
    // Arranging the children only changes what is drawn.
    public void Reposition() { }
}

public class UIGrid : MonoBehaviour
{
}

public class UIKeyNavigation : MonoBehaviour
{
    public GameObject onUp, onDown, onLeft, onRight;
}

public class UIAtlas : MonoBehaviour
{
    [SerializeField] UIAtlas mReplacement;

    // Widgets on this atlas would draw from the replacement.
    public UIAtlas replacement { get { return mReplacement; } set { mReplacement = value; } }
}
