using UnityEngine;

public class TallyLine : MonoBehaviour
{
	public UILabel oTally;
	public UISprite[] oStrikes;
	
	private const float TickDuration = 0.035f;
	private const float LongTickDuration = 0.100f;

	// Whether we are currently tallying
	private bool _tallyNow;

	// The current tally on this line
	private int _currentTally;

	// When the next character is added
	private float _nextTick;

	// How many characters are left to add
	private int _targetTally = 1;

	// Called on creation
	private void Start()
	{
		Vector3 collapsedScale = new Vector3( 0.0f, 1.0f, 1.0f);
		for( int i=0; i<oStrikes.Length; i++)
		{
			oStrikes[i].transform.localScale = collapsedScale;
			oStrikes[i].GetComponent<TweenScale>().enabled = false;
		}
		
		oTally.text = "";
		
		_tallyNow = false;
	}
	
	// Update once per frame, returns the change in score
	public int UpdateTally()
	{
		int change = 0;
		
		if (_tallyNow)
		{
			if (RealTime.time > _nextTick)
			{
				////
				// SET THE TALLY CHARACTERS
				////
				
				// get the current state
				string tally = oTally.text;
				float duration;

				// get next character
				_currentTally++;
				
				// remove one from the target
				_targetTally--;

				// streak sets of 5 with wavy sticks
				int mod = (_currentTally % 5);
				if (mod == 0)
				{
					tally += " ";
					
					// for the 5th character, do a strike
					int strikeIndex = (_currentTally - 1) / 5;
					oStrikes[strikeIndex].GetComponent<TweenScale>().enabled = true;

					// long duration after lines
					duration = LongTickDuration;
				}
				else
				{
					// normal length between lines
					duration = TickDuration;

					// normal character
					tally += ",";
				}

				// set result
				oTally.text = tally;
				_nextTick = RealTime.time + duration;

				// are we done
				_tallyNow = (_targetTally > 0);
				
				change = 1;
			}
		}

		return change;
	}
	
	// Start a new tally 
	public int SetTally( int tally)
	{
		// the current state
		_currentTally = 0;
		
		// the default target state
		_targetTally = Mathf.Min( tally, 25);
		
		// set on, which starts the slink sink suck
		_tallyNow = (_targetTally > 0);
		
		// go nice and slow so they can see it has started
		_nextTick = RealTime.time + LongTickDuration;

		return _targetTally;
	}
	
	// Return whether we are done tallying
	public bool IsDoneTallying()
	{
		return !_tallyNow && (_targetTally == 0);
	}
}
