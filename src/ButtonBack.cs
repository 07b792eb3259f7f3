/*
 * Drives a back button whose sprite fill grows while it is hovered or pressed and shrinks
 * otherwise, with splatter sprites scattered once each time the fill starts from empty. Awake pins
 * both sprite names, both scales and both colour pairs to the same values, so the base class's
 * pulse and recolouring leave it unchanged.
 */
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class ButtonBack : ButtonBase
{
    public UISprite[] oSplatters;
    private UISprite _sprite;
    public float SplatterRange = 1.0f;

    protected override void Awake()
    {
        base.Awake();
        _functionName = "ActionBack";
        _spriteName = "back_btn";
        _spriteNamePress = "back_btn";
        _scaleAtRest = 1.0f;
        _scaleAtPeek = 1.0f;
        // Copying the peek colours into the rest colours means Refresh paints the same gradient
        // whether or not the button is active.
        _ColorAtRestTop = _ColorAtPeekTop;
        _ColorAtRestBottom = _ColorAtPeekBottom;

        _sfx = SoundEffects.Sfx.CANCEL;
    }

    protected override void Start()
    {
        base.Start();

        _sprite = GetComponent<UISprite>();

        TurnOffSplatters();
    }
    protected override void Update()
    {
        base.Update();

        float fillTarget;
        if(ShouldAnimate())
        {
            fillTarget = 1.0f;
            // The fill is exactly zero only on the first active frame after a full retreat, so the
            // splatters fire once per hover or press rather than every frame.
            if(_sprite.fillAmount == 0)
            {
                Splatter();
            }
        }
        else
        {
            fillTarget = 0;
            TurnOffSplatters();
        }

        if(_sprite.fillAmount != fillTarget)
        {
            float fillDuration = 0.1f;

            // The rate argument is 1/0.1 = 10, so a full 0-to-1 fill takes about a tenth of the
            // time unit MoveTowardsTarget uses.
            _sprite.fillAmount = Utils.MoveTowardsTarget(_sprite.fillAmount, fillTarget, 1/fillDuration, true);
        }
    }

    private void Splatter()
    {
        for (int i = 0; i < oSplatters.Length; i++)
        {
            oSplatters[i].enabled = true;
            // Each splatter lands at a random point inside a circle of radius SplatterRange around
            // its parent's origin, and its tweens restart from the beginning.
            oSplatters[i].transform.localPosition = UnityEngine.Random.insideUnitCircle * SplatterRange;
            UITweener[] tweens = oSplatters[i].GetComponents<UITweener>();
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
