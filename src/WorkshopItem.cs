/*
 * One expandable row in the workshop upgrade list. A four-state machine animates the frame between
 * closedHeight and openHeight, calling the UITable's Reposition each frame so that neighbouring
 * rows follow. The buy button, description and effect appear only once the row is fully open.
 * SetInfo must run before any toggling, because it supplies the parent screen, table and level
 * used everywhere else. Refresh derives the suffix, availability, price and price colour from the
 * level. ActionBuild checks currency and opens a confirmation popup, and its answer arrives in
 * OnBuildItem, which spends the currency, unlocks the upgrade, raises the level and refreshes.
 */
using UnityEngine.Analytics;
using System.Collections.Generic;
using UnityEngine;

public class WorkshopItem : MonoBehaviour
{
	public float openHeight;
	public float closedHeight;
	public float transitionTime = 1.0f;

	public UISprite oFrame;
	public GameObject oBuyButton;
	public UILabel oName;
	public UILabel oDescription;
	public UILabel oEffect;
	public UILabel oPrice;
	public GameObject oMaxedOut;

	float _transitionDelta;
	float _height;
	Upgrades.UpgradeInfo _info;
	ScreenWorkshop _parent;
	UITable _table;
	int _level;
	bool _available;

	public enum State
	{
		CLOSED,
		CLOSING,
		OPEN,
		OPENING
	};
	State _state;

	// Initialization
	void Awake()
	{
		// Height change per second. For example, openHeight 300, closedHeight 100 and
		// transitionTime 1 give 200 per second, so a full open or close lasts transitionTime
		// seconds.
		_transitionDelta = (openHeight - closedHeight)/transitionTime;
		// _table is still null here, so SetClosed skips Reposition.
		SetClosed();
	}

	// Initialization
	void Start()
	{
		RefreshFontStyle();
	}

	void Update()
	{
		if(_state==State.OPENING)
		{
			_height += _transitionDelta * Time.deltaTime;
			// SetOpen resets _height to openHeight before it is written to the frame, so an
			// overshoot never shows.
			if(_height >= openHeight)
			{
				SetOpen();
			}
			oFrame.height = (int)_height;
			_table.Reposition();
		}
		else if(_state==State.CLOSING)
		{
			_height -= _transitionDelta * Time.deltaTime;
			if(_height <= closedHeight)
			{
				SetClosed();
			}
			oFrame.height = (int)_height;
			_table.Reposition();
		}

		// The description follows the name's colour every frame.
		oDescription.color = oName.color;

		RefreshFontStyle();
	}

	public void SetClosed()
	{
		_state = State.CLOSED;
		_height = closedHeight;
		oFrame.height = (int)_height;
		oBuyButton.SetActive(false);
		oDescription.gameObject.SetActive(false);
		oEffect.gameObject.SetActive(false);
		if(_table!=null)
		{
			_table.Reposition();
		}
	}

	public void SetOpen()
	{
		_state = State.OPEN;
		_height = openHeight;
		oFrame.height = (int)_height;
		oBuyButton.SetActive(_available);
		oDescription.gameObject.SetActive(true);
		oEffect.gameObject.SetActive(true);
		_table.Reposition();
	}

	public void ToggleState()
	{
		switch(_state)
		{
		// A row that is moving reverses direction. The parent is told to highlight this part when
		// opening, and nothing when closing.
		case State.CLOSED:
		case State.CLOSING:
			TransitionOpen();
			_parent.HighlightPart(_info, false);
			break;
		case State.OPEN:
		case State.OPENING:
			TransitionClosed();
			_parent.HighlightPart(null, false);
			break;
		default:
			break;
		}
	}

	public void TransitionOpen()
	{
		_state = State.OPENING;
		// Passes this row's GameObject to the parent's CollapseExcept.
		_parent.CollapseExcept(this.gameObject);
	}

	public void TransitionClosed()
	{
		// The detail widgets hide as soon as closing starts. Opening only reveals them in SetOpen,
		// once the height reaches openHeight.
		oBuyButton.SetActive(false);
		oDescription.gameObject.SetActive(false);
		oEffect.gameObject.SetActive(false);
		_state = State.CLOSING;
	}

	public void SetInfo(Upgrades.UpgradeInfo info, ScreenWorkshop parent, UITable table, int level)
	{
		_info = info;
		_parent = parent;
		_table = table;
		_level = level;
		Refresh();
		SetClosed();
	}

