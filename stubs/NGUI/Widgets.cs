// Stand-in for NGUI's UIWidget, UISprite, UILabel, UITexture and UIPanel: widgets keep the values they are given; nothing is drawn.
using System;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    [SerializeField] Color mColor = Color.white;
    [SerializeField] int mWidth = 100;
    [SerializeField] protected int mHeight = 100;

    public Color color { get { return mColor; } set { mColor = value; } }
    public float alpha { get { return mColor.a; } set { mColor.a = value; } }
    public int width { get { return mWidth; } set { mWidth = value; } }
    public virtual int height { get { return mHeight; } set { mHeight = value; } }

    // Anchoring only places the widget on screen.
    public void SetAnchor(GameObject go, int left, int bottom, int right, int top) { }
}

public class UISprite : UIWidget
{
    [SerializeField] string mSpriteName;
    [SerializeField] float mFillAmount = 1f;
    public Color gradientTop = Color.white, gradientBottom = Color.white;

    public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
    public float fillAmount { get { return mFillAmount; } set { mFillAmount = value; } }
}

public class UILabel : UIWidget
{
    public enum Effect { None, Shadow, Outline, Outline8 }

    [SerializeField] string mText = "";
    [SerializeField] int mFontSize = 16;
    public FontStyle fontStyle;
    public Effect effectStyle;
    public Color gradientTop = Color.white, gradientBottom = Color.white;

    public string text { get { return mText; } set { mText = value ?? ""; } }

    // The label grows to hold its lines of text.
    public override int height
    {
        get { return Math.Max(mHeight, mFontSize * mText.Split('\n').Length); }
        set { mHeight = value; }
    }
}

public class UITexture : UIWidget
{
    [SerializeField] Texture mTexture;
    [SerializeField] Material mMaterial;

    public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }

    // Never null: the code sets shader values on it.
    public Material material
    {
        get
        {
            if (mMaterial == null) mMaterial = new Material();
            return mMaterial;
        }
    }
}

public class UIPanel : MonoBehaviour
{
    // The clip (view) size, set by prefab data through these field names.
    [SerializeField] float mWidth = 1280f;
    [SerializeField] float mHeight = 720f;
    [SerializeField] Vector2 mClipOffset;

    public float width { get { return mWidth; } }
    public float height { get { return mHeight; } }
    public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }

    // Anchors only place widgets on screen.
    public void ResetAnchors() { }
}
