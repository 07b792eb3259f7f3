/*
 * Menu and popup button with a localized label, a style chosen by ButtonType and splatter sprites
 * that appear while it is pressed or hovered. Awake applies the type's sprites and colours, and
 * Start sets the label text and hides the splatters. Each Refresh layers label font, label colour
 * and splatters on top of the base class's frame colours. With a controller inside a scroll view,
 * an active button also scrolls the view so that its row is brought into place. Check and Uncheck
 * drive a child checkmark and, for SELECTABLE buttons, change the resting text colour before
 * refreshing.
 */
using UnityEngine;

public class ButtonPopup : ButtonBase
{
	/// <summary>
	/// Default message name that the base class sends upward on click.
	/// </summary>
	public string FunctionName = "ActionSelect";

    public UILabel oText;
    public string LocalizationKey;

    public UISprite[] oSplatters;
    /// <summary>
    /// The x and y of this vector are the lower and upper bounds of a splatter's random horizontal
    /// position.
    /// </summary>
    public Vector2 SplatterRangeX = Vector2.zero;
    public Vector2 SplatterRangeY = Vector2.zero;
    /// <summary>
    /// Filled in Start with the frame's width and height.
    /// </summary>
    private Vector2 _splatterEdge = new Vector2();
    public RangeAttribute Range2;
    public float Range;
    public bool UsedInScrollView;

    /// <summary>
    /// Both TransitionIn and TransitionOut use this duration: at 60 frames per second each frame
    /// moves _step by 0.0167 / 0.17 ≈ 0.098, about ten frames end to end.
    /// </summary>
    private float _transitionInDuration = 0.17f;

    private float _edgeStart;
    private float _edgeEnd;

    /// <summary>
    /// STRAIGHT selects the main-menu sprite, NUMBER_ONLY forces a normal font, FIXED_STYLE uses
    /// Style, and SELECTABLE changes text colour in Check and Uncheck.
    /// </summary>
    public enum ButtonType
    {
        DEFAULT,
        STRAIGHT,
        SELECTABLE,
        NUMBER_ONLY,
        FIXED_STYLE,
    }
    public ButtonType Type;
    public FontStyle Style;

    private Color _greyedText = GameColors.GreyedText;
    private Color _highlightedText = Color.white;
    private Color _normalText = GameColors.NormalText;

    /// <summary>
    /// Transition progress from 0 to 1, clamped by the two Finish methods.
    /// </summary>
    private float _step;

    // Use this for initialization
    protected override void Awake()
    {
        base.Awake();
        _functionName = FunctionName;

        // SetType runs first because it sets the sprite names and colours that the following
        // Refresh writes to the frame.
        SetType(Type);
        Refresh();
    }

    protected override void Start()
    {
        base.Start();

        // A non-empty key replaces whatever text the label holds at Start.
        if (!string.IsNullOrEmpty(LocalizationKey))
        {
            oText.text = Localization.Get(LocalizationKey);
        }

        TurnOffSplatters();

        _splatterEdge.x = _frame.width;
        _splatterEdge.y = _frame.height;
    }

    protected override void Update()
    {
        // resets target scale based on whether it should animate at the current moment or not
        base.Update();
    }

    public void SetType(ButtonType type)
    {
        Type = type;
        // Only STRAIGHT gets the main sprite; every other type, including SELECTABLE and
        // FIXED_STYLE, uses the arched one.
        if (type == ButtonType.STRAIGHT)
        {
            _spriteName = "ui-button_menu-main_1.0";
            _spriteNamePress = "ui-button_menu-main_1.0";
        }
        else
        {
            _spriteName = "ui-button_menu-sub-arched_2.0";
            _spriteNamePress = "ui-button_menu-sub-arched_2.0";
        }


        _ColorAtPeekTop = GameColors.RedTop;
        _ColorAtPeekBottom = GameColors.RedBottom;
        _ColorAtRestTop = GameColors.RestTop;
        _ColorAtRestBottom = GameColors.RestBottom;
        // A peek scale of 1 matches the default rest scale, so the base class's pulse in Update
        // causes no visible size change.
        _scaleAtPeek = 1.0f;
        oText.color = _normalText;
    }

    public void SetLabel(string text)
    {
        oText.text = text;
    }

    public void SetLabelFontStyle(FontStyle style)
    {
        Style = style;
        oText.fontStyle = Style;
    }