	public void Refresh()
	{
		string suffix = string.Empty;

		_available = true;

		// Figure out the current level of our upgrade
		switch(_level) {
		case 1:
			suffix = " (I)";
			break;
		case 2:
			suffix = " (II)";
			break;
		case 3:
			suffix = " (III)";
			break;
		case 4:
			suffix = " (IV)";
			break;
		case 5:
			suffix = " (V)";
			break;
		default:
			suffix = string.Empty;
			_available = false;
			break;
		}

		// Don't show suffixes for upgrades with only a single level as well as
		// upgrades that are not available yet or have already maxed out
		if(_info.MaxLevel==_info.MinLevel || _level > _info.MaxLevel)
		{
			suffix = string.Empty;
			_available = _level <= _info.MaxLevel;
		}

		// The name
		oName.text = Localization.Get(_info.Name) + suffix;

		if (_available)
		{
			int cost = _info.GetCost(_level);
			if(cost>0)
			{
				oPrice.text = Utils.FormatLargeInteger(cost);
			}
			else
			{
				oPrice.text = Localization.Get("STR_FREE");
			}

			// Yellow when the player cannot afford the cost, green otherwise, including free
			// items.
			if(cost>GameState.GetInstance().Currency)
			{
				oPrice.color = Utils.ColorRGB(255, 225, 0);
			}
			else
			{
				oPrice.color = Utils.ColorRGB(0, 206, 0);
			}
			oMaxedOut.SetActive(false);
		}
		else
		{
			oPrice.text = string.Empty;
			oMaxedOut.SetActive(true);
		}

		oDescription.text = Localization.Get(_info.Description);
		oEffect.text = Localization.Get(_info.EffectDescription);
		// Shown only when available and fully open. During an animation, SetOpen decides at the
		// end.
		oBuyButton.SetActive(_available && _state==State.OPEN);
	}

	// Useful for not having to wait for refreshing when language is changed
	void RefreshFontStyle()
	{
		FontStyle style = ScreenLanguage.LanguageFontStyle(Localization.language);
		oName.fontStyle = style;
		oEffect.fontStyle = style;
		oDescription.fontStyle = style;
	}

	public void ActionBuild()
	{
		int currency = GameState.GetInstance().Currency;
		int cost = _info.GetCost(_level);

		if(currency<cost)
		{
			// For example, a cost of 500 with 320 currency shows a shortfall of 180.
			int needed = cost - currency;
			string message = string.Format(Localization.Get("STR_NOT_ENOUGH_CURRENCY"), Utils.FormatLargeInteger(needed));
			UIController.GetInstance().LoadPopup("STR_NOT_ENOUGH_CURRENCY_TITLE", message, "STR_OK", null, GenPop.Type.RED, null, false);
		}
		else
		{
			// OnBuildItem receives the popup's answer and looks up the cost again itself.
			UIController.GetInstance().LoadPopup("STR_BUILD_TITLE", "STR_BUILD_CONFIRM", "STR_YES", "STR_NO",GenPop.Type.GREEN, OnBuildItem, true);
		}
	}

	public void OnBuildItem (bool confirm)
	{
		if(confirm)
		{
			// Remove currency
			int cost = _info.GetCost(_level);
			GameState.GetInstance().AddCurrency(-cost);

			// Unlock the upgrade
			GameState.GetInstance().UnlockUpgrade(_info, _level);
			TutorialManager.GetInstance().BuyUpgrade();

			// If we have a new level, refresh our information
			_level++;
			// _level now names the next purchasable level, which is why the analytics below report
			// _level-1, the level just bought.
			AchievementsAndLeaderboards.ClearUpgrade(_info.Part, _level);
			if(_level>_info.MaxLevel)
			{
				// Hide the button until new parts are unlocked
				oBuyButton.gameObject.SetActive(false);
			}
			// Refresh recomputes _available from the new level, so the buy button also stays
			// hidden through its final SetActive.
			Refresh();

			// Tell analytics we unlocked an upgrade
			string eventTag = "UpgradeUnlock";
			Dictionary<string, object> eventData = new Dictionary<string, object> ();
			eventData.Add("upgrade", _info.Part);
			eventData.Add("level", (_level-1));
			Analytics.CustomEvent(eventTag, eventData);

			// Inform the screen to handle some tutorial messages
			_parent.BoughtPart(_info);
		}
	}
}
