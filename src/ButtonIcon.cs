/*
 * Button whose rest and press sprites come from the inspector fields IconName and IconNamePress,
 * or from OverrideIcon at run time.
 */
using UnityEngine;

public class ButtonIcon : ButtonBase
{

    public string IconName;
    public string IconNamePress;

    private bool _isStarted = false;
    public string FunctionName;

    protected override void Awake()
    {
        base.Awake();
        _functionName = FunctionName;
        // A rest sprite name that is already set is kept rather than replaced by IconName.
        if(_spriteName == null)
            _spriteName = IconName;
        _spriteNamePress = IconNamePress;

        _isStarted = true;
        Refresh();
    }

    public void OverrideIcon(string rest, string pressed)
    {
        _spriteName = rest;
        _spriteNamePress = pressed;

        // Before Awake has run, only the names are stored, and Awake's Refresh applies them later.
        if(_isStarted)
            Refresh();
    }
}
