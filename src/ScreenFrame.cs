using System;
using UnityEngine;

public class ScreenFrame : MonoBehaviour {

	public UILabel		oCurrency;
	public UIWidget		oCurrencyBar;
	public UISprite		oBack;

	public UISprite		oEdge;
	public UISprite		oSafeZone;

	// The splatters are done through the UI via the panel containers
	public UIWidget		oSplatterContainer;
	public UISprite[]	oSplatters;

	public bool			DebugEdge;

	ScreenBase			_target;
	Vector2				_splatterSize;

	void Awake ()
	{
		// Ensure we don't show test UI
		DebugEdge = false;
		oEdge.gameObject.SetActive(DebugEdge);
		oSafeZone.gameObject.SetActive(DebugEdge);
	}

	void Start ()
	{
		// Cache the original size, so we don't have to calculate it repeatedly later
		CacheSplatterSize();
		RandomizeSplatters(true);
	}

	void Update ()
	{
		// Update the currency in case anything happens, like buying on another screen, etc
		if(GameState.GetInstance()!=null)
		{
			oCurrency.text = Utils.FormatLargeInteger(GameState.GetInstance().Currency);
		}
	}

	public void SetTitle (string lockey)
	{
	}
	public void SetCurrency(bool on)
	{
		oCurrencyBar.gameObject.SetActive(on);
	}

	public void RegisterBackButton (ScreenBase target, bool hasBack)
	{
		_target = target;
		oBack.gameObject.SetActive(hasBack);
	}

	public void ActionBack ()
	{
		if (_target != null)
		{
			// Let our current screen know the back button was pressed
			_target.SendMessageUpwards("ActionBack", gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}

	public Vector3 GetBackButtonPosition()
	{
		return oBack.transform.position;
	}

	// Store the original sprite size
	void CacheSplatterSize()
	{
		_splatterSize.x = oSplatters[0].width;
		_splatterSize.y = oSplatters[0].height;
	}

	public void RandomizeSplatters(bool show)
	{
		// Hide them if scene has no splatters
		oSplatterContainer.gameObject.SetActive(show);

		for (int i = 0; i < oSplatters.Length; i++)
		{
			// Set position within the container (which is already randomized)
			Vector3 randomPosition = UnityEngine.Random.insideUnitCircle;
			randomPosition.x *= oSafeZone.width/2;
			randomPosition.y *= oSafeZone.height/2;
			oSplatters[i].transform.localPosition = randomPosition;

			// Set size
			float randomSize = UnityEngine.Random.Range(1.0f, 2.0f);
			oSplatters[i].width = (int)(_splatterSize.x * randomSize);
			oSplatters[i].height = (int)(_splatterSize.y * randomSize);

			// Set rotation (only rotate on Z axis)
			float rotation = UnityEngine.Random.Range(-10.0f, 10.0f);
			 Vector3 eulerRotation =  new Vector3(0, 0, rotation);
			oSplatters[i].transform.localRotation = Quaternion.Euler(eulerRotation);
		}
	}
}
