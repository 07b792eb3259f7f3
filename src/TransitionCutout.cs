/*
 * Animates "_Step" between FullyClear and FullyOpaque at a constant rate that covers the whole
 * range in Duration seconds. It also writes "_Alpha" as the 0..1 position within that range. It
 * uses the renderer's sharedMaterial, starts clear in Awake, and tells UIController when an
 * animated change ends.
 */
using UnityEngine;

public class TransitionCutout : MonoBehaviour
{
	public float FullyOpaque = 96f;

	public float FullyClear = 0f;

	public float Duration = 1f;

	public bool Loop;

	public float Value;

	private Material _material;

	private float _target;

	private const string _stepName = "_Step";

	private const string _alphaName = "_Alpha";

	private bool _isAnimating;

	private void Awake()
	{
		_material = GetComponent<Renderer>().sharedMaterial;
		if (_material == null)
		{
			Debug.LogError("Material not found!");
		}
		SetToClear();
	}

	private void Update()
	{
		if (Value != _target)
		{
			// With the defaults, 96 / 1 × 0.016 s is about 1.5 per frame.
			float delta = (FullyOpaque - FullyClear) / Duration * Time.deltaTime;
			if (Value > _target)
			{
				Value -= delta;
				if (Value <= _target)
				{
					Value = _target;
					EndAnimation();
				}
			}
			else if (Value < _target)
			{
				Value += delta;
				if (Value >= _target)
				{
					Value = _target;
					EndAnimation();
				}
			}
			// For example, a Value of 48 between 0 and 96 gives 0.5.
			float alpha = (Value - FullyClear) / (FullyOpaque - FullyClear);
			_material.SetFloat(_stepName, Value);
			_material.SetFloat(_alphaName, alpha);
		}
	}

	private void SetTarget(float value, bool immediate)
	{
		_target = value;
		if (immediate)
		{
			Value = _target;
			// Only _Step is written here; _Alpha is written only in Update.
			_material.SetFloat(_stepName, Value);
		}
	}

	public void SetToClear()
	{
		DebugLog("TransitionCutout:SetToClear");
		SetTarget(FullyClear, true);
		_isAnimating = false;
	}

	public void SetToOpaque(bool showText)
	{
		DebugLog("TransitionCutout:SetToOpaque");
		SetTarget(FullyOpaque, true);
		_isAnimating = false;
	}

	public void AnimateToOpaque(bool showText)
	{
		DebugLog("TransitionCutout:FadeToScrim");
		SetTarget(FullyOpaque, false);
	}

	public void AnimateToClear()
	{
		DebugLog("TransitionCutout:FadeFromScrim");
		SetTarget(FullyClear, false);
	}

	public void EndAnimation()
	{
		DebugLog("TransitionCutout:EndFade");
		UIController.GetInstance().EndFade();
		_isAnimating = false;
	}

	public bool IsAnimating()
	{
		return _isAnimating;
	}

	public float GetAnimationStep()
	{
		return Value;
	}

	private void DebugLog(string message)
	{
	}
}
