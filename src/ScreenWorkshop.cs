/*
 * Runs the upgrade workshop screen. It spawns a wheel model whose camera renders into a texture
 * shown in the UI, and builds one list item for each upgrade that can be shown. It also draws
 * three stat bars (health, warp charge, warp duration), each with a preview bar for the next
 * purchase. Populate must run before RetrieveStats, because it computes the per-level widths that
 * RetrieveStats and BoughtPart multiply stored levels by. HighlightPart, BoughtPart and
 * CollapseExcept are public entry points; each item receives this screen in SetInfo. These methods
 * only set target widths, and Update copies them onto the sprites.
 */
using UnityEngine;

public class ScreenWorkshop : ScreenBase
{
	public GameObject WheelPrefab;

	public UITexture oWheelRender;

	public UIScrollView oScrollView;

	public UITable oTable;

	public UIWidget oScrollStarter;

	public UIWidget oScrollEnder;

	public GameObject oButtonPrefab;

	public UILabel oDamageLabel;

	public UILabel oWarpChargeLabel;

	public UILabel oWarpDurationLabel;

	public UISprite oDamageLevel;

	public UISprite oWarpChargeLevel;

	public UISprite oWarpDurationLevel;

	public UISprite oDamageDelta;

	public UISprite oWarpChargeDelta;

	public UISprite oWarpDurationDelta;

	public UILabel oLevelTitle;

	public UISprite oLevelBar;

	public ButtonText[] oLevels;

	/// <summary>
	/// Created in Start and destroyed in OnDestroy, which also releases its model first.
	/// </summary>
	private UIDoomWheel _uiDoomwheel;

	/// <summary>
	/// Target of the wheel camera, shown by oWheelRender; destroyed in OnDestroy.
	/// </summary>
	private RenderTexture _rt;

	/// <summary>
	/// Sized to the whole upgrade list but filled from index 0 only for shown items, so trailing
	/// slots can stay null; loops over it skip nulls.
	/// </summary>
	private GameObject[] _buttons;

	/// <summary>
	/// Current bar widths: the stored upgrade level times that stat's step width.
	/// </summary>
	private int _health;

	private int _warpCharge;

	private int _warpDuration;

	/// <summary>
	/// Preview bar widths; set to 0 whenever no preview applies.
	/// </summary>
	private int _healthDelta;

	private int _warpChargeDelta;

	private int _warpDurationDelta;

	/// <summary>
	/// Populate first sums level spans per stat into these, then replaces each sum with the pixel
	/// width of one level.
	/// </summary>
	private int _healthStep;

	private int _warpChargeStep;

	private int _warpDurationStep;

	/// <summary>
	/// Compared with "THRUSTER" in RefreshTutorial to choose where the pointer goes; null when
	/// nothing is highlighted.
	/// </summary>
	private string _partHighlighted = "BASE";

	/// <summary>
	/// Part that the level buttons apply to.
	/// </summary>
	private UIDoomWheel.Part _part;

	/// <summary>
	/// Lets Update reposition the table once, on the first frame after the items were added in
	/// Start.
	/// </summary>
	private bool primed;

	protected override void Start()
	{
		base.Start();
		int highestUpgradeLevel = GameState.GetInstance().GetHighestUpgradeLevel("thruster");
		// Owning any thruster level reports the thruster achievement at full progress.
		if (highestUpgradeLevel > 0)
		{
			AchievementsAndLeaderboards.RefreshAchievement("thruster", 100f);
		}
		GameObject wheel = Object.Instantiate(WheelPrefab);
		_uiDoomwheel = wheel.GetComponent<UIDoomWheel>();
		_uiDoomwheel.AcquireModel();
		// Scales the texture by the device factor; for example, a widget 200 wide at factor 2
		// gives a 400-pixel texture.
		int width = (int)(Device.ResolutionFactor * oWheelRender.width);
		int height = (int)(Device.ResolutionFactor * oWheelRender.height);
		_rt = new RenderTexture(width, height, 32);
		if (_rt == null)
		{
			Debug.LogError("Unable to instantiate render texture for UI");
		}
		_uiDoomwheel.oCamera.targetTexture = _rt;
		oWheelRender.mainTexture = _rt;
		oWheelRender.material.SetFloat("_Density", 0.2f);
		// Populate must come first, because RetrieveStats multiplies levels by the steps that
		// Populate computes.
		Populate();
		RetrieveStats();
		// The level bar stays hidden until a part other than the thruster is highlighted.
		oLevelBar.gameObject.SetActive(false);
		FontStyle fontStyle = ScreenLanguage.LanguageFontStyle(Localization.language);
		oLevelTitle.fontStyle = fontStyle;
		oDamageLabel.fontStyle = fontStyle;
		oWarpChargeLabel.fontStyle = fontStyle;
		oWarpDurationLabel.fontStyle = fontStyle;
		FixThrustersAchievement();
		RefreshTutorial();
		primed = false;
	}

