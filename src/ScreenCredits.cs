/*
 * Credits screen that loads the Credits text asset, replaces localization keys in it, and scrolls
 * the label upward. Update scrolls with the vertical axis. Otherwise it auto-scrolls at 40 units
 * per second once _autoScrollStart has passed, and wraps the label back to _startY past _finishY.
 * A press pauses auto-scroll, and a drag moves the label and pushes the restart one second later.
 * Link actions send an analytics event named by keyword, then open the URL. Back goes straight to
 * TransitionBackward, and the outgoing fade clears the text and unloads unused assets.
 */
using System.Text.RegularExpressions;
using System;
using UnityEngine.Analytics;

using UnityEngine;

public class ScreenCredits : ScreenBase
{
	[Tooltip ("The scrolling credits text")]
	public UILabel oText;

    [Tooltip ("The FAQ button")]
    public UIWidget oFAQ;

    [Tooltip ("The Twitter button")]
    public UIWidget oTwitter;

    [Tooltip ("The Facebook button")]
    public UIWidget oFacebook;

    [Tooltip ("The Instagram button")]
    public UIWidget oInstagram;

    [Tooltip ("The Daldavia website button")]
    public UIWidget oWebsite;

    [Tooltip ("The licensor website button")]
    public UIWidget oGamesWorkshop;

    [Tooltip ("The link to the Doomwheel in the licensor store")]
    public UIWidget oBuyYourOwn;

	public const string Twitter = "https://twitter.com/ExampleStudio/";
	public const string Instagram = "https://www.instagram.com/example_studio/";
	public const string Facebook = "https://www.facebook.com/ExampleStudio/";

	TextAsset file;

	bool _isPressed = false;
	float _startY;
	float _finishY;

	const float _scrolldelay = 1.0f;
	const float _scrollspeed = 40;
	/// <summary>
	/// Auto-scroll stays paused until Time.time reaches this value. Every stick scroll or drag
	/// moves it to one second ahead.
	/// </summary>
	float _autoScrollStart;

	protected override void Start()
	{
		// No need for splatters here
		HasSplatters = false;

		_isPressed = false;

		// Prepare the credits
		StartCredits();
		AchievementsAndLeaderboards.RefreshAchievement("credits_dw", 100);

		// Go
		base.Start();
	}

	void Update ()
	{
		// Handle analog sticks with different speeds
		bool handled = false;
		float speed = 400;
		float threshold = 0.2f;
		float axis = InputManager.GetAxis("Vertical");
		// Dead zone: an absolute axis value of 0.2 or less is ignored. For example, an axis of 0.5
		// at 60 fps moves the label 0.5×400/60 ≈ 3.3 units this frame.
		if(axis>threshold || axis<-threshold)
		{
			handled = true;
			_autoScrollStart = Time.time + _scrolldelay;
			AdjustY (axis*speed*Time.deltaTime);
		}

		// Keep scrolling after a delay but only when we are not overriding the scrolling
		if(!handled && !_isPressed && Time.time>=_autoScrollStart)
		{
			AdjustY (_scrollspeed*Time.deltaTime);

			// Prepare to loop
			if(oText.transform.localPosition.y>=_finishY)
			{
				Vector3 position = oText.transform.localPosition;
				position.y = _startY;
				oText.transform.localPosition = position;
			}
		}
	}

	public void StartCredits()
    {
        file = (TextAsset)Resources.Load("Credits/Credits", typeof(TextAsset));
        string credits = file.ToString();
        string[] separator = new string[] { "\n" };

        string[] lines = credits.Split(separator, StringSplitOptions.None);
        var newText = string.Empty;

        for (int i = 0; i < lines.Length; i++)
        {
            // A line that contains the version key is replaced whole by the full version string.
            // Other lines that begin with the prefix become localization keys, and anything else
            // is copied as it is.
            if (lines[i].Contains("STR_VERSION"))
            {
                newText += Version.Full;
            }
            else if (lines[i].StartsWith("STR_"))
            {
                // Splitting on "\n" alone leaves "\r" at the end of CRLF lines, and the key lookup
                // would miss with it attached.
                lines[i] = Regex.Replace(lines[i], @"\t|\n|\r", string.Empty);
                string localizedLine = Localization.Get(lines[i]);
                newText += localizedLine;
            }
            else
            {
                newText += lines[i];
            }

            // Every line gets its "\n" back, including the empty last piece left when the file
            // ends with a newline.
            newText += "\n";
        }

        oText.text =  newText;
		_startY = oText.transform.localPosition.y;
		_finishY = oText.height;
		_finishY += Screen.height;
		_autoScrollStart = Time.time;
		AdjustY (_startY);
	}

	public override void ActionBack ()
	{
		FinishedCredits ();
	}

	void ActionSupport ()
	{
		ActionOpenURL("LinkSupport", "http://studio.example/doomwheel-faq/");
	}

	void ActionWebsite ()
	{
		ActionOpenURL("LinkWebsite", "http://studio.example/");
	}

	void ActionTwitter ()
	{
		ActionOpenURL("LinkTwitter", Twitter);
	}

	void ActionFacebook ()
	{
		ActionOpenURL("LinkFacebook", Facebook);
	}

	void ActionInstagram ()
	{
		ActionOpenURL("LinkInstagram", Instagram);
	}

	void ActionLicensor ()
	{
		ActionOpenURL("LinkGW", "https://www.licensor.example/");
	}

	void ActionGetDoomwheel ()
	{
		ActionOpenURL ("LinkGWStore", "https://www.licensor.example/en-GB/Skaven-Doomwheel");
	}

	public static void ActionOpenURL (string keyword, string URL)
	{
		// Tell analytics about this link
		Analytics.CustomEvent (keyword);

		// Finally go to the URL
		Application.OpenURL (URL);
	}

	public void FinishedCredits ()
	{
		TransitionBackward();
	}

    protected override void FinishAnimatingOut()
    {
        // Clear the file so it can be unloaded
        oText.text =  string.Empty;
        // Dropping both the label text and the TextAsset reference before UnloadUnusedAssets lets
        // the credits asset be freed.
        file = null;
        Resources.UnloadUnusedAssets();

        base.FinishAnimatingOut();
    }

    #region Input
    /// <summary>
    /// Auto-scroll is held off for as long as the press lasts. After release, Update resumes it
    /// once _autoScrollStart has passed.
    /// </summary>
    void OnPress (bool isPressed)
	{
		if(isPressed)
		{
			_isPressed = true;
		}
		else
		{
			_isPressed = false;
		}
	}

	void OnDrag (Vector2 delta)
	{
		if(_isPressed)
		{
			AdjustY (delta.y);

			// Stop auto scrolling after soon as we we start draging
			_autoScrollStart = Time.time + _scrolldelay;
		}
	}
	#endregion

    void AdjustY (float delta)
	{
		Vector3 position = oText.transform.localPosition;
		position.y += delta;
		// Can't go below start
		if(position.y<_startY)
		{
			position.y = _startY;
		}
		oText.transform.localPosition = position;
	}
}
