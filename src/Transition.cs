/*
 * Animates a material's "_Step" float toward a target at one unit per second of frame time, and
 * tells UIController when an animated change reaches its target. Clear is 1 and opaque is 0, but
 * Start sets the first target to the sum of the three durations, so the opening animation counts
 * up from 0 to that sum. Fades also mirror the pattern texture, while SetToClear and SetToOpaque
 * jump straight to their value.
 */
using UnityEngine;

public class Transition : MonoBehaviour
{
	public Material Effect;

	public bool Loop;

	public float Value;

	/// <summary>
	/// Value moves toward this, and Update does nothing once the two are equal.
	/// </summary>
	private float Target;

	private const float StartTime = 0f;

	private float EndTime;

	private int _flip;

	private bool _isFading;

	private Material _material;

	private const string _parameterName = "_Step";

	public float RevealDurationInSeconds = 1f;

	public float DelayDurationInSeconds = 1f;

	public float BleedDurationInSeconds = 1f;

	private float _clearValue;

	private float _opaqueValue;

	private void Awake()
	{
		// Works on the assigned Effect material itself.
		_material = Effect;
		if (_material == null)
		{
			Debug.LogError("Material not found!");
		}
		_material.SetFloat(_parameterName, Value);
		_flip = 0;
	}

	private void Start()
	{
		UpdateMaterialDurationsIfNeeded();
		// Resets Value after Awake has already pushed the inspector value to the material.
		Value = 0f;
		Target = EndTime;
	}

	private void OnDestroy()
	{
	}

	private void Update()
	{
		// Moves one unit per second; for example, durations of 1 + 1 + 1 take about 3 seconds from
		// 0. Overshoot is clamped before EndFade runs.
		if (Value > Target)
		{
			Value -= Time.deltaTime;
			if (Value <= Target)
			{
				Value = Target;
				EndFade();
			}
			_material.SetFloat(_parameterName, Value);
		}
		else if (Value < Target)
		{
			Value += Time.deltaTime;
			if (Value >= Target)
			{
				Value = Target;
				EndFade();
			}
			_material.SetFloat(_parameterName, Value);
		}
	}

	private void UpdateMaterialDurationsIfNeeded()
	{
		EndTime = RevealDurationInSeconds + DelayDurationInSeconds + BleedDurationInSeconds;
		_clearValue = 1f;
		_opaqueValue = 0f;
	}

	private void SetTarget(float value, bool immediate)
	{
		Target = value;
		if (immediate)
		{
			Value = Target;
			if (_material != null)
			{
				_material.SetFloat(_parameterName, Value);
			}
		}
	}

	public void SetToClear()
	{
		DebugLog("ScreenBleed:SetToClear");
		SetTarget(_clearValue, true);
		_isFading = false;
	}

	public void SetToOpaque(bool showText)
	{
		DebugLog("ScreenBleed:SetToOpaque");
		SetTarget(_opaqueValue, true);
		_isFading = false;
	}

	public void FadeToScrim(bool showText)
	{
		DebugLog("ScreenBleed:FadeToScrim");
		SetTarget(_opaqueValue, false);
		_isFading = true;
		RandomizePattern();
	}

	public void FadeFromScrim()
	{
		DebugLog("ScreenBleed:FadeFromScrim");
		SetTarget(_clearValue, false);
		_isFading = true;
		RandomizePattern();
	}

	public void EndFade()
	{
		DebugLog("ScreenBleed:EndFade");
		UIController.GetInstance().EndFade();
		_isFading = false;
	}

	public bool IsFading()
	{
		return _isFading;
	}

	public float GetOpacity()
	{
		return Value;
	}

	/// <summary>
	/// Steps through four fixed scale and offset pairs rather than random ones: as is, flip X, flip
	/// Y, flip both. A scale of -1 with an offset of 1 maps 0..1 onto 1..0. _flip wraps after 3.
	/// </summary>
	public void RandomizePattern()
	{
		switch (_flip)
		{
		case 0:
			_material.SetFloat("_PatternXS", 1f);
			_material.SetFloat("_PatternXT", 0f);
			_material.SetFloat("_PatternYS", 1f);
			_material.SetFloat("_PatternYT", 0f);
			break;
		case 1:
			_material.SetFloat("_PatternXS", -1f);
			_material.SetFloat("_PatternXT", 1f);
			_material.SetFloat("_PatternYS", 1f);
			_material.SetFloat("_PatternYT", 0f);
			break;
		case 2:
			_material.SetFloat("_PatternXS", 1f);
			_material.SetFloat("_PatternXT", 0f);
			_material.SetFloat("_PatternYS", -1f);
			_material.SetFloat("_PatternYT", 1f);
			break;
		case 3:
			_material.SetFloat("_PatternXS", -1f);
			_material.SetFloat("_PatternXT", 1f);
			_material.SetFloat("_PatternYS", -1f);
			_material.SetFloat("_PatternYT", 1f);
			break;
		}
		_flip++;
		if (_flip == 4)
		{
			_flip = 0;
		}
	}

	public void ResetPattern()
	{
		// Resets only the texture offset; the scale values set by RandomizePattern stay.
		_material.SetTextureOffset("_PatternTex", Vector2.zero);
	}

	private void DebugLog(string message)
	{
	}
}
