/*
 * Builds and controls a scrollable region map. Start spawns every child RegionMarker, counts the
 * unlocked ones, picks the marker to focus as lastPlayed, wires marker paths and finds the scroll
 * view. Update applies mapScale to the transform and keeps the scroll view inside its bounds;
 * pinch gestures change mapScale once the tutorial is done. Center springs the scroll view so that
 * a marker sits in view, clamped to the map edges.
 */
using System;
using System.Linq;
using UnityEngine;

public class WorldMap : MonoBehaviour
{
    public float maxMapScale = 1.75f;
    public float minMapScale = 0.50f;
    public float mapScale = 0.50f;
    /// <summary>
    /// Static, so it is shared by every WorldMap; it converts finger movement into scale change.
    /// </summary>
    public static float scaleMult = 0.75f;

    // --- Private Members ---
    private RegionMarker highestUnlocked;
    private RegionMarker tutorial;
    private RegionMarker firstExtension;
    public RegionMarker lastPlayed;
    public bool isStarted;
    public UIWidget Map;
    int numUnlocked;

    bool _pinchZoom;
    float _lastDistance;
    /// <summary>
    /// Finger ids tracked during a pinch; -1 before any pinch starts.
    /// </summary>
    int _finger1 = -1;
    int _finger2 = -1;

    public UILabel[] oMissionLabels;

    void Start()
    {
        // Stays true only if every marker spawned unlocked; with no markers it also stays true.
        bool shift = true;
        var lastRegion = GameState.GetInstance().NextRegionToTakeOver;
        var markers = GetComponentsInChildren<RegionMarker>();
        numUnlocked = 0;
        for (int i = 0; i < markers.Length; i++)
        {
            var m = markers[i];
            bool value = m.SpawnMarker();
            shift = shift && value;

            if (value)
            {
                numUnlocked++;
                highestUnlocked = m;
            }

            if (m.IsTutorial)
            {
                tutorial = m;
            }
            else if (m.IsFirstExtension)
            {
                firstExtension = m;
            }

            // cache the last played from game state
            if (m.GetComponentInChildren<ButtonRegion>() != null)
            {
                // A pending takeover region, when set, takes priority over the last region played
                // in choosing lastPlayed.
                if (lastRegion != Regions.Id.NONE)
                {
                    if (m.GetComponentInChildren<ButtonRegion>().GetId() == lastRegion)
                    {
                        lastPlayed = m;
                    }
                }
                else
                {
                    if (m.GetComponentInChildren<ButtonRegion>().GetId() == GameState.GetInstance().LastRegionPlayed)
                    {
                        lastPlayed = m;
                    }
                }
            }
        }

        if (shift)
        {
            // Random.Range with ints excludes the upper bound, so any id from 0 up to but not
            // including MAX can be picked.
            GameState.GetInstance().NextRegionToTakeOver = (Regions.Id)UnityEngine.Random.Range(0, (int)Regions.Id.MAX);
            AchievementsAndLeaderboards.ClearMap();
        }

        AchievementsAndLeaderboards.ClearRegions(numUnlocked);

        // Construct the map connections
        for (int i = 0; i < markers.Length; i++)
        {
            var m = markers[i];

            //if we should play first region, play the next region in the sequence
            bool bShouldPlayCoreValues = TutorialManager.GetInstance().ShouldPlayFirstRegion();
            bShouldPlayCoreValues |= TutorialManager.GetInstance().ShouldBuyRegion();
            bShouldPlayCoreValues |= TutorialManager.GetInstance().ShouldPlaySecondRegion();

            // While any of the first tutorial steps is pending, all four paths of every marker are
            // cleared.
            if (bShouldPlayCoreValues)
            {
                m.marker.SetPaths(null, null, null, null);
            }
            else
            {
                m.marker.SetPaths(m.North, m.South, m.East, m.West);
            }

            m.UpdateLock();
        }


        //if still not set, default to the tutorial region
        if (lastPlayed == null)
        {
            lastPlayed = tutorial;
        }
        //if we should play first region, play the next region in the sequence
        if (TutorialManager.GetInstance().ShouldPlayFirstRegion())
        {
            // Tutorial steps override the choice above, and later checks win: a pending buy or
            // second-region step still ends on the first extension even when the first-region step
            // is also pending.
            lastPlayed = tutorial;
        }
        //if we should buy a region, play the second one
        if (TutorialManager.GetInstance().ShouldBuyRegion())
        {
            lastPlayed = firstExtension;
        }
        if (TutorialManager.GetInstance().ShouldPlaySecondRegion())
        {
            lastPlayed = firstExtension;
        }

        

        // Set the scrollview bounds
        CacheScrollview();
        isStarted = true;
    }

    void Update()
    {
        if (_scroll == null)
        {
            // Retried every frame until a UIDragScrollView child is found, logging an error each
            // time it is missing.
            CacheScrollview();
        }
        else
        {
            ProcessMultiTouch();
            if (mapScale != gameObject.transform.localScale.x)
            {
                gameObject.transform.localScale = Vector3.one * mapScale;

                // Rescaling changes the content size, so the bounds are recomputed and the view is
                // pulled back inside them.
                _scroll.InvalidateBounds();
                _scroll.RestrictWithinBounds(true);
            }
        }
    }

    #region Private Members

    UIScrollView _scroll;
    void CacheScrollview()
    {
        var dragScrollView = GetComponentInChildren<UIDragScrollView>();
        if (dragScrollView != null)
        {
            _scroll = dragScrollView.scrollView;
        }
        else
        {
            Debug.LogError("Unable to find attached UIDragScrollView");
        }
    }


    #endregion

    #region Public Members

