/*
 * Drives the world-map mission select screen. It loads the map prefab into the scroll view, runs a
 * staged entry sequence, and shows a mission box for a chosen region from which the region can be
 * played or bought with currency. Entry moves through the Stage values: LateUpdate polls until the
 * map has started and centers it, a fade then calls FinishAnimatingIn, and Update waits for the
 * map to finish before CompletelyFinishAnimatingIn marks the screen INSCREEN. Update animates the
 * mission box from _targetSize and _targetAlpha, which ActionSelect, OnPress and Update itself
 * set. _selection holds the region being shown or bought and is shared by the play, unlock and
 * purchase-callback paths, and RefreshTutorial is re-run after most state changes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class ScreenMissionSelect : ScreenBase
{
    /// <summary>
    /// Pairs a store preview texture name with the DLC key whose ownership removes it from
    /// rotation; a null DLC means the entry is always eligible.
    /// </summary>
    private class PreviewDef
    {
        public string Image = string.Empty;
        public string DLC = string.Empty;

        public PreviewDef(string image, string dlc)
        {
            Image = image;
            DLC = dlc;
        }
    }

    /// <summary>
    /// Only WAIT_FOR_SCROLLVIEW is acted on in LateUpdate and only ANIMATION_DONE_NOT_MAP in
    /// Update; FinishAnimatingIn checks for TRANSITION_IN and RefreshTutorial for INSCREEN.
    /// </summary>
    private enum Stage
    {
        INVALID = -1,
        WAIT_FOR_SCROLLVIEW = 0,
        ANIMATION_DONE_NOT_MAP = 1,
        INSCREEN = 2,
        TRANSITION_IN = 10,
        TRANSITION_OUT = 20,
    }

    /// <summary>
    /// Chooses whether DelayedStartAnimatingIn fades in from black (true) or from parchment
    /// (false).
    /// </summary>
    public static bool FromLoadingScreen = false;

    public UIScrollView ScrollView;
    public UISprite oMissionBox = null;
    public UILabel oMissionText = null;
    public UILabel oMissionTitle = null;
    public UISprite oMissionButton = null;
    public UITexture oMissionPortrait = null;
    public UISprite oMissionPortraitBox = null;
    public UISprite oMissionBack = null;
    public UITexture oDLC;
    public UISprite oBuyDLC;

    /// <summary>
    /// Region whose mission box is open, or whose unlock is pending between ActionUnlock and its
    /// popup callback; null when nothing is selected, which ActionBack uses to choose between
    /// closing the box and leaving the screen.
    /// </summary>
    private ButtonRegion _selection = null;

    private string _nextScene = string.Empty;

    private Stage _stage = Stage.INVALID;

    /// <summary>
    /// Box height bounds: at MinSize the box is hidden, and on reaching MaxSize its contents start
    /// fading in.
    /// </summary>
    private const float MinSize = 80;
    private const float MaxSize = 568;
    private const float SizeDuration = 0.15f;
    private const float AlphaDuration = 0.05f;
    /// <summary>
    /// Update moves the box height toward _targetSize and the content alpha toward _targetAlpha
    /// each frame until they match.
    /// </summary>
    private float _targetSize = MinSize;
    private float _targetAlpha = 0f;

    /// <summary>
    /// Seconds each store preview stays up; _storePreview is the Time.time after which the next one
    /// is picked, and it starts at zero so a pick happens almost at once.
    /// </summary>
    private const float STORE_PREVIEW = 3f;
    private float _storePreview;

    /// <summary>
    /// Cycled by UpdateStorePreview; the last entry has no DLC, so the search loop always finds an
    /// eligible entry even when every DLC is owned.
    /// </summary>
    private PreviewDef[] Previews = new PreviewDef[]
        {
            new PreviewDef("Khalida", PurchaseManager.kTombKings),
            new PreviewDef("ArkhanTheBlack", PurchaseManager.kTombKings),
            new PreviewDef("LordSkrolk", PurchaseManager.kPestilens),
            new PreviewDef("GreasusGoldtooth", PurchaseManager.kOgreKingdoms),
            new PreviewDef("Currency", null),
        };

    /// <summary>
    /// Index of the next Previews entry to test, wrapping to 0 after the last.
    /// </summary>
    private int _preview;

    protected override void Start()
    {
        HasSplatters = false;

        // LateUpdate waits in this stage until the map added below has started.
        _stage = Stage.WAIT_FOR_SCROLLVIEW;

        // Add world map
        GameObject prefab = (GameObject)Resources.Load("UI/Prefabs/Map01");
        // The map is parented under the scroll view's object, and every later lookup finds it with
        // GetComponentInChildren<WorldMap> on the scroll view.
        NGUITools.AddChild(ScrollView.gameObject, prefab);

        // Hide mission box
        oMissionBox.height = (int)MinSize;
        // Start collapsed and transparent so Update has nothing to animate until a region is
        // selected; the collider stays off while no box is shown.
        oMissionText.alpha = 0f;
        oMissionTitle.alpha = 0f;
        oMissionButton.alpha = 0f;
        oMissionPortraitBox.alpha = 0f;
        oMissionBox.gameObject.SetActive(false);
        GetComponent<BoxCollider>().enabled = false;

        // The stage is still WAIT_FOR_SCROLLVIEW here, so this only sets the store button and
        // clears any tutorial pointer.
        RefreshTutorial();

        // Set fonts
        FontStyle style = ScreenLanguage.LanguageFontStyle(Localization.language);
        oMissionTitle.fontStyle = style;
        oMissionText.fontStyle = style;

        base.Start();
    }

    private void Update()
    {
        // Runs every frame whatever the stage.
        UpdateStorePreview();

        // Second half of entry: once FinishAnimatingIn has notified the regions, this waits for
        // the map to report it is done before marking the screen fully in.
        if (_stage == Stage.ANIMATION_DONE_NOT_MAP && ScrollView.GetComponentInChildren<WorldMap>().IsDone())
        {
            CompletelyFinishAnimatingIn();
        }

        // Fade step; all four content widgets share the title's alpha, so the title is the source
        // value.
        if (oMissionTitle.alpha != _targetAlpha)
        {
            float alpha = oMissionTitle.alpha;

            alpha = Utils.MoveTowardsTarget(alpha, _targetAlpha, 0f, 1f, AlphaDuration, true);

            oMissionText.alpha = alpha;
            oMissionTitle.alpha = alpha;
            oMissionButton.alpha = alpha;
            oMissionPortraitBox.alpha = alpha;

            // When a fade-out completes, the collapse starts; this is how OnPress's fade-out turns
            // into a shrink.
            if (alpha == _targetAlpha)
            {
                if (_targetAlpha == 0f)
                {
                    _targetSize = MinSize;
                }
            }
        }

        // Resize step; height is an int, so the float result is truncated and the end check
        // compares against the truncated target.
        if (oMissionBox.height != _targetSize)
        {
            float size = oMissionBox.height;
            size = Utils.MoveTowardsTarget(size, _targetSize, MinSize, MaxSize, SizeDuration, true);
            oMissionBox.height = (int)size;

            if (oMissionBox.height == (int)_targetSize)
            {
                // Collapsed means hide the box and turn off the collider; fully open means start
                // fading the text in. Opening is therefore grow-then-fade-in and closing is
                // fade-out-then-shrink.
                if (_targetSize == MinSize)
                {
                    oMissionBox.gameObject.SetActive(false);
                    GetComponent<BoxCollider>().enabled = false;
                }
                else if (_targetSize == MaxSize)
                {
                    _targetAlpha = 1f;
                }
            }
        }
    }

    private void LateUpdate()
    {
        // Only the first stage is handled; DelayedStartAnimatingIn moves the stage on, so this map
        // setup runs once.
        switch (_stage)
        {
            case Stage.WAIT_FOR_SCROLLVIEW:
                {
                    DebugLog("Uninitialized stage");
                    WorldMap map = ScrollView.GetComponentInChildren<WorldMap>();
                    // The last played region is hovered and centered so controller input starts
                    // there; without one, an error is logged and the map is centered with null.
                    if (map.isStarted)
                    {
                        if (map.lastPlayed == null)
                        {
                            Debug.LogError("LastPlayed is null");
                            map.Center(null);
                        }
                        else
                        {
                            UICamera.hoveredObject = map.lastPlayed.marker.gameObject;
                            map.Center(map.lastPlayed.marker.gameObject);
                        }
                        DelayedStartAnimatingIn();
                    }
                }
                break;
            default:
                return;
        }
    }

    private void OnPress()
    {
        DebugLog("OnPress");

        // Zero alpha means the content never faded in or has already faded out, so the shrink can
        // start at once; otherwise fade first and Update starts the shrink when alpha reaches
        // zero.
        if (oMissionTitle.alpha == 0f)
        {
            _targetSize = MinSize;
        }
        else
        {
            _targetAlpha = 0f;
        }

        // With a controller, focus returns to the region that was open, read from _selection
        // before it is cleared.
        if (UICamera.currentScheme == UICamera.ControlScheme.Controller)
        {
            UICamera.hoveredObject = _selection.gameObject;
            UICamera.selectedObject = _selection.gameObject;
        }

        _selection = null;
        SoundManager.PlaySfxById(SoundEffects.Sfx.POPUP_CLOSE);

        RefreshTutorial();
    }

    /// <summary>
    /// Back closes an open mission box first; only with nothing selected does it leave the screen.
    /// </summary>
    public override void ActionBack()
    {
        if (_selection != null)
        {
            OnPress();
        }
        else
        {
            base.ActionBack();
        }
    }

    /// <summary>
    /// A purchasable region goes to the unlock flow with its buy button, because ActionUnlock reads
    /// the ButtonRegion from the button's parent; a region that is locked and not purchasable is
    /// ignored.
    /// </summary>
    private void ActionSelect(GameObject source)
    {
        if (source.GetComponent<ButtonRegion>().IsRegionPurchasable())
        {
            ActionUnlock(source.GetComponent<ButtonRegion>().oBuy.gameObject);
        }
        else if (!source.GetComponent<ButtonRegion>().IsRegionLocked())
        {
            _selection = source.GetComponent<ButtonRegion>();

            DebugLog("ActionSelect");
            if (_selection != null)
            {
                Regions.Id id = _selection.GetId();

                DebugLog("Region is " + id.ToString());
                WorldMap map = ScrollView.GetComponentInChildren<WorldMap>();
                map.Center(source);

                // A region with no warlord, or one held by the player, shows its starter warlord's
                // portrait and colour.
                string warlord = GameState.GetInstance().GetRegionWarlord(id);
                if (warlord == null || warlord == "PLAYER")
                {
                    DebugLog("Get starter warlord");
                    warlord = MapManager.GetInstance().GetStarterWarlord(id);
                }

                Warlords.WarlordInfo warlordInfo = MapManager.GetInstance().GetWarlordInfo(warlord);

                DebugLog("Warlord portrait " + warlordInfo.Portrait);
                // Portraits load from a folder chosen by device resolution.
                oMissionPortrait.mainTexture = (Texture2D)Resources.Load("UI/Textures/" + Device.Resolution + "/" + warlordInfo.Portrait, typeof(Texture2D));
                oMissionBox.gameObject.SetActive(true);

                oMissionTitle.text = Localization.Get("STR_REGION_" + id.ToString().ToUpper(), true).ToUpper();
                oMissionBack.color = Utils.DecodeColor(warlordInfo.Color);

                // Mission text formating
                int missionId = GameState.GetInstance().GetMissionForRegion(id);

                oMissionText.text = MissionManager.GetInstance().FormatMissionText(missionId, id, true, false);

                // The collider turns on with the box; Update turns it off again once the box has
                // collapsed.
                GetComponent<BoxCollider>().enabled = true;

                // Setting the grow target is what opens the box; the text fades in after it
                // reaches MaxSize.
                _targetSize = MaxSize;

                SoundManager.PlaySfxById(SoundEffects.Sfx.POPUP_OPEN);

                // Hover moves to the play button so a controller can confirm straight away.
                UICamera.hoveredObject = oMissionButton.gameObject;
                RefreshTutorial();
            }
            else
            {
                Debug.LogError("Receiving 'ActionSelect' from an object without the 'ButtonMission' script!");
            }
        }
    }

    /// <summary>
    /// Needs ActionSelect to have set _selection; plays the selected region's scene.
    /// </summary>
    private void ActionPlay(GameObject source)
    {
        if (_selection != null)
        {
            SelectRegion(_selection.GetScene(), _selection.GetId());
        }
        else
        {
            Debug.LogError("Calling 'ActionPlay' without calling 'ActionSelect'!");
        }
    }

    /// <summary>
    /// Centers on the buy button and stores its parent region in _selection, so BuyRegionCallback
    /// or NotEnoughCurrencyCallback can use or clear it after the popup.
    /// </summary>
    private void ActionUnlock(GameObject source)
    {
        WorldMap map = ScrollView.GetComponentInChildren<WorldMap>();
        map.Center(source);

        _selection = source.transform.parent.GetComponent<ButtonRegion>();

        if (_selection != null)
        {
            int cost = GameState.GetInstance().GetRegionUnlockCost(_selection.GetId());
            // A free region can be confirmed with any balance. Otherwise the shortfall is shown: a
            // cost of 1000 with 400 held reports 600 needed.
            if (GameState.GetInstance().Currency >= cost || cost == 0)
            {
                string generic = Localization.Get("STR_ARE_YOU_SURE_UNLOCK_REGION", true);
                string region = Localization.Get("STR_REGION_" + _selection.GetId().ToString().ToUpper(), true);
                string message = string.Format(generic, region, Utils.FormatLargeInteger(cost));

                UIController.GetInstance().LoadPopup("STR_ARE_YOU_SURE", message, "STR_YES", "STR_NO", GenPop.Type.GREEN, new GenPop.GenPopCallback(BuyRegionCallback), false);
            }
            else
            {
                int need = cost - GameState.GetInstance().Currency;
                string generic = Localization.Get("STR_NOT_ENOUGH_CURRENCY", true);
                string message = string.Format(generic, Utils.FormatLargeInteger(need));

                UIController.GetInstance().LoadPopup("STR_NOT_ENOUGH_CURRENCY_TITLE", message, "STR_OK", null, GenPop.Type.GREEN, new GenPop.GenPopCallback(NotEnoughCurrencyCallback), false);
            }
        }
        else
        {
            Debug.LogError("Receiving 'ActionUnlock' from an object without the 'ButtonMission' script on its parent!");
        }
    }

    private void ActionStore(GameObject source)
    {
        // "store" is also the destination StartAnimatingOut checks when choosing the parchment
        // fade.
        TransitionForward("store");
    }

    /// <summary>
    /// Inputs stay disabled from here through the outgoing transition, and the region is recorded
    /// as last played before leaving.
    /// </summary>
    private void SelectRegion(string scene, Regions.Id regionId)
    {
        DebugLog("SelectRegion");
        InputManager.DisableInputs();
        _nextScene = scene;

        GameState.GetInstance().LastRegionPlayed = regionId;

        TransitionForward(_nextScene);
    }

    /// <summary>
    /// Dismissing the shortfall popup only drops the pending selection.
    /// </summary>
    private void NotEnoughCurrencyCallback(bool value)
    {
        _selection = null;
    }

    /// <summary>
    /// On confirm, pays for and unlocks the region pending in _selection, gives it a new mission
    /// and saves. It then refreshes the region, its neighbours' locks and every region's purchase
    /// cost before sending analytics and tutorial and achievement updates. Either way the selection
    /// is cleared.
    /// </summary>
    private void BuyRegionCallback(bool value)
    {
        if (value)
        {
            Regions.Id id = _selection.GetId();
            int cost = GameState.GetInstance().GetRegionUnlockCost(id);

            // Remove currency
            GameState.GetInstance().AddCurrency(-cost);

            // Unlock region
            GameState.GetInstance().UnlockRegion(id, cost);

            // Assign mission
            string warlord = GameState.GetInstance().GetRegionWarlord(id);
            int mission = MissionManager.GetInstance().ChooseNewMission(id);
            GameState.GetInstance().SetMissionForRegion(id, mission, 3);
            GameState.GetInstance().SaveLocally();

            // Refresh region to update carry
            _selection.UnlockRegionNow(warlord);

            // Refresh neighbors
            RegionMarker parent = _selection.transform.GetComponentInParent<RegionMarker>();
            parent.UpdateNeightborLocks();

            // Refresh locks
            ButtonRegion[] regions = GetComponentsInChildren<ButtonRegion>();
            for (int i = 0; i < regions.Length; ++i)
            {
                regions[i].UpdatePurchaseCost();
            }

            // Send metrics
            string customID = "RegionUnlock";
            Dictionary<string, object> analyticsParams = new Dictionary<string, object>();
            analyticsParams.Add("region", id.ToString());
            Analytics.CustomEvent(customID, analyticsParams);

            TutorialManager.GetInstance().BuyRegion();
            WorldMap map = ScrollView.GetComponentInChildren<WorldMap>();
            int unlockedCount = map.GetNumUnlocked();
            AchievementsAndLeaderboards.ClearRegions(unlockedCount + 1);
        }
        _selection = null;
    }

    /// <summary>
    /// Does not call the base, so the base entry animation is replaced by the staged sequence
    /// started from LateUpdate.
    /// </summary>
    protected override void StartAnimatingIn()
    {
        DebugLog("StartAnimatingIn");
    }

    /// <summary>
    /// Starts the fade and moves to TRANSITION_IN, which also stops LateUpdate's polling; the fade
    /// calls FinishAnimatingIn when done.
    /// </summary>
    public void DelayedStartAnimatingIn()
    {
        DebugLog("DelayedStartAnimatingIn");
        if (FromLoadingScreen)
        {
            UIController.GetInstance().FadeFromBlack(FinishAnimatingIn);
        }
        else
        {
            UIController.GetInstance().FadeFromParchment(FinishAnimatingIn);
        }

        _stage = Stage.TRANSITION_IN;
        RefreshTutorial();
    }

    /// <summary>
    /// Acts only during TRANSITION_IN. If a newer cloud save exists the player is prompted and the
    /// stage stays TRANSITION_IN; otherwise the regions are told the screen is ready and Update
    /// waits for the map to finish.
    /// </summary>
    protected override void FinishAnimatingIn()
    {
        DebugLog("FinishAnimatingIn");
        if (_stage == Stage.TRANSITION_IN)
        {
            bool hasNewer = GameState.HasNewerCloudState();
            if (hasNewer)
            {
                GameState.LoadCloudSavePrompt(CloudCallback);
                InputManager.EnableInputs();
            }
            else
            {
                DebugLog("ANIMATION_DONE_NOT_MAP");
                _stage = Stage.ANIMATION_DONE_NOT_MAP;
                ButtonRegion[] regions = GetComponentsInChildren<ButtonRegion>();
                for (int i = 0; i < regions.Length; ++i)
                {
                    regions[i].NotifyScreenReady();
                }
            }
        }
    }

    /// <summary>
    /// Final entry step: marks DLC as processed, then shows at most one of the map tutorial
    /// dialogue, the rate prompt or the bonus popup, in that priority, before the base entry
    /// finish.
    /// </summary>
    private void CompletelyFinishAnimatingIn()
    {
        _stage = Stage.INSCREEN;

        GameState.GetInstance().SetAllDLCProcessed();

        string next = TutorialManager.GetInstance().GetDialogue("map");
        if (next != null)
        {
            UIController.GetInstance().LoadDialogue(next, DialogueCallback);
        }
        else if (RateThisAppManager.ShouldShowPrompt())
        {
            DebugLog("ShouldShowPrompt");
            RateThisAppManager.ShowPrompt();
        }
        else if (TutorialManager.GetInstance().IsTutorialDone() && Utils.IsSonyDevice() && !GameState.GetInstance().SonyBonus)
        {
            UIController.GetInstance().LoadSonyBonus();
        }
        base.FinishAnimatingIn();
        RefreshTutorial();
    }

    /// <summary>
    /// After the dialogue, tutorial state is reapplied and controller hover returns to the last
    /// played region.
    /// </summary>
    private void DialogueCallback()
    {
        RefreshTutorial();
        if (UICamera.currentScheme == UICamera.ControlScheme.Controller)
        {
            WorldMap map = ScrollView.GetComponentInChildren<WorldMap>();
            UICamera.hoveredObject = map.lastPlayed.marker.gameObject;
        }
    }

    /// <summary>
    /// Installs the cloud state whatever the prompt result, then goes back; with no selection open
    /// this leaves the screen.
    /// </summary>
    private void CloudCallback(bool result)
    {
        GameState.InstallNewerCloudState();
        ActionBack();
    }

    /// <summary>
    /// Shows the store button unless the store is locked, then applies at most one tutorial mode.
    /// Outside INSCREEN any pointer is cleared. The region-playing and region-buying steps lock
    /// scrolling with a zero custom movement and point either at the open box's play button or at a
    /// map marker. The exit step points at back and locks both markers, and with no step active
    /// scrolling is unrestricted.
    /// </summary>
    private void RefreshTutorial()
    {
        oBuyDLC.gameObject.SetActive(!TutorialManager.GetInstance().IsStoreLocked());

        if (_stage != Stage.INSCREEN)
        {
            UIController.GetInstance().ClearTutorialPointer();
        }
        else if (TutorialManager.GetInstance().ShouldPlayFirstRegion() || TutorialManager.GetInstance().ShouldPlaySecondRegion())
        {
            ScrollView.movement = UIScrollView.Movement.Custom;
            ScrollView.customMovement = Vector2.zero;

            if (_selection != null)
            {
                Vector2 offset = new Vector2(150f, 0f);
                UIController.GetInstance().SetTutorialPointer(oMissionButton.transform.position, offset, 1f, -150f);
            }
            else
            {
                WorldMap map = ScrollView.GetComponentInChildren<WorldMap>();
                RegionMarker target = map.GetTutorial();
                // For the second region the tutorial marker is locked and the pointer moves to the
                // extension marker.
                if (TutorialManager.GetInstance().ShouldPlaySecondRegion())
                {
                    target.marker.SetLocked(true);
                    target = map.GetExtension();
                }
                Vector2 offset = new Vector2(62f, 20f);
                UIController.GetInstance().SetTutorialPointer(target.transform.position, offset, 1f, -60f);
            }
        }
        else if (TutorialManager.GetInstance().ShouldBuyRegion())
        {
            ScrollView.movement = UIScrollView.Movement.Custom;
            ScrollView.customMovement = Vector2.zero;

            // Force the right amount of currency
            int cost = GameState.GetInstance().GetRegionUnlockCost(Regions.Id.VAMPIRE_COUNTS);
            int currency = GameState.GetInstance().Currency;
            // Tops currency up to exactly the cost when short, so the tutorial purchase can always
            // be confirmed: a cost of 500 with 120 held adds 380.
            if (currency < cost)
            {
                GameState.GetInstance().AddCurrency(cost - currency);
            }

            // With the box open the pointer is cleared rather than moved.
            if (_selection != null)
            {
                UIController.GetInstance().ClearTutorialPointer();
            }
            else
            {
                WorldMap map = ScrollView.GetComponentInChildren<WorldMap>();
                RegionMarker target = map.GetTutorial();
                Vector2 offset = new Vector2(50f, 0f);
                target.marker.SetLocked(true);
                target = map.GetExtension();
                UIController.GetInstance().SetTutorialPointer(target.transform.position, offset, 1f, -50f);
            }
        }
        else if (TutorialManager.GetInstance().PointToExitMap())
        {
            UIController.GetInstance().SetTutorialToBack();
            ScrollView.movement = UIScrollView.Movement.Custom;
            ScrollView.customMovement = Vector2.zero;
            WorldMap map = ScrollView.GetComponentInChildren<WorldMap>();
            RegionMarker target = map.GetTutorial();
            target.marker.SetLocked(true);
            target = map.GetExtension();
            target.marker.SetLocked(true);
        }
        else
        {
            ScrollView.movement = UIScrollView.Movement.Unrestricted;
        }
    }

    /// <summary>
    /// Going forward anywhere but the store stops music and fades to black; going back or to the
    /// store fades to parchment.
    /// </summary>
    protected override void StartAnimatingOut()
    {
        if (_forward && _whereTo != "store")
        {
            SoundManager.StopMusic();
            UIController.GetInstance().FadeToBlack(FinishAnimatingOut, true);
        }
        else
        {
            UIController.GetInstance().FadeToParchment(FinishAnimatingOut, true);
        }
        _stage = Stage.TRANSITION_OUT;
    }

    protected override void FinishAnimatingOut()
    {
        UIController.GetInstance().ClearTutorialPointer();
        base.FinishAnimatingOut();
    }

    /// <summary>
    /// Every STORE_PREVIEW seconds while the store is unlocked, scans Previews from _preview, skips
    /// entries whose DLC is owned, and shows the first eligible image. Owning kTombKings, a scan
    /// from index 0 skips 0 and 1, shows index 2 and leaves _preview at 3.
    /// </summary>
    private void UpdateStorePreview()
    {
        if (!TutorialManager.GetInstance().IsStoreLocked() && _storePreview < Time.time)
        {
            bool done = false;
            do
            {
                if (Previews[_preview].DLC != null)
                {
                    if (!GameState.GetInstance().HasDLC(Previews[_preview].DLC))
                    {
                        done = true;
                    }
                }
                else
                {
                    done = true;
                }

                if (done)
                {
                    string texturePath = "UI/Textures/" + Device.Resolution.ToUpper() + "/" + Previews[_preview].Image;
                    oDLC.mainTexture = Resources.Load<Texture>(texturePath);
                    _storePreview = Time.time + STORE_PREVIEW;
                }

                // The index also advances past the entry just shown, so the next scan starts after
                // it.
                _preview = _preview + 1;
                if (_preview >= Previews.Length)
                {
                    _preview = 0;
                }
            } while (!done);
        }
    }

    private void DebugLog(string message)
    {
    }
}
