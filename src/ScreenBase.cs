/*
 * Base lifecycle for menu screens. Awake disables input and asks UIController to fade in from the
 * parchment, and FinishAnimatingIn re-enables input when that fade calls back. Start subscribes
 * ActionBack to the back-press event and pushes the title, splatter and back-button settings to
 * UIController, so a subclass must set Title, HasSplatters and HasBack before calling base.Start.
 * Leaving goes through TransitionForward or TransitionBackward. These record the direction in
 * _forward and _whereTo, then fade to parchment, and FinishAnimatingOut reads both to navigate.
 */
using UnityEngine;

public class ScreenBase : MonoBehaviour
{
	public string Title = string.Empty;
	protected bool HasBack = true;
	protected bool HasSplatters = true;
	/// <summary>
	/// Written only by Awake and the transition methods. FinishAnimatingOut reads it to choose
	/// MoveForward or MoveBackward.
	/// </summary>
	protected bool _forward
	{
		get;
		private set;
	}
	protected string _whereTo
	{
		get;
		private set;
	}

	protected virtual void Awake()
	{
		_forward = true;
		_whereTo = null;

		// Input stays disabled until the fade calls FinishAnimatingIn. Without a UIController
		// instance, no fade runs and that callback never happens.
		TransitionIn();
	}
	protected virtual void Start()
	{
		InputManager.backPressedEvent += this.ActionBack;

		if(UIController.GetInstance()!=null)
		{
			UIController.GetInstance().SetSplatter(HasSplatters);
			UIController.GetInstance().SetScreenTitle(Title);
			UIController.GetInstance().RegisterBackButton(this, HasBack);
		}
	}

	void Update()
	{
	}

	protected virtual void StartAnimatingIn()
	{
		if(UIController.GetInstance()!=null)
		{
			DebugLog("StartAnimatingIn");

			// Animation is based on time taken to animate parchment out
			UIController.GetInstance().FadeFromParchment(FinishAnimatingIn);
		}
	}

	/// <summary>
	/// Called when the animating in finishes.
	/// </summary>
	protected virtual void FinishAnimatingIn ()
	{
		if(UIController.GetInstance()!=null)
		{
			DebugLog("FinishAnimatingIn");
			InputManager.EnableInputs ();
		}
	}

	protected virtual void StartAnimatingOut()
	{
		if(UIController.GetInstance()!=null)
		{
			DebugLog("StartAnimatingOut");

			// Animation is based on time taken to animate parchment out
		    UIController.GetInstance().FadeToParchment(FinishAnimatingOut, false);
		}
	}

	protected virtual void FinishAnimatingOut ()
	{
		if(UIController.GetInstance()!=null)
		{
			DebugLog("FinishAnimatingOut");

			// Pass forward
			if(_forward)
			{
				UIController.GetInstance().MoveForward(_whereTo);
			}

			// Or back
			else
			{
				UIController.GetInstance().MoveBackward();
			}
		}
	}

	public void TransitionIn()
	{
		DebugLog("TransitionIn");
		InputManager.DisableInputs ();
		StartAnimatingIn();
	}

	public void TransitionOut()
	{
		DebugLog("TransitionOut");
		InputManager.DisableInputs ();
		StartAnimatingOut();
	}

	public void TransitionForward(string whereTo)
	{
		DebugLog("MoveForward");
		_forward = true;
		// TransitionBackward does not touch _whereTo, so it keeps the last forward destination.
		_whereTo = whereTo;
		TransitionOut();
	}

	public void TransitionBackward()
	{
		DebugLog("MoveBackward");
		_forward = false;
		TransitionOut();
	}

	public virtual void ActionBack()
	{
		TransitionBackward();
	}

	protected virtual void OnDestroy()
	{
		// Balances the subscription in Start, so the static event no longer calls this screen
		// after it is destroyed.
		InputManager.backPressedEvent -= this.ActionBack;
	}
	
	void DebugLog(string message)
	{
	}
}