    public void Center(GameObject source)
    {
        Vector3 targetPosition = GetTargetPosition(_scroll, source);

        SpringPanel spring = SpringPanel.Begin(_scroll.gameObject, targetPosition, 8f);
        if (spring == null)
        {
            Debug.LogError("Cannot create the SpringPanel");
        }
        spring.onFinished = onSpringFinished;
    }

    private Vector3 GetTargetPosition(UIScrollView scroll, GameObject source)
    {
        GameObject target = source;

        if (target == null)
        {
            // A null source centres on the highest unlocked marker, which is the last unlocked one
            // in child order.
            target = highestUnlocked.gameObject;
        }

        // Converted into the scroll view's local space, where the clamping limits below are
        // measured.
        Vector3 relativePosition = scroll.transform.worldToLocalMatrix.MultiplyPoint3x4(target.transform.position);

        //GetEdge then find the size of the clip
        float mapWidth = Map.width;
        float mapHeight = Map.height;

        float panelWidth = scroll.panel.width;
        float panelHeight = scroll.panel.height;

        //find the amount we can move
        float maxWidth = (mapWidth / 2) - (panelWidth / 2);
        // The content may move by half the map size minus half the visible panel on each side.
        // Example: a map 2000 wide and a panel 800 wide give 600, so a marker at x 900 is clamped
        // to 600.
        float maxHeight = (mapHeight / 2) - (panelHeight / 2);

        //clamp the target position to the map panel
        Vector3 centerPosition = relativePosition;
        centerPosition.x = Mathf.Clamp(relativePosition.x, -maxWidth, maxWidth);
        centerPosition.y = Mathf.Clamp(relativePosition.y, -maxHeight, maxHeight);

        // Negated because the panel must shift opposite to the marker to bring it to the centre.
        return -centerPosition;
    }

    private void onSpringFinished()
    {
    }

    private void OnDestroy()
    {
        // Pairs with SpawnMarker in Start: every child marker gets KillMarker when the map is
        // destroyed.
        var markers = GetComponentsInChildren<RegionMarker>();
        foreach (var m in markers)
        {
            m.KillMarker();
        }
    }

    public int GetNumUnlocked()
    {
        return numUnlocked;
    }

    public RegionMarker GetTutorial()
    {
        return tutorial;
    }

    public RegionMarker GetExtension()
    {
        return firstExtension;
    }

    public bool IsDone()
    {
        // True only if every child marker has a ButtonRegion reporting done; a marker without one
        // makes the map not done, and no markers at all gives true.
        bool done = true;
        var markers = GetComponentsInChildren<RegionMarker>();
        for (int i = 0; i < markers.Length; i++)
        {
            var button = markers[i].GetComponentInChildren<ButtonRegion>();
            if (button != null)
            {
                if (!button.IsDone())
                {
                    DebugLog("Region is not done " + markers[i].name);
                }
                done = done && button.IsDone();
            }
            else
            {
                DebugLog("Region has no script " + markers[i].name);
                done = false;
            }
        }

        return done;
    }

    private void ProcessMultiTouch()
    {
        // Pinch zoom stays off until the tutorial is finished.
        if (!TutorialManager.GetInstance().IsTutorialDone())
        {
            return;
        }
        
        if(!_pinchZoom)
        {
            if(Input.touchCount > 1)
            {
                DebugLog("Start pinch zoom");
                _pinchZoom = true;
                // Only the first two touches are tracked; further fingers are ignored for the
                // whole pinch.
                _finger1 = Input.touches[0].fingerId;
                _finger2 = Input.touches[1].fingerId;
                _lastDistance = Vector2.Distance(Input.touches[0].position, Input.touches[1].position); 
                // Scaled by Device.ResolutionFactor, like every later sample, so distances stay
                // comparable.
                _lastDistance *= Device.ResolutionFactor;
                // Custom movement with a zero vector stops the scroll view panning while the
                // fingers pinch.
                _scroll.movement = UIScrollView.Movement.Custom;
                _scroll.customMovement = Vector2.zero;
            }
        }
        else
        {
            if(Input.touchCount > 1)
            {
                int fingerCount = 0;
                Vector2 v1 = Vector2.zero;
                Vector2 v2 = Vector2.zero;
                for(int i = 0; i < Input.touchCount; i++)
                {
                    if(Input.touches[i].fingerId == _finger1)
                    {
                        fingerCount++;
                        v1 = Input.touches[i].position;
                    }
                    if(Input.touches[i].fingerId == _finger2)
                    {
                        fingerCount++;
                        v2 = Input.touches[i].position;
                    }
                }

                // Both tracked fingers must still be down; if either has lifted, the pinch ends
                // even when other touches remain.
                if(fingerCount == 2)
                {
                    float currDistance = Vector2.Distance(v1, v2);
                    currDistance *= Device.ResolutionFactor;

                    float change = currDistance - _lastDistance;
                    _lastDistance = currDistance;

                    // Example: the scaled distance grows from 300 to 420 on a screen 1080 high, so
                    // 120 / 1080 ≈ 0.111, times 0.75 ≈ 0.083, is added to mapScale before
                    // clamping.
                    change /= Screen.height;
                    change *= scaleMult;
                    mapScale += change;
                    mapScale = Mathf.Clamp(mapScale, minMapScale, maxMapScale);

                    DebugLog("Set pinch zoom to " + mapScale.ToString());
                }
                else
                {
                    DebugLog("Stop pinch zoom (touch not found)");
                    _pinchZoom = false;
                    _scroll.movement = UIScrollView.Movement.Unrestricted;
                }
            }
            else
            {
                DebugLog("Stop pinch zoom (<2 touches)");
                _pinchZoom = false;
                _scroll.movement = UIScrollView.Movement.Unrestricted;
            }
        }
    }

    private void DebugLog(string message)
    {
    }
    #endregion
}
