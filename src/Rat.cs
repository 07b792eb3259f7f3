using UnityEngine;

public class Rat : MonoBehaviour
{
	// How many frames of animation (this is hardcoded to allow 2 x64 textures)
	const int FramesOfAnimation = 9;
	
	// How fast the rat is running, frames per second
	const int FramesPerSecond = 60;
	
	// How far around the rat should be able to move, 0 = straight track.
	public float AngleAllowance = 10.0f;
	
	// How fast the rat runs around
	public float AngleSpeedPerSecond = 10.0f;
	
	// How fast the dead rat returns back to start
	public float DeathSpeedPerSecond = 1.0f;

	// The index of the rat
	public int RatIndex;
	
	// The angle where the rat needs to be in placement, changes depending on how many rats are finished
	public float Angle;

	// How far out the rat's wheel should be from centre in screen-space (we zoom the GUI sometimes for popups)
	public int WheelDiameter = 1;
	
	// Awake
	private void Awake()
	{
		// cache components
		_sprite = GetComponent<UISprite>();
		
		// full health when we are activated
		_health = 1.0f;
		
		// snap angle
		_angle = Angle;
		
		// update the animation straight away
		_nextUpdate = 0.0f;
		
		// start the (slow) frame counter (if this is 0, it makes all the rats jump animation at once, try without!
		_frameIndex = Random.Range( 0, FramesOfAnimation);
	}

	// Update once per frame.
	private void Update()
	{
		if (_health > 0.0f)
		{
			// run on the spot - very slow :)
			if (Time.time > _nextUpdate)
			{
				_nextUpdate = Time.time + (1.0f / FramesPerSecond);
				_frameIndex++;
				if (_frameIndex >= FramesOfAnimation)
				{
					_frameIndex = 0;
				}
				int frameToShow = _frameIndex + 1;
				_sprite.spriteName = "RunningRatB_F" + frameToShow.ToString () + "_2T";
			}
			
			// run around the rails
			float minAngle = Mathf.Min( _angle, Angle - AngleAllowance);
			float maxAngle = Mathf.Max( _angle, Angle + AngleAllowance);
			_angle += (AngleSpeedPerSecond * Time.deltaTime * Random.Range( -1.0f, 1.0f));
			_angle = Mathf.Clamp( _angle, minAngle, maxAngle);
			_vec.x = Mathf.Cos( _angle * Mathf.Deg2Rad) * WheelDiameter;
			_vec.y = Mathf.Sin( _angle * Mathf.Deg2Rad) * WheelDiameter;
			_vec.z = 0;
			transform.localPosition = _vec;

			// orient the runing rat
			_vec.x = 0;
			_vec.y = 0;
			_vec.z = 90 + _angle;
			transform.localRotation = Quaternion.Euler( _vec);
		}
		else
		{
			// run backwards to the original spot
			if (_angle > Angle)
			{
				_angle -= (AngleSpeedPerSecond * Time.deltaTime);
				_vec.x = Mathf.Cos( _angle * Mathf.Deg2Rad) * _ratdist;
				_vec.y = Mathf.Sin( _angle * Mathf.Deg2Rad) * _ratdist;
				_vec.z = 0;
				transform.localPosition = _vec;
				_ratdist += (DeathSpeedPerSecond * Time.deltaTime);
				
				// orient the dead rat
				_vec.x = 0;
				_vec.y = 0;
				_vec.z = 90 + _angle;
				transform.localRotation = Quaternion.Euler( _vec);
			}
		}
	}

	// Set the health given the value that should be displayed (visible rat index is hard-coded to 3)
	public void SetHealth( float totalHealth)
	{
		// what the displayed health should be for this rat index
		float ratHealth = GetHealthForRat( totalHealth);
		
		// if we are going to a full health animation display, we need to do this when we are full health, or we get stuck halfway
		if ((_health > 0.0f) && (ratHealth <= 0.0f))
		{
			_sprite.spriteName = "RunningRatB_F1_2T";
			_ratdist = WheelDiameter;
			Angle = -135;
		}
		// if we are at zero (and going to running) we need to put the rat straight into running position or we get stuck halfway
		else if ((_health == 0.0f) && (ratHealth > 0.0f))
		{
			Angle = GetAngleForRat( totalHealth);
			_angle = Angle;
		}
		else
		{
			// standard colour change for health
			_health = ratHealth;
			SetColorForRat( totalHealth);
		}
		
		// we specifically set health down in here instead of AFTER so we don't lose track between death animation and off-screen
		_health = ratHealth;
	}

	// Get the health for the rat given the current health level and index
	private float GetHealthForRat( float totalHealth)
	{
		switch (RatIndex)
		{
			case 0:
				return Mathf.Clamp01( totalHealth * 3);
			case 1:
				return Mathf.Clamp01( totalHealth * 3 - 1);
			case 2:
				return Mathf.Clamp01( totalHealth * 3 - 2);
		}
		
		Debug.LogError( "Invalid rat index!" + RatIndex);
		return 0.0f;
	}

	// Get the angle for the rat given the current the health and index
	private float GetAngleForRat( float totalHealth)
	{
		int numRats = GetNumRats( totalHealth);
		float index = RatIndex;
		
		switch (numRats)
		{
			case 3:
				return -30.0f - index * 15.0f;
			case 2:
				return -35.0f - index * 20.0f;
			case 1:
				return -45.0f;
			default:
				return 0.0f;
		}
	}

	// Set the best colour for the rat, given the health and index.
	private void SetColorForRat( float totalHealth)
	{
		// colour
		int numRats = GetNumRats( totalHealth);
		float brightness = 1.0f;
		float index = RatIndex;
		switch (numRats)
		{
			case 3:
				brightness = 0.5f + index * 0.25f;
				break;
			case 2:
				brightness = 0.75f + index * 0.25f;
				break;
		}
		
		// this is the best colour for this rat
		if (_health < 0.15f)
		{
			_col = Color.red;
		}
		else if (_health < 0.35f)
		{
			_col = orange;
		}
		else if (_health < 0.6f)
		{
			_col = Color.yellow;
		}
		else
		{
			_col = Color.green;
		}
		
		// we don't handle alpha
		_col *= brightness;
		_col.a = 1.0f;
		_sprite.color = _col;
	}
	
	// Get the number of rats given the total health
	private int GetNumRats( float totalHealth)
	{
		return Mathf.CeilToInt( totalHealth * 3);
	}
	
	// Field that caches the sprite
	private UISprite _sprite;
	
	// Field that caches when we can next update something
	private float _nextUpdate;
	
	// Field that caches the current animation frame
	private int _frameIndex;
	
	// Local working angle
	private float _angle;
	
	// Whether the rat is dead er not
	private float _health;

	// Working - how far out we are
	private float _ratdist;

	// Working - the current vec for orientation
	private Vector3 _vec;

	// Working - the current colour to set
	private Color _col;

	// Fixed colour for the orange
	static Color orange = new Color( 1.0f, 0.75f, 0.0f);
}
