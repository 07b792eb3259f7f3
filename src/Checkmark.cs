/*
 * Shows either a two-stroke tick or a two-stroke cross from four sprites. Check and Cross each
 * hide the other mark first, so only one mark is visible, and Fill grows and recolours the tick.
 */
using UnityEngine;

public class Checkmark : MonoBehaviour
{
	public void Check()
	{
		Uncross();
		oMainV.gameObject.SetActive( true );
		oTailV.gameObject.SetActive( true );
	}
	
	public void Uncheck()
	{
		oMainV.gameObject.SetActive( false );
		oTailV.gameObject.SetActive( false );
	}

	public void Cross()
	{
		Uncheck();
		oMainX.gameObject.SetActive( true );
		oTailX.gameObject.SetActive( true );
	}

	public void Uncross()
	{
		oMainX.gameObject.SetActive( false );
		oTailX.gameObject.SetActive( false );
	}

	public void Fill( float fill)
	{
		if (fill < 0.5f)
		{
			Color red = Utils.ColorRGB( 171, 0, 0, 255);
			Color yellow = Utils.ColorRGB( 255, 227, 0, 255);
			oMainV.color = Color.Lerp( red, yellow, fill * 2);
			oTailV.color = oMainV.color;
		}
		else if (fill < 1.0f)
		{
			Color yellow = Utils.ColorRGB( 255, 227, 0, 255);
			Color green = Utils.ColorRGB( 174, 255, 0, 255);
			oMainV.color = Color.Lerp( yellow, green, (fill - 0.5f) * 2);
			oTailV.color = oMainV.color;
		}
		else
		{
			oMainV.color = Utils.ColorRGB( 44, 181, 41, 255);
			oTailV.color = oMainV.color;
		}
		// The main stroke fills over the first half of fill and the tail over the second half; for
		// fill 0.75, main is 1 and tail is 0.5, tinted midway from yellow to green.
		oMainV.fillAmount = Mathf.Clamp01( fill * 2);
		oTailV.fillAmount = Mathf.Clamp01( (fill - 0.5f) * 2);
	}

	public UISprite oMainX;
	public UISprite oTailX;
	public UISprite oMainV;
	public UISprite oTailV;
}
