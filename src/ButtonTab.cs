/*
 * A tab button with a checked and an unchecked look. Check and Uncheck set the flag and call
 * Refresh, which tints every icon, checks or crosses the optional checkmark, recolors the optional
 * label gradient, and then runs the base Refresh.
 */
using UnityEngine;

public class ButtonTab : ButtonBase
{
	[Tooltip("An array of icons to tint when the button is pressed/unpressed (optional)")]
	public UISprite[] oIcons = null;
	[Tooltip("A checkmark to check/uncheck when the button is pressed/unpressed (optional)")]
	public Checkmark oCheckmark = null;
	[Tooltip("The label of the button(optional)")]
	public UILabel oLabel = null;
	[Tooltip("The function to call when this button is pressed.")]
	public string FunctionName = "ActionSelect";

	private bool _checked = false;

	protected override void Awake()
	{
		base.Awake();

		_spriteName		= "ui-button_menu-main_1.0";
		_spriteNamePress	= "ui-button_menu-main_1.0";

		_ColorAtPeekTop = GameColors.RedTop;
		_ColorAtPeekBottom = GameColors.RedBottom;

		_ColorAtRestTop = GameColors.RestTop;
		_ColorAtRestBottom = GameColors.RestBottom;

		_scaleAtPeek		= 1.0f;

		// FunctionName is copied into the base handler name only here, so later edits to the field
		// are not picked up by this class.
		_functionName		= FunctionName;

		// Not checked by default!
		_checked = false;

		// Awake ends with Refresh so the tab starts in its unchecked look.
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

	private void DebugLog(string message)
	{
	}

	public override void Refresh()
	{
		// oIcons is looped without a null check, so it must hold an array, even if it is empty.
		if(_checked)
		{
			// Tint each icon red
			for(int i = 0; i < oIcons.Length; ++i)
			{
				oIcons[i].color = GameColors.TabIconOn;
			}

			// Check the checkmark if any
			if(oCheckmark != null)
			{
				oCheckmark.Check();
			}

			// Tint the label red if any
			if(oLabel != null)
			{
				oLabel.gradientTop = GameColors.RedTop;
				oLabel.gradientBottom = GameColors.RedBottom;
			}
		}
		else
		{
			// Tint each icon white
			for(int i = 0; i < oIcons.Length; ++i)
			{
				oIcons[i].color = GameColors.TabIconOff;
			}

			// Cross the checkmark if any
			if(oCheckmark != null)
			{
				oCheckmark.Cross();
			}

			// Tint the label white if any
			if(oLabel != null)
			{
				oLabel.gradientTop = GameColors.RestTop;
				oLabel.gradientBottom = GameColors.RestBottom;
			}
		}

		base.Refresh();
	}
}
