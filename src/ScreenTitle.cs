/*
 * Runs the title screen: it shows the version, starts social sign-in and a cloud-save prompt when
 * needed, and plays a stepped logo animation. AdvanceStep moves _step through states 0 to 6, and
 * each state turns widgets on and plays UITweener groups. Start sets step 0 and Update moves to
 * step 1 after a delay; later steps need further calls to AdvanceStep or StartIntroAnimation.
 * Submit goes on to the next screen unless the exit prompt opened by Back is showing.
 */
using UnityEngine;

public class ScreenTitle : ScreenBase
{
    public UILabel oVersion;
    
    // Animations
    public UIWidget oFull;
    public UISprite oWarpstone;
    public UISprite oGlowBack;
    public UISprite oGlowFront;
    public UISprite oWheel;
    public UISprite oBanner;
    public UISprite oBannerLeft;
    public UISprite oBannerRight;
    public UISprite[] oLetters;
    public UIWidget[] oLightnings;
    
    public AudioClip[] SFX;

    /// <summary>
    /// Seconds between Start and step 1; raised to 1.5 when no UIController exists yet.
    /// </summary>
    private float delayAnimation = 1f;
    private float startAnimation;
    
    /// <summary>
    /// -1 before Start. Cases 0 to 6 are handled, and higher values do nothing.
    /// </summary>
    private int _step = -1;
    
    /// <summary>
    /// True while the exit popup is open, which blocks OnClick.
    /// </summary>
    private bool exitAppPrompt;
    
    private const int IdleGroup = 0;
    private const int LogoGroup = 1;
    
    protected override void Awake()
    {
        // Set to false so Back won't be called on ESC in the Title screen.
        HasBack = false;
        exitAppPrompt = false;
        base.Awake();       
    }
    
    protected override void Start()
    {
        oVersion.text = Version.Full;
        // Exit to home is allowed while this screen lives and turned off again in OnDestroy, which
        // also shows the currency bar that Start hides.
        InputManager.AllowExitToHome(true);
        
        if (UIController.GetInstance() != null)
        {
            UIController.GetInstance().SetCurrencyBar(false);
        }
        else
        {
            delayAnimation = 1.5f;
        }

        // Gives this object NGUI's keyboard and controller focus.
        UICamera.selectedObject = gameObject;
        
        
        // Example: with RealTime at 5 and a delay of 1, startAnimation is 6. AdvanceStep sets up
        // the idle state now, and Update moves to step 1 once RealTime passes 6.
        _step = -1;
        startAnimation = RealTime.time + delayAnimation;
        AdvanceStep();  

        if (!GameState.GetInstance().SocialIsSignedIn())
        {
            GameState.GetInstance().SocialSignIn(SocialSignInCallback);
        }
        
        if (GameState.HasNewerCloudState())
        {
            GameState.LoadCloudSavePrompt(CloudCallback);
        }
        
        base.Start();
    }

    private void SocialSignInCallback(bool success)
    {
        if (success)
        {
            Debug.Log("Social sign in successful");
        }
        else
        {
            Debug.Log("Social sign in failed");     
        }
    }
    
    private void Update()
    {
        // Only step 0 is timed here, and the condition fails at every other step, so this advance
        // happens once.
        if (_step == 0 && RealTime.time > startAnimation)
        {
            AdvanceStep();
        }
        
        if (InputManager.GetButtonDown("Submit"))
        {           
            OnClick();
        }
    }
    
    protected override void OnDestroy()
    {       
        UIController.GetInstance().SetCurrencyBar(true);
        InputManager.AllowExitToHome(false);
        base.OnDestroy();
    }
    
    private void CloudCallback(bool result)
    {
        GameState.InstallNewerCloudState();
    }
    
    private void OnClick()
    {
        if (!exitAppPrompt)
        {
            // skip directly to home
            SoundManager.PlaySfxById(SoundEffects.Sfx.SELECT);
            TransitionForward(string.Empty);
        }
    }
    
    public override void ActionBack()
    {
        // Set before the popup opens so that a Submit press meanwhile does not leave the screen.
        exitAppPrompt = true;
        UIController.GetInstance().LoadPopup("STR_EXIT_GAME_TITLE", "STR_EXIT_GAME", "STR_YES", "STR_NO", GenPop.Type.RED, ExitApp, true);
    }
    
    private void ExitApp(bool exit)
    {
        if (exit)
        {           
            Application.Quit();
        }
        else
        {
            // On No, controller focus returns to this screen; the flag is cleared either way.
            InputManager.SetDefaultControllerOject(this.gameObject);
        }
        exitAppPrompt = false;
    }
    
    // --------------------------------
    // Animation
    // --------------------------------

    public void StartIntroAnimation()
    {
        AdvanceStep();
    }
    
