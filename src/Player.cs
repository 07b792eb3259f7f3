/*
 * Singleton Rigidbody runner whose x velocity is held at a speed cap that rises with distance
 * travelled. Update raises the target speed and eases the cap back down, while LateUpdate reads
 * jump input, forces the x velocity and tracks air time, stalls and distance since the last bad
 * landing. Energy runs from 0 to 1; damage, decay, stalls and slow collisions lower it, and
 * reaching 0 calls KillPlayer once, which notifies upgrades, records the play and opens the
 * results screen. Upgrade components get by-reference hooks to adjust score, damage and fever.
 */
using UnityEngine;

public class Player : MonoBehaviour {

    #region Variables

    public Rigidbody Body;
    public PlayerVisuals oVisuals;

    [Header("Parts")]
    [Header("VFX")]
    public ParticleSystem oHit;
    public ParticleSystem oDust;
    public ParticleSystem oPuff;
    public ParticleSystem oWarpfire;
    public ParticleSystem oSweetLevelOne;
    public ParticleSystem oSweetLevelTwo;

    [Header("Audio")]
    public AudioPool oSfxLandingPool;
    public AudioPool oSfxJumpPool;
    public AudioSource oRollSound;
    public AudioClip[] CollisionFX;
    public AudioClip oInstantDeathFX;
    public AudioPool oDeathPool;

    [Space(10)]
    public DoomwheelUpgrade[] oUpgrades;

    public float JumpIntensity = 10;
    public float MinVelocity = 15;
    public float MaxVelocity = 30;

    /// <summary>
    /// Cap applied as the x velocity every LateUpdate; Update moves it toward TargetMaxVelocity,
    /// which is MinVelocity times speedMultiplier.
    /// </summary>
    private float CurrentMaxVelocity;
    private float TargetMaxVelocity;

    /// <summary>
    /// Jumps left; refilled to MAX_JUMP on touching Ground, giving one ground jump plus one air
    /// jump.
    /// </summary>
    private int jump = MAX_JUMP;
    private const int MAX_JUMP = 2;

    /// <summary>
    /// Longest time gravity stays off after a jump while the button or a touch is held.
    /// </summary>
    public float _jumpHoldTime = 0.25f;
    private float _jumpStartTime;

    private bool isDead = false;

    public float AccelerationDuration = 0.1f;
    public float DecelerationDuration = 0.5f;

    public bool UseEnergyDecay;
    public bool UseEnergyRefill = true;

    private const float BaseDamage = 1000;
    /// <summary>
    /// Damage that empties full energy: BaseDamage plus 50 per doomwheel level, set in Reset.
    /// </summary>
    private float TotalDamage = BaseDamage;
    private float _energy = 1;
    public float BoostTime = 1;

    public float VelocityRotateTweak = 0.5f;
    public float RotateTimeFast = 0.1f;
    public float RotateTimeSlow = 0.5f;

    private int _score = 0;
    private bool _isFever;
    private float _fever;
    private int _feverLevel;

    private float _rotateVelocity;
    private float _airTime;
    private float _lastPos;
    private int _stoppedTicks;
    private float _distSinceLandingWhiff;
    /// <summary>
    /// Ground colliders currently touched, raised in OnCollisionEnter and lowered in
    /// OnCollisionExit.
    /// </summary>
    private int _groundContacts;

    public bool allowInput = true;

    private float speedMultiplier = 1;
    public float DistanceBeforeSpeedingUp = 500;
    public float DistanceSpeedMultiplier = 1000f;
    public float MaxSpeedMultiplier = 2;

    private static Player _instance = null;

    public float StickyFactor = 0.9f;
    public float Stickiness = 0.5f;
    #endregion

    protected Player() { }

    public float GetCurrentVelocity(){
        return CurrentMaxVelocity;
    }

