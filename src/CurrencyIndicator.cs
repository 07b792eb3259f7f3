/*
 * Animates a label that counts from the displayed currency toward the GameState value, one step
 * per Update.
 */
using UnityEngine;

public class CurrencyIndicator : MonoBehaviour
{
	private const float CHANGES_PER_SECOND = 1.0f;

	private void Awake()
	{
		_label = GetComponent<UILabel>();
		_current = GameState.GetInstance().Currency;
		_label.text = Utils.FormatLargeInteger( _current);
	}
	
	private void Update()
	{
		int currency = GameState.GetInstance ().Currency;
		if (_current != currency)
        {
            int delta = currency - _current;
            float ticksPerSecond = delta / CHANGES_PER_SECOND;
            // Step size aims to close the whole gap in about one second; for a delta of 500 at
            // 0.02 s per frame, ticks is 10, and a step that rounds to zero still moves by one.
            int ticks = (int)(ticksPerSecond * RealTime.deltaTime);

            if (ticks == 0)
            {
                if (_current > currency)
                {
                    ticks = -1;
                }
                else
                {
                    ticks = 1;
                }
            }
            else if ((ticks > 0) && (_current + ticks > currency))
            {
                ticks = 1;
            }
            else if ((ticks < 0) && (_current + ticks < currency))
            {
                ticks = -1;
            }

            _current += ticks;
            _label.text = Utils.FormatLargeInteger( _current);
		}
	}
	
	private UILabel _label;
	private int _current;
}
