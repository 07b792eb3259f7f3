/*
 * Shows or hides a full-screen UITexture scrim, either by setting its alpha at once or by playing
 * TweenAlpha components picked by tweenGroup: group 0 fades to black and group 1 fades back.
 * _isFading is set when a fade starts. It is cleared by the instant setters and by EndFade, which
 * also tells UIController the fade is over.
 */
using UnityEngine;

public class ScreenScrim : MonoBehaviour
{   
    private bool _isFading = false;
    
    private const int TweenGroupFadeToBlack = 0;
    private const int TweenGroupFadeFromBlack = 1;
    
    public float DurationInSeconds = 1f;

    public UILabel oText;

    private UITexture _texture;
    
    /// <summary>
    /// Caches the UITexture on the same object, since every other method reads or writes its alpha.
    /// </summary>
    private void Awake()
    {
        _texture = GetComponent<UITexture>();
        if (_texture == null)
        {
            Debug.LogError("UITexture not found for scrim");
        }
    }
    
    public void SetToClear()
    {
        DebugLog("ScreenScrim:SetToClear");
        _texture.alpha = 0f;
        _isFading = false;
    }
    
    public void SetToOpaque(bool showText)
    {
        DebugLog("ScreenScrim:SetToOpaque");
        _texture.alpha = 1f;
        _isFading = false;
        oText.enabled = showText;
    }
    
    private void InitializeFade(int group)
    {
        // Only tweens of the requested group run. The rest are disabled so the to-black and
        // from-black tweens never drive the alpha together, and ResetToBeginning makes a repeated
        // fade start again from its first value.
        TweenAlpha[] tweens = GetComponents<TweenAlpha>();  
        foreach (TweenAlpha tween in tweens)
        {
            if (tween.tweenGroup == group)
            {
                tween.enabled = true;
                tween.ResetToBeginning();
                tween.PlayForward();
            }
            else
            {
                tween.enabled = false;
            }
        }       
        _isFading = true;
    }
    
    public void FadeToLoading(bool showText)
    {
        DebugLog("ScreenScrim:FadeToScrim");
        InitializeFade(TweenGroupFadeToBlack);
        oText.enabled = showText;
    }
    
    public void FadeFromloading()
    {
        DebugLog("ScreenScrim:FadeFromScrim");
        InitializeFade(TweenGroupFadeFromBlack);
    }
    
    public void EndFade()
    {
        DebugLog("ScreenScrim:EndFade");
        UIController.GetInstance().EndFade();
        _isFading = false;
    }
    
    public bool IsFading()
    {
        return _isFading;
    }
    
    public float GetOpacity()
    {
        return _texture.alpha;
    }

    private void DebugLog(string message)
    {
    }

    
}