    public bool IsDead{ get{ return isDead; } }
    public float Energy{ get { return _energy; } }
    public int Score { get{ return _score; } }
    public bool IsFever { get { return _isFever; } }
    public float Fever { get{ return _fever; } }
    public int FeverLevel { get{ return _feverLevel; } }

    public Vector3 Velocity { get { return Body.velocity; } }

    public static Player GetInstance()
    {
        return _instance;
    }

    protected void Awake()
    {
        // A second Player destroys its own GameObject, so the first one stays the instance.
        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
            return;
        }
        _instance = this;
    }

    private void Start()
    {
        Reset();
    }

    public float GetSpeedMultiplier()
    {
        return speedMultiplier;
    }

    public void Reset()
    {
        isDead = false;
        GetComponent<Collider>().enabled = true;
        Body.velocity = Vector3.zero;

        isDead = false;
        jump = MAX_JUMP;

        TargetMaxVelocity = MinVelocity;
        CurrentMaxVelocity = TargetMaxVelocity;

        SetEnergy(1);
        speedMultiplier = 1;
        _score = 0;
        _fever = 0;
        _feverLevel = 1;
        _isFever = false;

        _stoppedTicks = 0;
        // Restarts the distance baseline so the first LateUpdate does not measure from an old
        // position.
        _lastPos = X;
        _groundContacts = 0;
        _distSinceLandingWhiff = 0;

        // KillPlayer stops the rolling sound, so a reset starts it again.
        oRollSound.Play();

        for (int i = 0; i < oUpgrades.Length; i++)
        {
            if (oUpgrades[i] != null)
            {
                oUpgrades[i].OnReset();
            }
        }

        // Without a GameState instance TotalDamage keeps its current value.
        if(GameState.GetInstance() != null)
        {
            int doomwheelLevel = 0;
            int spikeguardLevel = 0;
            int vflLevel = 0;

            GameState.GetInstance().GetUpgradeLevels(ref doomwheelLevel, ref spikeguardLevel, ref vflLevel);

            float maxHpIncrease = 50f;
            TotalDamage = BaseDamage + (maxHpIncrease * doomwheelLevel);
        }

        oVisuals.ResetVisualDamage();
        oVisuals.ResetVisualUpgrades();
    }

	private void Update () 
    {
        if (speedMultiplier < MaxSpeedMultiplier)
        {
            // With the defaults, at x 1000 the distance past 500 is 500, so the multiplier is 1 +
            // 500/1000 × 1 = 1.5 and the target 22.5; from x 1500 it is held at 2 and this block
            // stops running.
            if (transform.position.x > DistanceBeforeSpeedingUp)
            {
                float distance = transform.position.x - DistanceBeforeSpeedingUp;
                float diff = MaxSpeedMultiplier - 1;
                speedMultiplier = 1 + (distance / DistanceSpeedMultiplier * diff);
                speedMultiplier = Mathf.Min(speedMultiplier, MaxSpeedMultiplier);

                TargetMaxVelocity = (MinVelocity * speedMultiplier);
            }
            else
            {
                
            }
        }

        // Speed-ups take effect at once, but slow-downs are linear at (MaxVelocity −
        // MinVelocity)/DecelerationDuration per second, 30 with the defaults, and never undershoot
        // the target.
        if (CurrentMaxVelocity < TargetMaxVelocity)
        {
            CurrentMaxVelocity = TargetMaxVelocity;
        }
        else if (CurrentMaxVelocity > TargetMaxVelocity)
        {
            float step = (MaxVelocity - MinVelocity) / DecelerationDuration;
            step *= Time.deltaTime;
            CurrentMaxVelocity -= step;

            if (CurrentMaxVelocity <= TargetMaxVelocity)
            {
                CurrentMaxVelocity = TargetMaxVelocity;
            }
        }

        if (UseEnergyDecay)
        {
            EnergyDecay();
        }

        for (int i = 0; i < oUpgrades.Length; i++) {
            if (oUpgrades[i] != null) {
                // Upgrades may rewrite the fever fields through the references.
                oUpgrades[i].OnUpdate(ref _fever, ref _feverLevel, ref _isFever);
            }
        }

        // Catches energy drained by EnergyDecay, which does not go through SetEnergy.
        if (_energy == 0 && !isDead) {
            KillPlayer();
        }
    }

    private void LateUpdate(){

        // Runs before the dead check so the visuals still follow the body after death; past it,
        // nothing forces the x velocity any more.
        oVisuals.UpdateRatsRunning(Body.velocity.x);
        oVisuals.UpdateSlideSparks(Body.velocity.x);

        if (isDead) {
            return;
        }

        if (allowInput && !UIController.GetInstance().InPause())
        {
            if ((Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) || InputManager.GetButtonDown("Jump"))
            {
                Jump();
            }
        }

        if (!Body.useGravity)
        {
            // Gravity returns once neither the Jump button nor any touch is held, or the hold time
            // runs out; the toggle always sets it to true because this branch only runs while it
            // is false.
            if ((!InputManager.GetButton("Jump") && Input.touchCount == 0) || Time.time > _jumpStartTime + _jumpHoldTime)
            {
                Body.useGravity = !Body.useGravity;
            }
        }

        Vector3 vel = Body.velocity.normalized;
        // Keeping x positive keeps Atan2 between -90 and 90 degrees, so the visuals never flip
        // backward when the body slows or reverses.
        vel.x = Mathf.Max(0.01f, vel.x);
        float newRot = Mathf.Atan2(vel.y, vel.x) * Mathf.Rad2Deg;

        float rotTime = 0.1f;
        // Turns toward the direction of travel within about 0.1 s, or 0.5 s once a jump is used;
        // the result is then floored to hundredths of a degree.
        if (IsJumping()) rotTime = 0.5f;

        float angle = Mathf.SmoothDampAngle(oVisuals.transform.eulerAngles.z, newRot, ref _rotateVelocity, rotTime);
        angle = Mathf.Floor(angle * 100) / 100;
        oVisuals.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        
        oVisuals.UpdateWheelsSpinning(CurrentMaxVelocity);

        Vector3 bodyVelocity = Body.velocity;
        // Physics drives only y; x is overwritten every frame with the speed cap.
        bodyVelocity.x = CurrentMaxVelocity;
        Body.velocity = bodyVelocity;

        if (!colliding)
        {
            _airTime += Time.deltaTime;        
        }
        
        // Dust stops after 0.25 s in the air and restarts on a ground contact.
        if(_airTime >= 0.25f && oDust.isPlaying) 
        {
           oDust.Stop();
        }
        else if(colliding && !oDust.isPlaying)
        {
           oDust.Play();
        }

        float deltaX = transform.position.x - _lastPos;

        // Counts frames gaining less than 0.01 units per second of progress; 25 in a row, about
        // 0.4 s at 60 fps, set energy to 0 and so kill the player.
        if (deltaX < 0.01f*Time.deltaTime)
        {
            _stoppedTicks++;

            if (_stoppedTicks >= 25)
            {
                SetEnergy(0);
            }
        }
        else
        {
            _stoppedTicks = 0;
        }

        // Backward movement lowers this distance, and a landing whiff sets it back to 0.
        _distSinceLandingWhiff += deltaX;

        UpdateSweetnessEffects();

        // Below y 0 the forward speed is removed, and below -2 the fall is stopped as well.
        if (transform.position.y < 0) 
        {
            bodyVelocity = Body.velocity;
            bodyVelocity.x = 0;

            if (transform.position.y < -2.0f) 
            {
                bodyVelocity.y = 0;
            }

            Body.velocity = bodyVelocity;
        }

        _lastPos = X;
    }

    private void Jump()
    {
        
		// The first jump triggers the visual jump and a HUD jump, the second a HUD double jump;
		// each sets the vertical speed to JumpIntensity and turns gravity off until LateUpdate
		// restores it.
		if (jump > 0) {
            if(!IsJumping()) {
                oVisuals.Jump();
                UIController.GetInstance().HUD.RegisterJump();
            }else{
                UIController.GetInstance().HUD.RegisterDoubleJump();
            }
            oWarpfire.Stop();
            oWarpfire.Play();

            oSfxJumpPool.PlayRandomClip(0.5f);

            Vector3 vel = Body.velocity;
            vel.y = JumpIntensity;
            Body.velocity = vel;

            _jumpStartTime = Time.time;
            Body.useGravity = false;
            jump--;
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.tag == "Ground")
        {
            // Only landings after more than 0.5 s in the air play a sound and puff; any contact
            // normal with x below -0.25 counts as a landing whiff and resets the sweetness
            // distance.
            if (_airTime > 0.5f) {
                oSfxLandingPool.PlayRandomClip(0.45f);

                for(int i=0;i<collision.contacts.Length; i++) {
                    if (collision.contacts[i].normal.x < -0.25f) {
                        OnLandingWhiff();
                        break;
                    }
                }
                
                
                oPuff.Play();
            }

            _groundContacts++;
            _airTime = 0;
            jump = MAX_JUMP;
        }
        // Any collision, ground or not, while the x velocity is below 1 empties energy and so
        // kills the player.
        if(Body.velocity.x < 1)
        {
            SoundManager.PlaySfx(oInstantDeathFX, 1f);
            SetEnergy(0);
            oPuff.Play();
        }


    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Kill") {
            Debug.Log("OnTriggerEnter player");
            // x velocity is zeroed after the kill; since LateUpdate returns early for a dead
            // player, it is not forced forward again.
            KillPlayer();

            Vector3 vel = Body.velocity;
            vel.x = 0;
            Body.velocity = vel;
        }
    }

    private bool colliding {
        get { return _groundContacts > 0; }
    }

    public bool IsJumping() { return jump < MAX_JUMP; }

    private void OnCollisionStay(Collision collision)
    {
        if (collision.collider.tag == "Ground")
        {
        }
    }

    private void OnCollisionExit(Collision collision)
    {
        if (collision.collider.tag == "Ground")
        {
            // Pairs with the increment in OnCollisionEnter, so the count reaches 0 only when every
            // ground collider has been left.
            _groundContacts--;
        }
    }

    private void DebugLog(string message)
    {
    }

    public float X
    {
        get { return transform.position.x; }
    }

    public void AddScore(int scoreIn)
    {
        // Upgrades may change the awarded score and the fever; the total is floored at 0.
        int score = scoreIn;
        for (int i = 0; i < oUpgrades.Length; i++) {
            if (oUpgrades[i] != null) {
                oUpgrades[i].OnScore(ref score, ref _fever);
            }
        }
        
        _score += score;
        _score = Mathf.Max(0, _score);
    }

    public void AddDamage(int damageIn)
    {
        int damage = damageIn;
        for(int i =0; i < oUpgrades.Length; i++) {
            if (oUpgrades[i] != null) {
                oUpgrades[i].OnDamage(ref damage);
            }
        }
        // Float division: with TotalDamage 1100 (doomwheel level 2), an unmodified 100-point hit
        // removes about 0.091 energy.
        _energy -= damage/TotalDamage;
        _energy = Mathf.Clamp01(_energy);

        SetEnergy(_energy);
    }

    public void OverrideFever(float fever)
    {
        // Only forwarded to upgrades; the player's own fever fields are not touched here.
        for (int i = 0; i < oUpgrades.Length; i++) {
            if (oUpgrades[i] != null) {
                oUpgrades[i].OnOverrideFever(fever);
            }
        }
    }

    private void SetEnergy(float energy)
    {
        _energy = energy;
        oVisuals.SetEnergy(_energy);

        if (_energy == 0) {
            KillPlayer();
        }
    }

    public void EnergyDecay()
    {
        // Drains 1/60 per second, so full energy lasts 60 s; visuals are not updated here, and
        // Update checks for 0.
        _energy -= (Time.deltaTime / 60f);
        _energy = Mathf.Clamp01(_energy);
    }

    public float BigWheelRPM()
    {
        // Returns 0 when the component is disabled, as SetForUI does, or the player is dead.
        if(enabled){
            if(IsDead) return 0;

            return oVisuals.GetOverallRPM(CurrentMaxVelocity);
        }
        return 0;
    }

    private void KillPlayer()
    {
        // Makes death run once per life; Reset clears the flag.
        if (isDead) { return; }

        DebugLog("KillPlayer");
        isDead = true;

        // Restores gravity in case death comes mid-jump while it is off.
        Body.useGravity = true;

        oDeathPool.PlayRandomClip(1);
        oRollSound.Stop();

        oVisuals.KillPilot();
        oVisuals.Explode();
        
        if(oSweetLevelOne!=null) oSweetLevelOne.Stop();
        if(oSweetLevelTwo!=null) oSweetLevelTwo.Stop();

        for (int i = 0; i < oUpgrades.Length; i++)
        {
            if (oUpgrades[i] != null)
            {
                oUpgrades[i].OnPlayerDeath();
            }
        }

        GameLogic.GetInstance().RecordPlay();
        UIController.GetInstance().MoveForward("results");
    }

    #region Sweet Sweeeeeeeeet L Levels 

    /// <summary>
    /// Distance without a landing whiff needed for each sweetness effect; both play together past
    /// 1000.
    /// </summary>
    private float _noWhiffsLevelOneDist = 500;
    private float _noWhiffsLevelTwoDist = 1000;

    private void OnLandingWhiff()
    {
        _distSinceLandingWhiff = 0;
    }

    private void UpdateSweetnessEffects()
    {
        // Play and Stop are called only when the effect's state needs to change.
        if (oSweetLevelOne != null)
        {
            if (!oSweetLevelOne.isPlaying && _distSinceLandingWhiff >= _noWhiffsLevelOneDist)
            {
                oSweetLevelOne.Play();
            }
            else if (oSweetLevelOne.isPlaying && _distSinceLandingWhiff < _noWhiffsLevelOneDist)
            {
                oSweetLevelOne.Stop();
            }
        }

        if (oSweetLevelTwo != null)
        {
            if (!oSweetLevelTwo.isPlaying && _distSinceLandingWhiff >= _noWhiffsLevelTwoDist)
            {
                oSweetLevelTwo.Play();
            }
            else if (oSweetLevelTwo.isPlaying && _distSinceLandingWhiff < _noWhiffsLevelTwoDist)
            {
                oSweetLevelTwo.Stop();
            }
        }
    }

    #endregion

    public void SetForUI(bool forUi)
    {
        // Disabling the component stops Update and LateUpdate, and the kinematic body no longer
        // moves under physics.
        enabled = !forUi;
        GetComponent<AudioSource>().enabled = !forUi;
        GetComponent<SphereCollider>().enabled = !forUi;

        GetComponent<Rigidbody>().isKinematic = forUi;

        oVisuals.ResetVisualDamage();
        oVisuals.ResetVisualUpgrades();

        // Disable Effects
        oHit.gameObject.SetActive(!forUi);
        oDust.gameObject.SetActive(!forUi);
        oWarpfire.gameObject.SetActive(!forUi);
        oSweetLevelOne.gameObject.SetActive(!forUi);
        oSweetLevelTwo.gameObject.SetActive(!forUi);
    }

    public void SetDustColor(Color color)
    {
        // MainModule is a struct that writes through to its particle system, so setting startColor
        // on the local copy takes effect.
        var dustmain = oDust.main;
        dustmain.startColor = color;

        var puffmain = oPuff.main;
        puffmain.startColor = color;
    }
}
