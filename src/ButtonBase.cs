using UnityEngine;

// Intended to be a base class for buttons that have "frames," like a wooden sign for a button
public class ButtonBase : MonoBehaviour
{
    protected UISprite _frame;
    protected GameObject _target;
    protected string _functionName;
    public string _uniqueIdentifier = string.Empty;

    protected SoundEffects.Sfx _sfx;

    protected string _spriteName;
    protected string _spriteNamePress;

    private bool _isPressed = false;
    private bool _isSelected = false;
    private bool _isHovered = false;

    private bool _isLocked = false;

    #region Properties
    protected bool isPressed
    {
        get { return _isPressed; }
    }

    protected bool isSelected
    {
        get { return _isSelected; }
    }

    protected bool isHovered
    {
        get { return _isHovered; }
    }

    protected bool IsLocked
    {
        get { return _isLocked; }
    }
    #endregion Properies

    protected float _scaleAtRest = 1.0f;
    protected float _scaleAtPeek = 1.2f;
    protected float _targetScale = 1.0f;
    protected float _localScale = 1.0f;

    protected Color _ColorAtRestTop = GameColors.RestTop;
    protected Color _ColorAtRestBottom = GameColors.RestBottom;
    protected Color _ColorAtPeekTop = GameColors.RedTop;
    protected Color _ColorAtPeekBottom = GameColors.RedBottom;

    protected Color _ColorLockedTop = GameColors.LockTop;
    protected Color _ColorLockedBottom = GameColors.LockBottom;


    // Logic flow:
    //		Awake gets the frame reference sprite
    //		OnPress sets the appropriate scale and color
    //		Update adjusts the scale until it reaches the target scale
    //			and then returns to its normal scale
    //		Action performs the given action function
    
    protected virtual void Awake()
    {
        if (_frame == null)
        {
            _frame = GetComponent<UISprite>();
        }
        _isPressed = false;

        if (transform.localScale.x <= 0)
        {
            _localScale = -1;
        }
        else
        {
            _localScale = 1;
        }
        _targetScale = _scaleAtRest;
    }

    // Use this for initialization
    protected virtual void Start()
    {
        if (_target == null)
        {
            _target = gameObject.transform.parent.gameObject;
        }
    }

    // Update is called once per frame
    protected virtual void Update()
    {
        float currScale = transform.localScale.x * _localScale;

        bool bAnimate = false;

        if(InputManager.GetInstance() != null)
        {
            bAnimate = ShouldAnimate();
        }

        // If not animating, always animate towards the resting scale
        if(!bAnimate)
        {
            _targetScale = _scaleAtRest;
        }

        float scaleRatePerSecond = 0.5f;
        currScale = Utils.MoveTowardsTarget(currScale, _targetScale, scaleRatePerSecond, true);


        bool bReachedTarget = (currScale == _targetScale);
        if(bReachedTarget && bAnimate)
        {
            if(_targetScale == _scaleAtPeek)
            {
                _targetScale = _scaleAtRest;
            }
            else
            {
                _targetScale = _scaleAtPeek;
            }
        }


        transform.localScale = Vector3.one * currScale * _localScale;
    }

    // Determine whether the button is being pressed or not
    protected virtual void OnPress(bool isPressed)
    {
        if (enabled && !_isLocked)
        {
            _isPressed = isPressed;
            if (_isPressed)
            {
                DebugLog("Press" + _uniqueIdentifier);
            }
            else
            {
                DebugLog("De-Press" + _uniqueIdentifier);
            }
            Refresh();
        }
    }

    protected virtual void OnClick()
    {
        if (enabled && !_isLocked)
        {
            TriggerAction();
        }
    }

    // Updates the scale, colors and sprite for the current state
    public virtual void Refresh()
    {
        DebugLog("Refresh " + _isPressed + "-" + _isSelected + "-" + _isHovered + " (" + _uniqueIdentifier + ")");

        if(_isLocked)
        {
            // Set to default scale
            _targetScale = _scaleAtRest;

            if (_frame != null)
            {
                DebugLog("Set color for locked");
                _frame.gradientTop = _ColorLockedTop;
                _frame.gradientBottom = _ColorLockedBottom;
                _frame.spriteName = _spriteName;
            }
        }
        else if (ShouldAnimate())
        {
            // Set to pressed scale
            _targetScale = _scaleAtPeek;
            if (_frame != null)
            {
                // Make it red
                DebugLog("Set color for pressed");
                _frame.gradientTop = _ColorAtPeekTop;
                _frame.gradientBottom = _ColorAtPeekBottom;
                _frame.spriteName = _spriteNamePress;
            }
        }
        else
        {
            // Set to default scale
            _targetScale = _scaleAtRest;

            if (_frame != null)
            {
                // Set to default gradient color
                DebugLog("Set color for at rest");
                _frame.gradientTop = _ColorAtRestTop;
                _frame.gradientBottom = _ColorAtRestBottom;
                _frame.spriteName = _spriteName;
            }
        }
    }

    // Performs the action before the scale animation is complete
    protected void TriggerAction()
    {
        // Calls the function, works with both script and prefab GameObjects
        if (string.IsNullOrEmpty(_functionName))
        {
            // No functionName specified
            return;
        }

        _target.SendMessageUpwards(_functionName, gameObject,
            SendMessageOptions.DontRequireReceiver);

        SoundManager.PlaySfxById(_sfx);
    }
    
    public virtual void OnSelect(bool isSelected)
    {
        _isSelected = isSelected;
        if (_isSelected)
        {
            DebugLog("Select" + _uniqueIdentifier);
        }
        else
        {
            DebugLog("De-Select" + _uniqueIdentifier);
        }
        Refresh();
    }

    public virtual void SetLocked(bool locked)
    {
        DebugLog("Set locked for " + name + " to " + locked);
        _isLocked = locked;
        GetComponent<Collider>().enabled = !_isLocked;
        Refresh();
    }

    public virtual void OnHover(bool isOver)
    {
        if (UICamera.currentScheme == UICamera.ControlScheme.Controller)
        {
            _isHovered = isOver;
            if (_isHovered)
            {
                DebugLog("Hovered" + _uniqueIdentifier);
            }
            else
            {
                DebugLog("De-Hovered" + _uniqueIdentifier);
            }
            Refresh();
        }
        else
        {
            _isHovered = false;
        }
    }


    public bool ShouldAnimate()
    {
        return ((UICamera.currentScheme == UICamera.ControlScheme.Controller && _isHovered) ||
            _isPressed ||
            (UICamera.currentScheme == UICamera.ControlScheme.KBM && _isHovered));
    }
    #region Debugging
    private void DebugLog(string log)
    {
    }
    #endregion
}
