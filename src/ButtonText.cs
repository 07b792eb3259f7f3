using UnityEngine;

public class ButtonText : ButtonBase
{
	public string FunctionName = "ActionSelect";

	private Color _greyedText = Utils.ColorRGB(124, 62, 41, 255);
	private Color _highlightedText = Utils.ColorRGB(10, 158, 30, 255);
	private Color _normalText = Color.white;

	private UILabel _text;

	private bool _checked;
	private bool _available;

	protected override void Awake()
	{
		base.Awake();

		_functionName		= FunctionName;

		_text = GetComponent<UILabel>();

		// Not checked by default!
		_checked = false;

		Refresh();
	}

	public void SetAvailable(bool available)
	{
		_available = available;
		Refresh();
	}

	public void Check()
	{
		_checked = true;
		Refresh();
	}

	public void Uncheck()
	{
		_checked = false;
		Refresh();
	}

	public override void Refresh()
	{
		base.Refresh();

		// Assuming we are not in touch...
		bool wasHoveredOrPressed = isPressed;
		// ...unless of course we are in mouse mode...
		if (UICamera.currentScheme != UICamera.ControlScheme.Touch)
		{
			wasHoveredOrPressed = wasHoveredOrPressed || isHovered;
		}

		// The text is highlighted when checked!
		if(_checked)
		{
			_text.effectStyle = UILabel.Effect.Outline8;
		}
		else
		{
			_text.effectStyle = UILabel.Effect.None;
		}

		// Hover/Press means doing something!
		if(wasHoveredOrPressed)
		{
			_text.color = _highlightedText;
		}
		else if(_available)
		{
			_text.color = _normalText;
		}
		else
		{
			_text.color = _greyedText;
		}
	}

	private void DebugLog(string message)
	{
	}
}
