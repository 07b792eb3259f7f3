/*
 * Shows a list of things of one category next to a rotatable 3D preview of the selected one,
 * rendered by an orthographic camera into a RenderTexture drawn on a UITexture. SetTypeOfThings
 * builds the list. Populate makes a button for each matching non-dev entry and selects the first
 * through SetThing, which loads the prefab from Resources, places it in AssetsSuccess and fills
 * the labels in UpdateInfo. Things never killed stay hidden behind question marks and a black
 * environment colour. Update turns touch drags into rotation about Y and polls the tutorial timer
 * kept by RefreshTutorial.
 */
using UnityEngine;
using System;

public class ScreenThings : ScreenBase
{
    public UILabel oThingName;
    public UILabel oActualName;
    public UILabel oNumKilled;
    public UIScrollView oScrollView;
    public UITable oTable;
    public UIWidget oScrollStarter;
    public UIWidget oScrollEnder;
    public GameObject oButtonPrefab;
    public Camera oOrthoCamera;
    public UITexture oRender;
    public GameObject oDisplayBase;

    /// <summary>
    /// Created in Start at the UI texture's size times Device.ResolutionFactor, and destroyed in
    /// OnDestroy.
    /// </summary>
    private RenderTexture _rt;

    private string _typeOfThings;
    
    private int _currentThingIndex;
    private GameObject _currentThing;
    
    private Things _thingDef;
    
    private GameObject[] _buttons;
    
    private Vector2 _touchStart;
    private bool _touching;
    private const float _dragMult = 0.5f;
    
    /// <summary>
    /// Tutorial timer: 0 means not started, a positive value is a Time.time deadline, and -1 means
    /// the pointer has been moved to Back.
    /// </summary>
    private float _timer;
    private const float DELAY = 4f;
    
    protected override void Start()
    {
        base.Start();
        
        // Example: a factor of 2 on a 400 by 300 texture gives an 800 by 600 target with a 32-bit
        // depth buffer.
        int width = (int)(Device.ResolutionFactor * oRender.width);
        int height = (int)(Device.ResolutionFactor * oRender.height);
        _rt = new RenderTexture(width, height, 32);
        
        if (_rt == null)
        {
            Debug.LogError("Unable to instantiate render texture for UI");
        }
        
        oOrthoCamera.targetTexture = _rt;
        oRender.mainTexture = _rt;
        
        FontStyle style = ScreenLanguage.LanguageFontStyle(Localization.language);
        
        oThingName.fontStyle = style;
        oActualName.fontStyle = style;
        oNumKilled.fontStyle = style;
    }
    
    protected override void OnDestroy()
    {
        // A RenderTexture made in code is not released along with the screen, so it is destroyed
        // here before the base teardown.
        Destroy(_rt);
        base.OnDestroy();
    }
    
    private void Update()
    {       
        //For the drag control
        bool oldTouching = _touching;
        _touching = InputManager.GetInstance().Touching;
        
        if (_touching)
        {
            Vector2 pos = InputManager.GetInstance().TouchPosition;
            
            // On the first frame of a touch the start is set to the current point, so that frame
            // adds no rotation.
            if (!oldTouching)
            {
                _touchStart = pos;
            }
            
            // The start moves to the current point every frame, so delta is only this frame's
            // movement. Example: a finger moving 20 pixels right gives delta.x of -20 and a turn
            // of -10 degrees about Y.
            Vector2 delta = _touchStart - pos;          
            oDisplayBase.transform.Rotate(new Vector3(0, delta.x * _dragMult, 0 ));
            
            _touchStart = pos;
        }
        
        //Tutorial?
        if (_timer > 0f)
        {
            // Polled only while a deadline is pending; once it expires RefreshTutorial sets _timer
            // to -1, which stops the polling.
            RefreshTutorial();
        }
    }
    
