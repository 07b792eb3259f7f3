/*
 * Animates the pointer hand by switching its sprite between two names every PointerDelay seconds,
 * timed by RealTime.time rather than Time.time. It also lets callers move the circle sprite
 * horizontally. Start must cache the sprite before Update swaps its names.
 */
using UnityEngine;

/// <summary>
/// Animates the tutorial pointer hand
/// </summary>
public class TutorialHand : MonoBehaviour {
	
	// ---------------------------------------------------------------------------
	// ---------------------------------------------------------------------------
	// PUBLIC/PRIVATE MEMBER DATA
	// ---------------------------------------------------------------------------
	// ---------------------------------------------------------------------------
	
	public UISprite oCircle;
	public const float DefaultCircleOffset = -50f;

    /// <summary>
    /// _index alternates between 0 and 1 to pick the sprite name.
    /// </summary>
    int _index;
    float _nextTime;
    UISprite _sprite;
    const float PointerDelay = .25f;
    
    // ---------------------------------------------------------------------------
    // ---------------------------------------------------------------------------
    // PUBLIC/PRIVATE MEMBER FUNCTIONS
    // ---------------------------------------------------------------------------
    // ---------------------------------------------------------------------------

    // ---------------------------------------------------------------------------
    // Start
	
    void Start()
    {
        _sprite = GetComponent<UISprite>();
    }

    // ---------------------------------------------------------------------------
    // Update
	
    void Update()
    {
        // _nextTime starts at 0, so the first frame switches the sprite at once.
        if (RealTime.time > _nextTime)
        {
            // Starting from 0, the first toggle gives 1 and shows "hand_down_icon".
            _index = 1 - _index;
            if (_index == 1)
            {
                _sprite.spriteName = "hand_down_icon";
            }
            else
            {
                _sprite.spriteName = "hand_icon";
            }
            // The next switch is counted from the current time, giving a 0.25 s step between
            // frames.
            _nextTime = RealTime.time + PointerDelay;
        }
    }
    
    // ---------------------------------------------------------------------------
    // SetCircleOffset
    
    public void SetCircleOffset(float x)
    {
    	// localPosition is a struct property, so it is copied, changed and assigned back, which
    	// keeps y and z unchanged.
    	Vector3 pos = oCircle.transform.localPosition;
    	pos.x = x;
    	oCircle.transform.localPosition = pos;
    }
}
