/*
 * Runs the main menu: it spawns a wheel model whose camera renders into a texture shown on the
 * menu, restores which button a controller has highlighted, and drives the opening tutorial.
 * RefreshTutorial locks or unlocks buttons and places a pointer according to TutorialManager. On
 * entry, FinishAnimatingIn loads any mainmenu dialogue. Its callback refreshes the tutorial and,
 * in the OPEN_KEYBOARD step, opens the name keyboard; Update later stores the typed name, advances
 * the tutorial and loads the next dialogue. Hover and select events from UICamera keep
 * _lastSelected current.
 */
using UnityEngine;

public class ScreenMain : ScreenBase
{
    public UIWidget oMissions;
    public UIWidget oWorkshop;
    public UIWidget oStore;
    public UIWidget oOptions;
    public UIWidget oCollection;
    public GameObject WheelPrefab;
    public UITexture oWheelRender;
    public UIWidget oSocialBar;

    /// <summary>
    /// Last navigable widget hovered or selected, first set in Start from the previous UI state.
    /// </summary>
    private GameObject _lastSelected;

    private UIDoomWheel _uiDoomwheel;
    private RenderTexture _rt;
    /// <summary>
    /// Becomes true once the render texture is built on the first Update.
    /// </summary>
    private bool primed;

    protected override void Awake()
    {
        // These static UICamera events would keep calling this screen after it is gone, so
        // OnDestroy removes both handlers.
        UICamera.onSelect += OnSelectionChanged;
        UICamera.onHover += OnHover;
        GameObject wheelgo = GameObject.Instantiate(WheelPrefab);
        _uiDoomwheel = wheelgo.GetComponent<UIDoomWheel>();
        _uiDoomwheel.HighlightPart(UIDoomWheel.Part.MAINMENU, true);
        // AcquireModel is paired with ReleaseModel in OnDestroy.
        _uiDoomwheel.AcquireModel();
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();

        // Returning from the workshop, options or things menu re-highlights that button; any other
        // previous state, the store included, highlights Missions.
        switch (UIController.GetInstance().lastState)
        {
            case UIController.State.InWorkshop:
                {
                    _lastSelected = oWorkshop.gameObject;
                }
                break;
            case UIController.State.InOptions:
                {
                    _lastSelected = oOptions.gameObject;
                }
                break;
            case UIController.State.InThingsMenu:
                {
                    _lastSelected = oCollection.gameObject;
                }
                break;
            default:
                {
                    _lastSelected = oMissions.gameObject;
                }
                break;
        }
        // The hover highlight is only forced for controller input.
        switch (UICamera.currentScheme)
        {
            case UICamera.ControlScheme.Controller:
                {
                    UICamera.hoveredObject = _lastSelected;
                }
                break;
        }
        RefreshTutorial();
    }

    private void InitializeTexture()
    {
        // Texture size is the widget size scaled by Device.ResolutionFactor and truncated: a
        // 300×200 widget at factor 1.5 gives 450×300.
        int rtWidth = (int)(Device.ResolutionFactor * oWheelRender.width);
        int rtHeight = (int)(Device.ResolutionFactor * oWheelRender.height);
        _rt = new RenderTexture(rtWidth, rtHeight, 32);
        if (_rt == null)
        {
            Debug.LogError("Unable to instantiate render texture for UI");
        }
        // The wheel camera draws into the texture and the UITexture displays it, so the model
        // appears inside the menu.
        _uiDoomwheel.oCamera.targetTexture = _rt;
        oWheelRender.mainTexture = _rt;
        oWheelRender.material.SetFloat("_Density", 0.1f);
    }

    private void Update()
    {
        // Built on the first frame rather than in Awake, and only once.
        if (!primed)
        {
            InitializeTexture();
            primed = true;
        }

        // When keyboard entry completes, the typed name is saved and the keyboard closed. The
        // tutorial then moves on before the next dialogue is fetched.
        if (Keyboard.ProcessKeyboard(16))
        {
            GameState.GetInstance().PlayerName = Keyboard.GetText();
            Keyboard.CloseKeyboard();
            TutorialManager.GetInstance().AdvanceStep();
            string dialogue = TutorialManager.GetInstance().GetDialogue("mainmenu");
            if (dialogue != null)
            {
                UIController.GetInstance().LoadDialogue(dialogue, DialogueCallback);
            }
            RefreshTutorial();
        }
    }