    protected override void FinishAnimatingOut()
    {
        UIController.GetInstance().ClearTutorialPointer();
        
        //Required to show it normally for Storefront
        Shader.SetGlobalColor("_EnvironmentColor", Color.white);
        base.FinishAnimatingOut();
    }
    
    protected override void FinishAnimatingIn()
    {
        // The main menu dialogue, if there is one, runs first, and RefreshTutorial is called when
        // it finishes.
        string dialogue = TutorialManager.GetInstance().GetDialogue("mainmenu");
        if (dialogue != null)
        {
            Debug.Log("Dialogue is " + dialogue);
            UIController.GetInstance().LoadDialogue(dialogue, DialogueCallback);
        }
        else
        {
            Debug.Log("Dialogue is null!");
        }
        base.FinishAnimatingIn();
    }
    
    private void DialogueCallback()
    {
        RefreshTutorial();
    }
    
    private void Populate()
    {
        _thingDef = Things.Load();
        
        // Sized to the whole definition list, so skipped entries leave null slots at the end,
        // which SetThing checks for.
        _buttons = new GameObject[_thingDef.list.Length];
        
        int numThings = 0;
        
        // Button and definition indices differ because dev-only and other-category entries are
        // skipped. With a list of dev-only, ORC, SKAVEN and the type SKAVEN, button 0 maps to
        // definition 2.
        int firstIndex = -1;        
        int firstButtonIndex = -1;
        
        Vector3 pos = Vector3.zero;
        oScrollView.ResetPosition();
        
        // Resetting to -1 keeps SetThing from treating the first selection as already shown.
        _currentThingIndex = -1;
        oThingName.text = "??????";
        oActualName.text = "(???)";
        oNumKilled.text = string.Empty;
        
        oScrollStarter.transform.parent = oTable.transform;
        
        for (int i = 0; i < _thingDef.list.Length; i++)
        {
            Things.ThingInfo info = _thingDef.list[i];
            if (info.devOnly)
            {
                continue;
            }

            if (info.Category == _typeOfThings)
            {
                string thingName = Localization.Get(info.Name);
                
                _buttons[numThings] = NGUITools.AddChild(oTable.gameObject, oButtonPrefab);
                ThingItem thing = _buttons[numThings].GetComponent<ThingItem>();
                
                //secret!
                int numKills = GameState.GetInstance().GetNumKills(info.Id);
                if (numKills == 0)
                {
                    thingName = "??????";
                }           
                
                thing.SetInfo(thingName, this, oTable, numThings, i);
                
                // FIRST ONE
                if (firstIndex < 0)
                {
                    firstIndex = i;
                    firstButtonIndex = numThings;
                }
                numThings++;
            }
        }
        
        oScrollEnder.transform.parent = oTable.transform;
        oScrollView.ResetPosition();
        
        //UI feedback for which is first?
        SetThing(firstButtonIndex, firstIndex);
        
        _buttons[firstButtonIndex].GetComponent<ThingItem>().oCheckmark.gameObject.SetActive(true);
        
        // tell them we're in the things page...
        TutorialManager.GetInstance().EnterThings(_typeOfThings);
    }
        
    public void SetTypeOfThings(string things)
    {       
        _typeOfThings = things;
        Populate();
        
        RefreshTutorial();
    }
    
    public void SetThing(int buttonIndex, int definitionIndex)
    {
        DebugLog("SetThing " + _currentThingIndex + " " + definitionIndex);
        // Every button is unselected first, even when the same thing is picked again and the
        // method returns early.
        for (int i = 0; i < _buttons.Length; i++)
        {
            if (_buttons[i] != null)
            {
                _buttons[i].GetComponent<ThingItem>().UnselectThing();
            }
        }
        
        if (_currentThingIndex == definitionIndex)
        {
            return;
        }
        
        if (_currentThing != null)
        {
            Destroy(_currentThing);
        }
        
        Things.ThingInfo info = _thingDef.list[definitionIndex];
        
        // The definition's prefab path is loaded through Resources. On failure only a warning is
        // logged, and the labels are still updated.
        GameObject asset = Resources.Load<GameObject>(info.Prefab);
        if (asset == null)
        {
            Debug.LogWarning("Unable to load prefab " + info.Prefab);
        }
        else
        {
            AssetsSuccess(0, null, info.Prefab, asset);
        }
        
        UpdateInfo(info);
        
        // Recorded after loading, so picking the same definition again leaves the preview as it
        // is.
        _currentThingIndex = definitionIndex;
        
        RefreshTutorial();
    }