	private void Update()
	{
		if (!primed)
		{
			primed = true;
			oTable.Reposition();
		}
		// Sprite widths are written only when they differ from the targets set by the methods
		// below.
		if (oDamageLevel.width != _health)
		{
			oDamageLevel.width = _health;
		}
		if (oWarpChargeLevel.width != _warpCharge)
		{
			oWarpChargeLevel.width = _warpCharge;
		}
		if (oWarpDurationLevel.width != _warpDuration)
		{
			oWarpDurationLevel.width = _warpDuration;
		}
		if (oDamageDelta.width != _healthDelta)
		{
			oDamageDelta.width = _healthDelta;
		}
		if (oWarpChargeDelta.width != _warpChargeDelta)
		{
			oWarpChargeDelta.width = _warpChargeDelta;
		}
		if (oWarpDurationDelta.width != _warpDurationDelta)
		{
			oWarpDurationDelta.width = _warpDurationDelta;
		}
	}

	private void RetrieveStats()
	{
		// For example, health level 3 with a step of 15 gives a bar 45 wide. The deltas start
		// equal to the bars and stay hidden until a part is highlighted.
		GameState.GetInstance().GetUpgradeLevels(ref _health, ref _warpCharge, ref _warpDuration);
		_health *= _healthStep;
		_warpCharge *= _warpChargeStep;
		_warpDuration *= _warpDurationStep;
		_healthDelta = _health;
		_warpChargeDelta = _warpCharge;
		_warpDurationDelta = _warpDuration;
		oDamageLevel.width = _health;
		oWarpChargeLevel.width = _warpCharge;
		oWarpDurationLevel.width = _warpDuration;
		oDamageDelta.width = _healthDelta;
		oWarpChargeDelta.width = _warpChargeDelta;
		oWarpDurationDelta.width = _warpDurationDelta;
		oDamageDelta.enabled = false;
		oWarpChargeDelta.enabled = false;
		oWarpDurationDelta.enabled = false;
	}

	protected override void OnDestroy()
	{
		_uiDoomwheel.ReleaseModel();
		Object.Destroy(_uiDoomwheel.gameObject);
		Object.Destroy(_rt);
		base.OnDestroy();
	}

	public override void ActionBack()
	{
		GameState.GetInstance().SaveLocally();
		base.ActionBack();
	}

	public void ActionLevel0()
	{
		SelectLevel(_part, 0);
	}

	public void ActionLevel1()
	{
		SelectLevel(_part, 1);
	}

	public void ActionLevel2()
	{
		SelectLevel(_part, 2);
	}

	public void ActionLevel3()
	{
		SelectLevel(_part, 3);
	}

	public void ActionLevel4()
	{
		SelectLevel(_part, 4);
	}

	public void ActionLevel5()
	{
		SelectLevel(_part, 5);
	}

	private void SelectLevel(UIDoomWheel.Part part, int level)
	{
		// Leaves exactly one level button checked. The level must index into oLevels.
		for (int i = 0; i < oLevels.Length; i++)
		{
			oLevels[i].Uncheck();
		}
		oLevels[level].GetComponent<ButtonText>().Check();
		_uiDoomwheel.OverrideUpgradeVisuals(part, level);
		// Stores the choice so GetUpgradeVisual returns it on later highlights.
		GameState.GetInstance().SetUpgradeVisual(part, level);
	}

