using UnityEngine;

public class Tally : MonoBehaviour
{
	[Tooltip( "The lines of notches")]
	public TallyLine[] oLines;
	
	// The number of A-group letters which create a strike, NOT how many groups make a line
	private const int SetsPerLine = 5;

	// Whether the next update starts a new line
	private bool _startNewLine;

	// Whether we are currently tallying
	private bool _tallyNow;

	// The current tally shown
	private int _currentTally;

	// The tally we are heading for
	private int _targetTally = 1;

	// Called on creation
	private void Start()
	{
		_tallyNow = false;
	}
	
	// Update once per frame.
	public int UpdateTally()
	{
		if (_tallyNow)
		{
			// work out what line we are on, each line has 25 characters
			int lineIndex = (_currentTally / (SetsPerLine * SetsPerLine));
			
			// start the new line
			if (_startNewLine)
			{
				if (_currentTally < _targetTally)
				{
					oLines[lineIndex].SetTally( _targetTally - _currentTally);
				}
				else
				{
					// all done
					_tallyNow = false;
					_targetTally = 0;
				}
				
				_startNewLine = false;
			}
			// keep going
			else
			{
				_currentTally += oLines[lineIndex].UpdateTally();
				if (oLines[lineIndex].IsDoneTallying())
				{
					_startNewLine = true;
				}
			}
		}
		
		return _currentTally;
	}
	
	// Start a new tally 
	public int SetTally( int tally)
	{
		// start off at the first tally line
		_startNewLine = true;
		
		// the current state
		_currentTally = 0;
		
		// the default target state
		_targetTally = Mathf.Min( tally, (oLines.Length * SetsPerLine * SetsPerLine));
		
		_tallyNow = (_targetTally > 0);

		// late assignment
		return _targetTally;
	}
	
	// Return whether we are done tallying
	public bool IsDoneTallying()
	{
		return !_tallyNow && (_targetTally == 0);
	}
}
