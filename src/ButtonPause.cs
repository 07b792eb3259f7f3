/*
 * Button that fires its action when pressed down, not on click, and keeps whatever sprite its
 * frame already shows.
 */
using UnityEngine;

public class ButtonPause : ButtonBase
{
    public string FunctionName;

    protected override void Awake()
    {
        base.Awake();
        _functionName = FunctionName;
        // Both names are copied from the frame, so the base class's sprite swap never changes the
        // image.
        _spriteName = _frame.spriteName;
        _spriteNamePress = _frame.spriteName;
        Refresh();
    }

    protected override void OnPress(bool isPressed)
    {
        base.OnPress(isPressed);
        if (enabled && isPressed)
        {
            Debug.Log("ButtonPause::OnPress");
            TriggerAction();
        }
    }

    /// <summary>
    /// Left empty so the base class's click handler does not fire the action a second time after
    /// OnPress did.
    /// </summary>
    protected override void OnClick()
    {
        // Do nothing
    }
}