	private void Populate()
	{
		Upgrades upgrades = Upgrades.Load();
		Upgrades.UpgradeInfo[] list = upgrades.List;
		int count = list.Length;
		int buttonIndex = 0;
		oScrollView.ResetPosition();
		_buttons = new GameObject[count];
		oScrollStarter.transform.parent = oTable.transform;
		for (int i = 0; i < count; i++)
		{
			// Dev-only upgrades are neither counted in the steps nor shown.
			if (list[i].devOnly)
			{
				continue;
			}
			// Counts levels inclusively; for example, MinLevel 1 and MaxLevel 3 give a span of 3.
			int levelSpan = list[i].MaxLevel - (list[i].MinLevel - 1);
			switch (list[i].Effect)
			{
			case "Health":
				_healthStep += levelSpan;
				break;
			case "WarpCharge":
				_warpChargeStep += levelSpan;
				break;
			case "WarpDuration":
				_warpDurationStep += levelSpan;
				break;
			}
			int highestUpgradeLevel = GameState.GetInstance().GetHighestUpgradeLevel(list[i].Part);
			// The span is counted before this check, so an upgrade past its max still takes up
			// room on its stat bar even though its item is hidden.
			if (highestUpgradeLevel > list[i].MaxLevel)
			{
				continue;
			}
			_buttons[buttonIndex] = NGUITools.AddChild(oTable.gameObject, oButtonPrefab);
			WorkshopItem item = _buttons[buttonIndex].GetComponent<WorkshopItem>();
			if (item != null)
			{
				// Passes the next level to buy.
				item.SetInfo(list[i], this, oTable, highestUpgradeLevel + 1);
				buttonIndex++;
			}
		}
		oScrollEnder.transform.parent = oTable.transform;
		oScrollView.ResetPosition();
		// Makes a bar covering every counted level about 100 wide; for example, a health span
		// total of 7 gives ceil(100/7) = 15 per level, so a full bar is 105 wide.
		_healthStep = Mathf.CeilToInt(100f / _healthStep);
		_warpChargeStep = Mathf.CeilToInt(100f / _warpChargeStep);
		_warpDurationStep = Mathf.CeilToInt(100f / _warpDurationStep);
	}

	/// <summary>
	/// Previews buying the next level of the given part on the wheel and stat bars. A null info
	/// falls back to the base part with no preview.
	/// </summary>
	public void HighlightPart(Upgrades.UpgradeInfo info, bool setToHighest)
	{
		_healthDelta = 0;
		_warpChargeDelta = 0;
		_warpDurationDelta = 0;
		if (info != null)
		{
			// info.Part must name a UIDoomWheel.Part member, or Enum.Parse throws.
			UIDoomWheel.Part part = (UIDoomWheel.Part)System.Enum.Parse(typeof(UIDoomWheel.Part), info.Part);
			int highestUpgradeLevel = GameState.GetInstance().GetHighestUpgradeLevel(info.Part);
			_uiDoomwheel.HighlightPart(part, false);
			_uiDoomwheel.OverrideUpgradeVisuals(part, highestUpgradeLevel + 1);
			switch (info.Effect)
			{
			case "Health":
				oDamageDelta.enabled = true;
				oWarpChargeDelta.enabled = false;
				oWarpDurationDelta.enabled = false;
				// The preview sprite snaps to the current width, and Update then grows it to one
				// step more; for example, from 45 to 60.
				oDamageDelta.width = _health;
				_healthDelta = _health + _healthStep;
				break;
			case "WarpCharge":
				oDamageDelta.enabled = false;
				oWarpChargeDelta.enabled = true;
				oWarpDurationDelta.enabled = false;
				oWarpChargeDelta.width = _warpCharge;
				_warpChargeDelta = _warpCharge + _warpChargeStep;
				break;
			case "WarpDuration":
				oDamageDelta.enabled = false;
				oWarpChargeDelta.enabled = false;
				oWarpDurationDelta.enabled = true;
				oWarpDurationDelta.width = _warpDuration;
				_warpDurationDelta = _warpDuration + _warpDurationStep;
				break;
			}
			// At or past max level there is nothing to buy, so every preview is cleared.
			if (highestUpgradeLevel >= info.MaxLevel)
			{
				oDamageDelta.enabled = false;
				oWarpChargeDelta.enabled = false;
				oWarpDurationDelta.enabled = false;
				_healthDelta = 0;
				_warpChargeDelta = 0;
				_warpDurationDelta = 0;
			}
			// Assumes at least six level buttons.
			for (int i = 0; i < 6; i++)
			{
				oLevels[i].SetAvailable(false);
			}
			if (part == UIDoomWheel.Part.THRUSTER)
			{
				oLevelBar.gameObject.SetActive(false);
			}
			else
			{
				oLevelBar.gameObject.SetActive(true);
			}
			// Enables levels 0 through the highest owned; for example, highest 2 enables buttons
			// 0, 1 and 2.
			for (int j = 0; j < highestUpgradeLevel + 1; j++)
			{
				oLevels[j].SetAvailable(true);
			}
			int upgradeVisual = GameState.GetInstance().GetUpgradeVisual(part);
			// After a purchase, this shows the level just bought instead of the stored look.
			if (setToHighest)
			{
				upgradeVisual = highestUpgradeLevel;
			}
			SelectLevel(part, upgradeVisual);
			_part = part;
			_partHighlighted = info.Part;
		}
		else
		{
			UIDoomWheel.Part part = UIDoomWheel.Part.BASE;
			_uiDoomwheel.HighlightPart(part, false);
			oDamageDelta.enabled = false;
			oWarpChargeDelta.enabled = false;
			oWarpDurationDelta.enabled = false;
			oLevelBar.gameObject.SetActive(false);
			_part = part;
			_partHighlighted = null;
		}
		RefreshTutorial();
	}