    public override void Refresh()
    {
        // The base call sets the frame colours, sprite and target scale first; the label styling
        // below is applied on top.
        base.Refresh();

        if (Type == ButtonType.FIXED_STYLE)
        {
            oText.fontStyle = Style;
        }
        else if (Type == ButtonType.NUMBER_ONLY)
        {
            oText.fontStyle = FontStyle.Normal;
        }
        else
        {
            // Types other than FIXED_STYLE and NUMBER_ONLY take the font style of the current
            // localization language.
            FontStyle style = ScreenLanguage.LanguageFontStyle(Localization.language);
            oText.fontStyle = style;
        }

        if (IsLocked)
        {
            TurnOffSplatters();
            oText.color = _greyedText;
        }
        else
        {
            bool toSplatter = isPressed;
            // Under touch control only a real press counts, so a stale hover state cannot leave a
            // splatter showing.
            if (UICamera.currentScheme != UICamera.ControlScheme.Touch)
                toSplatter |= isHovered;
            

            // Greyed text appears only after a lock, so this restores the normal colour once the
            // button is unlocked.
            if(oText.color == _greyedText)
                oText.color = _normalText;


            if (toSplatter)
            {
                // The scroll view moves so that this button's parent row sits at its origin, and
                // the clip offset moves the opposite way so that the clipped area follows. For a
                // row at y = -120, the view goes to y = 120 and clipOffset.y becomes -120.
                if (UICamera.currentScheme == UICamera.ControlScheme.Controller && UsedInScrollView)
                {
					
                    UIScrollView scrollView = GetComponentInParent<UIScrollView>();
                    if (scrollView != null)
                    {
                        Vector3 pos = scrollView.transform.localPosition;
                        pos.y = -transform.parent.transform.localPosition.y;
                        scrollView.transform.localPosition = pos;

                        Vector2 clipoffset = scrollView.panel.clipOffset;
                        clipoffset.y = -pos.y;
                        scrollView.panel.clipOffset = clipoffset;
                    }
                }

                // Each Refresh while the button is active re-enables a new random splatter.
                Splatter();

                oText.color = _highlightedText;
            }
            else
            {
                TurnOffSplatters();
                oText.color = _normalText;
            }
        }

        if (ShouldAnimate())
        {
            StartTransitionIn();
        }
        else if (!ShouldAnimate())
        {
            StartTransitionOut();
        }
    }

    private void StartTransitionIn()
    {
    }

    private void TransitionIn()
    {
        // Progress grows by the frame time over the duration and is clamped to 1 once it
        // overshoots; the text is highlighted on every call.
        _step += Time.deltaTime / _transitionInDuration;
        if (_step > 1.0f)
        {
            FinishTransitionIn();
        }
        if (oText != null)
        {
            oText.color = _highlightedText;
        }
    }

    private void FinishTransitionIn()
    {
        _step = 1.0f;
    }

    private void StartTransitionOut()
    {
    }

    private void TransitionOut()
    {
        // Mirror of TransitionIn: progress falls and is clamped to 0, and the text takes the
        // normal colour.
        _step -= Time.deltaTime / _transitionInDuration;
        if (_step < 0.0f)
        {
            FinishTransitionOut();
        }
        if (oText != null)
        {
            oText.color = _normalText;
        }
    }

    private void FinishTransitionOut()
    {
        _step = 0.0f;
    }

    public void Check()
    {
        Checkmark check = GetComponentInChildren<Checkmark>();
        if (check != null)
        {
            check.Check();
        }
        else
        {
            Debug.LogWarning("Attempting to check a button without a checkmark script");
        }
        // Checked SELECTABLE buttons rest with white text; Refresh then applies the new colour.
        if (Type == ButtonType.SELECTABLE)
        {
            _normalText = Color.white;
        }
        Refresh();
    }

    public void Uncheck()
    {
        Checkmark check = GetComponentInChildren<Checkmark>();
        if (check != null)
        {
            check.Cross();
        }
        else
        {
            Debug.LogWarning("Attempting to cross a button without a checkmark script");
        }
        // Restores the default resting text colour that Check replaced.
        if (Type == ButtonType.SELECTABLE)
        {
            _normalText = GameColors.NormalText;
        }
        Refresh();
    }

    private void DebugLog(string message)
    {
        Debug.Log(message);
    }

    private void Splatter()
    {
        // Guards an empty array, since Random.Range(0, 0) returns 0 and indexing would throw.
        if (oSplatters.Length > 0)
        {
            // The integer overload excludes the upper bound, so idx runs from 0 to Length - 1 and
            // exactly one splatter is shown per call.
            int idx = UnityEngine.Random.Range(0, oSplatters.Length);

            Vector3 localPos = oSplatters[idx].transform.localPosition;
            oSplatters[idx].enabled = true;
            // Only x is randomized; y keeps the splatter's current value and z is flattened to 0.
            localPos.x = UnityEngine.Random.Range(SplatterRangeX.x, SplatterRangeX.y);
            localPos.z = 0;
            oSplatters[idx].transform.localPosition = localPos;

            UITweener[] tweens = oSplatters[idx].GetComponents<UITweener>();
            for (int j = 0; j < tweens.Length; j++)
            {
                tweens[j].enabled = true;
                tweens[j].ResetToBeginning();
                tweens[j].PlayForward();
            }
        }
    }

    private void TurnOffSplatters()
    {
        for (int i = 0; i < oSplatters.Length; i++)
        {
            oSplatters[i].enabled = false;
        }
    }
}