    private void RefreshTutorial()
    {
        // Lock state is reapplied on each call, so it follows tutorial progress after every
        // dialogue or keyboard step.
        oOptions.GetComponent<ButtonPopup>().SetLocked(TutorialManager.GetInstance().IsOptionsLocked());
        oMissions.GetComponent<ButtonPopup>().SetLocked(TutorialManager.GetInstance().IsMissionsLocked());
        oWorkshop.GetComponent<ButtonPopup>().SetLocked(TutorialManager.GetInstance().IsWorkshopLocked());
        oCollection.GetComponent<ButtonPopup>().SetLocked(TutorialManager.GetInstance().IsCollectionLocked());
        GameObject selected = null;
        bool show = false;
        Vector2 position = Vector2.zero;
        float circleOffset = 0.0f;
        float xScale = 1.0f;
        // One pointer target is chosen in the order play, things, workshop. Each choice sets its
        // own circle offset and a mirrored x scale for SetTutorialPointer.
        if (TutorialManager.GetInstance().PointToPlay())
        {
            show = true;
            selected = oMissions.gameObject;
            position = oMissions.transform.position;
            circleOffset = -215f;
            xScale = -1.0f;
        }
        else if (TutorialManager.GetInstance().PointToThings())
        {
            show = true;
            selected = oCollection.gameObject;
            position = oCollection.transform.position;
            circleOffset = -225f;
            xScale = -1.0f;
        }
        else if (TutorialManager.GetInstance().PointToWorkshop())
        {
            show = true;
            selected = oWorkshop.gameObject;
            position = oWorkshop.transform.position;
            circleOffset = -300f;
            xScale = -1.0f;
        }
        else
        {
            show = false;
        }
        if (show)
        {
            UIController.GetInstance().SetTutorialPointer(position, Vector2.zero, xScale, circleOffset);
            switch (UICamera.currentScheme)
            {
                case UICamera.ControlScheme.Controller:
                    {
                        // With a controller, the pointed-at button also gets the hover highlight.
                        UICamera.hoveredObject = selected;

                    }
                    break;
            }
        }
        else
        {
            UIController.GetInstance().ClearTutorialPointer();
        }
    }

    public void ActionPlay()
    {
        // Menu actions do nothing while the name-entry dialogue is up.
        if (!TutorialManager.GetInstance().IsKeyboardDialogue())
        {
            TransitionForward("missions");
        }
    }

    public void ActionWorkshop()
    {
        if (!TutorialManager.GetInstance().IsKeyboardDialogue())
        {
            TransitionForward("workshop");
        }
    }

    public void ActionStore()
    {
        if (!TutorialManager.GetInstance().IsKeyboardDialogue())
        {
            TransitionForward("store");
        }
    }

    public void ActionOptions()
    {
        if (!TutorialManager.GetInstance().IsKeyboardDialogue())
        {
            TransitionForward("options");
        }
    }

    public void ActionCollection()
    {
        if (!TutorialManager.GetInstance().IsKeyboardDialogue())
        {
            TransitionForward("collection");
        }
    }

    private void ActionTwitter()
    {
        // The social buttons pass a label and a link to ScreenCredits.ActionOpenURL; only those
        // two arguments differ between them.
        ScreenCredits.ActionOpenURL("LinkTwitter", "https://twitter.example/studio/");
    }

    private void ActionInstagram()
    {
        ScreenCredits.ActionOpenURL("LinkInstagram", "https://instagram.example/studio/");
    }

    private void ActionFacebook()
    {
        ScreenCredits.ActionOpenURL("LinkFacebook", "https://facebook.example/studio/");
    }

    protected override void OnDestroy()
    {
        UICamera.onSelect -= OnSelectionChanged;
        UICamera.onHover -= OnHover;
        // The wheel object and the render texture were created by this screen but are not its
        // children, so both are destroyed here. A RenderTexture is not freed by garbage collection
        // alone.
        _uiDoomwheel.ReleaseModel();
        GameObject.Destroy(_uiDoomwheel.gameObject);
        GameObject.Destroy(_rt);
        base.OnDestroy();
    }

    void OnHover(GameObject go, bool state)
    {
        // Only hover-enter counts, so moving the pointer onto a button marks it as last selected.
        if (state)
        {
            OnSelectionChanged(go, state);
        }
    }

    void OnSelectionChanged(GameObject go, bool state)
    {
        // Only widgets with UIKeyNavigation are recorded. State is ignored, so a deselect also
        // records the object.
        if (go !=  null && go.GetComponent<UIKeyNavigation>() != null)
        {
            _lastSelected = go;
        }
    }

    private void DialogueCallback()
    {
        RefreshTutorial();
        // The keyboard opens only in the OPEN_KEYBOARD step, prefilled with the current name and
        // given the default name.
        if (TutorialManager.InStep(TutorialManager.Step.OPEN_KEYBOARD)) 
        {
            string playerName = GameState.GetInstance().PlayerName;
            string defaultPlayerName = GameState.GetInstance().DefaultPlayerName;
            Keyboard.OpenKeyboard(playerName, defaultPlayerName);
        }
    }

    protected override void FinishAnimatingOut()
    {
        // The pointer is held by UIController rather than this screen, so it is cleared before
        // leaving.
        UIController.GetInstance().ClearTutorialPointer();
        base.FinishAnimatingOut();
    }

    protected override void FinishAnimatingIn()
    {
        // A mainmenu dialogue, if the tutorial has one, is loaded each time the menu finishes
        // entering.
        string dialogue = TutorialManager.GetInstance().GetDialogue("mainmenu");

        if (dialogue != null)
        {
            UIController.GetInstance().LoadDialogue(dialogue, DialogueCallback);
        }
        base.FinishAnimatingIn();
    }

}
