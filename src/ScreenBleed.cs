/*
 * Drives the "_Step" float of the renderer's shared material between 0 (clear) and 1 (opaque).
 * SetToClear and SetToOpaque snap the value at once, while FadeToScrim and FadeFromScrim set a
 * target that Update approaches each frame over DurationInSeconds. When an animated fade reaches
 * its target, Update reverses it if Loop is set, or otherwise calls EndFade, which notifies
 * UIController and clears _isFading. Each animated fade also moves the "_PatternTex" offset to a
 * random point between 0 and 1 on both axes.
 */
using UnityEngine;
using System;

public class ScreenBleed : MonoBehaviour
{
	bool _isFading = false;
	Material _material;
	const string _parameterName = "_Step";
	public float _parameterValue = 0;
	float _parameterTarget = 0;
	const float _clearValue = 0.0f;
	const float _opaqueValue = 1.0f;
	public float DurationInSeconds = 1;
	public bool Loop = false;

	float _direction = 1;

	Vector2 _rand = new Vector2();

	void Awake()
	{
		// sharedMaterial is the asset material, so the "_Step" changes show on every renderer that
		// uses it.
		_material = GetComponent<Renderer>().sharedMaterial;
		if(_material == null)
		{
			Debug.LogError("Material not found!");
		}

		_material.SetFloat(_parameterName,_parameterValue);
	}

	// Update is called once per frame
	void Update ()
	{
		if(_parameterValue != _parameterTarget)
		{
			// The step per frame is deltaTime/DurationInSeconds. For example, with a duration of
			// 0.5 at 60 fps it adds about 0.033, so the value goes from 0 to 1 in about 30 frames.
			// Any overshoot is clamped to the target just below.
			_parameterValue += _direction/DurationInSeconds * Time.deltaTime;
			if(_direction > 0 && _parameterValue >= _parameterTarget)
			{
				_parameterValue = _parameterTarget;
				if(Loop)
				{
					FadeFromScrim ();
				}
				else
				{
					EndFade();
				}
			}
			if(_direction < 0 && _parameterValue <= _parameterTarget)
			{
				_parameterValue = _parameterTarget;
				if(Loop)
				{
					FadeToScrim (false);
				}
				else
				{
					EndFade();
				}

			}
			
			_material.SetFloat(_parameterName,_parameterValue);
		}
	}

	void OnDestroy()
	{
	}

	void SetTarget(float value, bool immediate)
	{
		_parameterTarget = value;
		if(immediate)
		{
			// A zero direction with value equal to target leaves Update idle until the next
			// SetTarget.
			_direction = 0;
			_parameterValue = _parameterTarget;
			if(_material!=null)
			{
				_material.SetFloat(_parameterName,_parameterValue);
			}
		}
		else if(_parameterTarget > _parameterValue)
		{
			_direction =  1;
		}
		else
		{
			_direction =  -1;
		}
	}

	public void SetToClear()
	{
		DebugLog ("ScreenBleed:SetToClear");
		SetTarget (_clearValue,true);
		_isFading = false;
	}
	public void SetToOpaque(bool showText)
	{
		DebugLog ("ScreenBleed:SetToOpaque");
		SetTarget (_opaqueValue,true);
		_isFading = false;
	}
	public void FadeToScrim(bool showText)
	{
		DebugLog ("ScreenBleed:FadeToScrim");
		SetTarget (_opaqueValue,false);
		_isFading = true;
		_rand.x = UnityEngine.Random.Range(0.0f,1.0f);
		_rand.y = UnityEngine.Random.Range(0.0f,1.0f);
		_material.SetTextureOffset("_PatternTex", _rand);
	}
	public void FadeFromScrim()
	{
		DebugLog ("ScreenBleed:FadeFromScrim");
		SetTarget (_clearValue,false);
		_isFading = true;
		Vector2 rand = new Vector2(UnityEngine.Random.Range(0.0f,1.0f),UnityEngine.Random.Range(0.0f,1.0f));
		_material.SetTextureOffset("_PatternTex", rand);
	}
	public void EndFade()
	{
		DebugLog ("ScreenBleed:EndFade");
		UIController.GetInstance().EndFade();
		_isFading = false;
	}
	public bool IsFading()
	{
		return _isFading;
	}
	public float GetOpacity()
	{
		return _parameterValue;
	}

	void DebugLog(string message)
	{
	}
}