    private void AssetsSuccess(int id, string bundle, string file, UnityEngine.Object asset)
    {
        Debug.Log("Assets load is successful for " + file);
        
        GameObject go = asset as GameObject;
        
        // Prefabs with no ThingTracker in their hierarchy are not shown, since the offset,
        // rotation and camera size come from it.
        ThingTracker tracker = go.GetComponentInChildren<ThingTracker>();
        if (tracker == null)
        {
            Debug.LogWarning("Missing ThingTracker on " + file);
            return;
        }
        
        _currentThing = GameObject.Instantiate(go);
        _currentThing.transform.parent = oDisplayBase.transform;
        _currentThing.transform.localPosition = tracker.Offset;
        
        _currentThing.transform.localRotation = Quaternion.Euler(0, tracker.Rotation, 0);
        // The display base goes back to -60 degrees for every new thing, which drops any rotation
        // from earlier drags.
        oDisplayBase.transform.localRotation = Quaternion.Euler(0, -60, 0);
        
        oOrthoCamera.orthographicSize = tracker.OrthoSize;
        
        ObjectSpawn spawner = _currentThing.GetComponent<ObjectSpawn>();
        if (spawner != null)
        {
            spawner.SpawnObjects(null, true);
        }
    }
    
    private int GetNumKills(string id)
    {
        return GameState.GetInstance().GetNumKills(id);
    }
    
    private void UpdateInfo(Things.ThingInfo info)
    {
        int numKills = GetNumKills(info.Id);

        if (_currentThing != null)
        {
            _currentThing.gameObject.SetActive(true);
        }
        oThingName.text = Localization.Get(info.Name);
        oActualName.text = "( " + Localization.Get(info.DescriptionForStandaloneUse) + " )";
        
        // One kill uses the singular string and more than one the plural. Zero hides the name,
        // description and count and sets the global environment colour to black, which
        // FinishAnimatingOut turns back to white.
        if (numKills == 1)
        {
            oNumKilled.text = numKills + " " + Localization.Get("STR_KILLED");
            Shader.SetGlobalColor("_EnvironmentColor", Color.white);
        }
        else if (numKills > 1)
        {
            oNumKilled.text = numKills + " " + Localization.Get("STR_KILLED_PLURAL");
            Shader.SetGlobalColor("_EnvironmentColor", Color.white);
        }
        else
        {
            oThingName.text = "??????";
            oActualName.text = "(???)";
            oNumKilled.text = "???";
            Shader.SetGlobalColor("_EnvironmentColor", Color.black);
        }
    }
    
    private void RefreshTutorial()
    {
        // Example: with the exit pointer wanted and Time.time at 10, the first call sets a
        // deadline of 14. Calls from Update after 14 take the second branch, set _timer to -1 and
        // point the tutorial at Back.
        if (TutorialManager.GetInstance().PointToExitThings() && _timer == 0)
        {           
            _timer = Time.time + DELAY;
        }
        else if (TutorialManager.GetInstance().PointToExitThings() && _timer < Time.time)
        {
            _timer = -1f;
            UIController.GetInstance().SetTutorialToBack();
            oScrollView.movement = UIScrollView.Movement.Vertical;
        }
        else
        {
            oScrollView.movement = UIScrollView.Movement.Vertical;
        }      
    }
    
    private void DebugLog(string message)
    {
    }
}