    public void AdvanceStep()
    {
        _step++;
        
        switch (_step)
        {
            case 0:
                // Idle
                
                //only affect the full one
                StopAnimations(oFull, IdleGroup);
                                
                // StopAnimations rewinds and disables every UITweener on the widget. The widgets
                // hidden here are switched on again by later steps.
                StopAnimations(oWarpstone, IdleGroup);
                oWarpstone.gameObject.SetActive(false);
                oWheel.gameObject.SetActive(false);
                oBanner.gameObject.SetActive(false);
                oGlowBack.gameObject.SetActive(false);
                oGlowFront.gameObject.SetActive(false);
                
                for (int i = 0; i < oLightnings.Length; i++)
                {
                    oLightnings[i].gameObject.SetActive(false);
                }
                break;
                
            case 1:
                oWarpstone.gameObject.SetActive(true);
                PlayAnimations(oWarpstone, LogoGroup);
                break;
                
            case 2:
                // SFX needs at least five clips, since the steps use indices 0 to 3 and Thud uses
                // 4.
                SoundManager.PlaySfx(SFX[0]);
                oGlowBack.gameObject.SetActive(true);
                oGlowFront.gameObject.SetActive(true);
                PlayAnimations(oGlowBack, LogoGroup);
                PlayAnimations(oGlowFront, LogoGroup);
                
                oWheel.gameObject.SetActive(true);
                PlayAnimations(oWheel, IdleGroup);
                PlayAnimations(oWheel, LogoGroup);
                break;
                
            case 3:
                SoundManager.PlaySfx(SFX[1]);
                PlayAnimations(oGlowFront, IdleGroup);
                
                //turn off letters
                for (int i = 0; i < oLetters.Length; i++)
                {
                    // Letters and side banners are hidden here so step 4 can reveal them with
                    // their own animations.
                    oLetters[i].gameObject.SetActive(false);
                }
                
                //turn off banner          
                oBannerLeft.gameObject.SetActive(false);
                oBannerRight.gameObject.SetActive(false);
                oBanner.gameObject.SetActive(true);
                PlayAnimations(oBanner, LogoGroup);
                break;
            
            case 4:
                // banner drops down
                SoundManager.PlaySfx(SFX[0]);
                SoundManager.PlaySfx(SFX[2]);
                
                oBannerLeft.gameObject.SetActive(true);
                oBannerRight.gameObject.SetActive(true);
                PlayAnimations(oBannerLeft, LogoGroup);
                PlayAnimations(oBannerRight, LogoGroup);
                
                // animate the title letters
                for (int i = 0; i < oLetters.Length; i++)
                {
                    // Letters start 0.1 seconds apart, each with a 0.05 second duration; five
                    // letters start at 0, 0.1, 0.2, 0.3 and 0.4 seconds. Alpha is zeroed first so
                    // each letter stays invisible during its delay.
                    float delay = 0.1f * i;
                    oLetters[i].gameObject.SetActive(true);
                    oLetters[i].alpha = 0f;
                    PlayAnimations(oLetters[i], LogoGroup, 0.05f, delay);
                }
                break;
                
            case 5:
                // final title animation
                SoundManager.PlaySfx(SFX[3]);
                PlayAnimations(oBannerLeft, IdleGroup);
                PlayAnimations(oBannerRight, IdleGroup);
                PlayAnimations(oFull, IdleGroup);
                
                for (int i = 0; i < oLightnings.Length; i++)
                {
                    oLightnings[i].gameObject.SetActive(true);
                }
                break;
            
            case 6:
                // idle!
                break;
        }
    }
    
    /// <summary>
    /// Hides the lightning widgets only.
    /// </summary>
    private void ResetAllAnimations()
    {
        for (int i = 0; i < oLightnings.Length; i++)
        {
            oLightnings[i].gameObject.SetActive(false);
        }
    }
    
    private void StopAnimations(UIWidget widget, int group)
    {
        UITweener[] tweens = widget.GetComponents<UITweener>();
        for (int i = 0; i < tweens.Length; i++)
        {
            tweens[i].ResetToBeginning();
            tweens[i].enabled = false;
        }
    }
    
    /// <summary>
    /// A duration of 0 keeps each tween's own duration, but the delay is always overwritten, so the
    /// default clears any earlier delay. Matching tweens are rewound before they play, so a group
    /// can be restarted.
    /// </summary>
    private void PlayAnimations(UIWidget widget, int group, float duration = 0f, float delay = 0f)
    {
        UITweener[] tweens = widget.GetComponents<UITweener>();
        for (int i = 0; i < tweens.Length; i++)
        {
            if (tweens[i].tweenGroup == group)
            {
                if (duration > 0f)
                {
                    tweens[i].duration = duration;
                }
                tweens[i].delay = delay;
                
                tweens[i].ResetToBeginning();
                tweens[i].PlayForward();
            }
        }
    }
    
    // event from uitweener
    public void Thud()
    {
        SoundManager.PlaySfx(SFX[4]);
    }
}