	/// <summary>
	/// Recomputes the current bar widths from the new levels, refreshes every item, then highlights
	/// again with the new level selected.
	/// </summary>
	public void BoughtPart(Upgrades.UpgradeInfo info)
	{
		GameState.GetInstance().GetUpgradeLevels(ref _health, ref _warpCharge, ref _warpDuration);
		_health *= _healthStep;
		_warpCharge *= _warpChargeStep;
		_warpDuration *= _warpDurationStep;
		for (int i = 0; i < _buttons.Length; i++)
		{
			if (_buttons[i] != null)
			{
				_buttons[i].GetComponent<WorkshopItem>().Refresh();
			}
		}
		HighlightPart(info, true);
	}

	/// <summary>
	/// Closes every item other than the given one.
	/// </summary>
	public void CollapseExcept(GameObject item)
	{
		for (int i = 0; i < _buttons.Length; i++)
		{
			if (!(item == _buttons[i]) && !(_buttons[i] == null))
			{
				_buttons[i].GetComponent<WorkshopItem>().TransitionClosed();
			}
		}
	}

	protected override void FinishAnimatingIn()
	{
		// When a workshop dialogue exists, it is shown instead of calling base.FinishAnimatingIn,
		// and its callback only refreshes the tutorial.
		string dialogue = TutorialManager.GetInstance().GetDialogue("workshop");
		if (dialogue != null)
		{
			UIController.GetInstance().LoadDialogue(dialogue, DialogueCallback);
		}
		else
		{
			base.FinishAnimatingIn();
		}
	}

	private void DialogueCallback()
	{
		RefreshTutorial();
	}

	private void RefreshTutorial()
	{
		// While the tutorial needs a purchase, the pointer targets the first item, or its buy
		// button once the thruster is highlighted. Scrolling is frozen by custom movement with a
		// zero vector. This relies on _buttons[0] being set.
		if (TutorialManager.GetInstance().NeedToBuyUpgrade())
		{
			if (_partHighlighted == "THRUSTER")
			{
				Vector3 position = _buttons[0].GetComponent<WorkshopItem>().oBuyButton.transform.position;
				Vector2 offset = new Vector2(110f, 0f);
				UIController.GetInstance().SetTutorialPointer(position, offset, 1f, -100f);
			}
			else
			{
				Vector3 position = _buttons[0].transform.position;
				Vector2 offset = new Vector2(-250f, -38f);
				UIController.GetInstance().SetTutorialPointer(position, offset, -1f, -250f);
			}
			oScrollView.movement = UIScrollView.Movement.Custom;
			oScrollView.customMovement = Vector2.zero;
		}
		else
		{
			// Otherwise, the pointer goes to the back button or is cleared, and vertical scrolling
			// is restored.
			if (TutorialManager.GetInstance().PointToExitWorkshop())
			{
				UIController.GetInstance().SetTutorialToBack();
				oScrollView.movement = UIScrollView.Movement.Vertical;
				return;
			}
			UIController.GetInstance().ClearTutorialPointer();
			oScrollView.movement = UIScrollView.Movement.Vertical;
		}
	}

	private void FixThrustersAchievement()
	{
	}
}
