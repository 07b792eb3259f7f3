using UnityEngine;

/// <summary>
/// Enemy base class. 
/// </summary>

public class Enemy : MonoBehaviour
{
    protected enum State
    {
        NONE = 0,
        IDLE = 1,
        STICK = 2,
        THROWN = 3,
        LAND = 4,
        BOUNCE = 5,
        SKID = 6,
        JUMP = 7,

        MAX
    };

    public static float
            AngularVelocityMin = 360,       // hit the surface at this velocity for a normal throw
            AngularVelocityMax = 1080;      // hit the surface at this velocity for a full swing

    public static Vector3
            Gravity = new Vector3(0, -30, 0),       // gravity to apply
           HitCurveRel = new Vector3(5, 25, 0),
            KillCurve = new Vector3(35, 20, 0),
            JuggleCurveRel = new Vector3(0, 25, 0),
            BounceCurve = new Vector3(10, 10, 0);       // velocity when player is off-screen (immediate kill)

    public static float
            DepthVelocity = 3.0f;       // velocity in the z component when HP drops to zero


    protected State
        _state;     // current state (enemy is still, or enemy is flying )

    public int 
        HP = 1,     // hit points, usually 1
        Damage,
        Score;      // standard score given when killed

    public AudioPool
        oHitPool, 
        oDeadPool;

    public AudioPool
        oBouncePool;

    public float
        ImpactShakeDuration,        // for camera shake
        ImpactShakeIntensity;

    [Tooltip("Rotate around Y when dead (flyers) or around Z (humanoids)")]
    public bool
       RotateAroundY;              // option for the axis when flying

    public bool 
        IsRaycastToGround = true,      // if TRUE, do a raycast to ground
        CollideWithEnemy = true;       // if FALSE, do not use "OnWheelSmash" when colliding with another enemy

    public AnimationCurve
        AngularVelocityWhenHit = AnimationCurve.EaseInOut(0, AngularVelocityMin, 1, AngularVelocityMax);   // for each piece

    public bool
        MirrorAllowed = true;       // if FALSE, the character should never be mirrored on local Z

    public float
        GameScaleVariance = 0.05f;       // 0 = no variance, 1 = 100% variance (from 0x..2x)

    public ParticleSystem[]
        oLandFX,        // VFX that plays while skidding after a landing
        oOptionalFX;

    protected Animator
        _animator;          // will probably always exist

	// ================================= PUBLIC ==================================

    protected State CurrentState { get { return _state; } }

    public Vector3 velocity { get { return _velocity; } }

    /// <summary>
    /// Called after Awake but before Update. 
    /// </summary>
    protected virtual void Start()
    {
        _state = State.IDLE;

        _velocity = Vector3.zero;

        _animator = GetComponentInChildren<Animator>();

        _icon = Utils.FindChild(transform.parent, "Icon");

        _shadow = Utils.FindChild(transform.parent, "Shadow");

        if (_shadow == null)
        {
            Debug.LogWarning("Unable to find Shadow quad for enemy " + transform.parent.name);
        }

        // check for frontend
        bool
            frontend = true;

        _inGame = false;

        if (UIController.GetInstance() != null)
        {
            frontend = false;

            if (!UIController.GetInstance().InFrontend())
            {
                _inGame = true;
            }
        }

        StopLandFX();

        FindOptionalBehaviors();

        StartOptionalBehaviors();

        ResetOptionalBehaviors();

        if (_inGame || frontend)
        {
            RandomizeCharacter();
        }
        else
        {
            SetForUI();
        }
    }

    /// <summary>
    /// Called after Start and before LateUpdate to update any logic
    /// </summary>
    protected virtual void Update()
    {
        if (_state == State.STICK)
        {
            // hold the object against the wheel while time remains
            transform.parent.position = stickOrigin.position + stickOffset;

            stickOffset.x -= stickSlide;

            if (Time.time >= stickTimeEnd)
            {
                OnStickEnd();
            }
        }
        else if (_state == State.THROWN)
        {
            if (_icon != null)
            {
                _icon.SetActive(false);
            }

            MoveAlongCurve();

            SpinInTheAir();
        }
        else if (_state == State.LAND)
        {
            // a dead enemy that collides with the ground will slide no matter where the object is pointed
            // a live enemy will bounce if is non-vertical (it flips)
            if (IsAlive())
            {
                // get angle that the object hit the ground
                float
                    hitAngle = transform.rotation.eulerAngles.z;

                if (hitAngle < -180)
                {
                    // wrap 0 to 180
                    hitAngle += 360;
                }
                else if (hitAngle > 180)
                {
                    // wrap 180 to 360
                    hitAngle -= 360;
                }

                if (hitAngle < -180 || hitAngle > 180)
                {
                    Debug.LogError("Angle remapping does not work!");
                }

                if (Mathf.Abs(hitAngle) > 140)
                {
                    _state = State.BOUNCE;

                    // bounce back at an angle, dampen motion
                    _velocity.x *= 0.5f;
                    _velocity.y = Mathf.Abs(_velocity.y * 0.5f);
                }
                else
                {
                    _state = State.SKID;
                
                    // skid along--orient to 0 and slide, apply air friction
                    if (_animator != null)
                    {
                        _animator.SetTrigger("Land");
                    }

                    StartLandFX();
                }

                // play bounce sound
                if (oBouncePool != null)
                {
                    oBouncePool.PlayRandomClip(1.0f);
                }
            }
            else
            {
                // restore curve to near normal, fire trail effects
                Vector3
                    killCurve = KillCurve;

                killCurve.y *= 0.5f;
                killCurve.z = _velocity.z * 2.0f;

                _velocity = killCurve;

                _state = State.THROWN;
            }
        }
        else if (_state == State.BOUNCE)
        {
            MoveAlongCurve();

            RotateToZero();
        }
        else if (_state == State.SKID)
        {
            RotateToZero();

            SkidToAHalt();

            // reactivate the icon
            if (_icon != null)
            {
                _icon.SetActive(true);
            }
        }

        UpdateOptionalBehaviors();
    }

    private void LateUpdate()
    {
        if (_state == State.IDLE || _state == State.LAND || _state == State.SKID)
        {
            RaycastToGround(!IsRaycastToGround);
        }
        else
        {
            RaycastToGround(true);
        }
        
        LateUpdateOptionalBehaviors();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            OnWheelSmash(other.transform, true);
        }
        else if (other.tag == "Ground")
        {
            // if result of OnWheelSmash, update properly - angle and stop if flat
            if (_state == State.THROWN || _state == State.BOUNCE)
            {
                _state = State.LAND;

                RaycastToGround(false);
            }
        }
        else if (other.tag.StartsWith("Enemy"))
        {
            bool
                collide = true;

            if (tag == "EnemyMount" && other.tag == "EnemyRider")
            {
                collide = false;
            }
            else if (tag == "EnemyRider" && other.tag == "EnemyMount")
            {
                collide = false;
            }
            else if (tag == "EnemyRider" && other.tag == "EnemyRider")
            {
                // ignore knight to knight collision
                collide = false;
            }

            if (!CollideWithEnemy)
            {
                collide = false;
            }
            else
            {
                // if the other enemy does not collide with us, don't collide with it!
                Enemy
                    otherEnemy = other.GetComponent<Enemy>();

                if (otherEnemy != null && !otherEnemy.CollideWithEnemy)
                {
                    collide = false;
                }

                // if the other enemy has a lower score, let it collide into this thing...
                if (otherEnemy != null && Score > otherEnemy.Score)
                {
                    collide = false;
                }
            }

            if (collide)
            {
                // let the hit logic take much of this over
                OnWheelSmash(other.transform, false);
            }
        }
    }

    // ================================ PROTECTED ================================

    // raycast to ground from current position
    private void RaycastToGround(bool shadowOnly)
    {
        int
                mask = LayerMask.GetMask("Ground", "EnemyPlatform");

        if (_flyer != null || _cavalry != null)
        {
            mask = LayerMask.GetMask("Ground");
        }
        else if (_curHP < HP)
        {
            mask = LayerMask.GetMask("Ground");
        }
        
        _raycastHit = Physics.Raycast(transform.position + Vector3.up * 20.0f, Vector3.down, out _hitInfo, 40.0f, mask);

        if (_raycastHit)
        {
            // snap icon to ground, shadow projector will dial back above ground
            if (!shadowOnly)
            {
                Vector3
                    pos = transform.parent.transform.position;

                pos.y = _hitInfo.point.y;

                transform.parent.transform.position = pos;
            }

            if ( _shadow != null )
            {
                _shadow.SetActive(true);

                _raycastHitPoint = _hitInfo.point + _hitInfo.normal * 0.01f;

                _shadow.transform.position = _raycastHitPoint;

                if (transform.parent.transform.localScale.z < 0)
                {
                    _shadow.transform.rotation = Quaternion.LookRotation(_hitInfo.normal, Vector3.back);
                }
                else
                {
                    _shadow.transform.rotation = Quaternion.LookRotation(-_hitInfo.normal, Vector3.forward);
                }
            }
        }
        else if (_shadow != null)
        {
            _shadow.SetActive(false);
        }
    }

    private void MoveAlongCurve()
    {
        Vector3
            pos = transform.parent.transform.position;

        // apply velocity
        pos += _velocity * Time.deltaTime;

        transform.parent.transform.position = pos;

        // apply gravity
        _velocity += Gravity * Time.deltaTime;
    }

    private void SpinInTheAir()
    {
        Vector3
            angles = transform.rotation.eulerAngles;

        if (RotateAroundY)
        {
            angles.y -= _angularVelocity * Time.deltaTime;
        }
        else
        {
            angles.z -= _angularVelocity * Time.deltaTime;
        }

        transform.rotation = Quaternion.Euler(angles);
    }

    private void RotateToZero( bool force = false )
    {
        float
            rot = 1440.0f;      // degrees per second

        Vector3
            euler = transform.rotation.eulerAngles;

        if (euler.z > 180.0f)
        {
            euler.z -= 360.0f;
        }

        if (force)
        {
            euler.z = 0;
        }
        else if (euler.z > 0)
        {
            euler.z -= rot * Time.deltaTime;

            if (euler.z < 0)
            {
                euler.z = 0;
            }
        }
        else if (euler.z < 0)
        {
            euler.z += rot * Time.deltaTime;

            if (euler.z > 0)
            {
                euler.z = 0;
            }
        }

        transform.rotation = Quaternion.Euler(euler);
    }

    private void SkidToAHalt()
    {
        _velocity.y = 0;

        Vector3
            pos = transform.parent.transform.position;

        // apply velocity
        pos += _velocity * Time.deltaTime;

        transform.parent.transform.position = pos;

        // skid on the ground until skidding is done (or player is off screen)
        _velocity.x -= 1;

        if (_velocity.x < 0)
        {
            RotateToZero(true);

            _velocity.x = 0;

            _state = State.IDLE;

            StopLandFX();
        }
    }

    public virtual void OnStickEnd()
    {
        // check for hit points first
        bool
            alive = _curHP > 0;

        _curHP = Mathf.Max(_curHP - 1, 0);

        Vector3
            playerVelocity = new Vector3(Player.GetInstance().GetCurrentVelocity(), 0, 0);

        // mop up the particles
        StopLandFX();

        // enter the THROWN state to continue to fly offscreen
        _state = State.THROWN;

        bool
            flyAtCamera = false;        // default is FALSE

        if (_curHP > 0)
        {
            // keep going
            if (Player.GetInstance().IsJumping())
            {
                _velocity = playerVelocity + JuggleCurveRel;
            }
            else
            {
                _velocity = playerVelocity + HitCurveRel;
            }

            RandomizeAngularVelocity();
        }
        else
        {
            float
                depthVelocity = _velocity.z;

            RandomizeAngularVelocity();

            flyAtCamera = UnityEngine.Random.value <= _towardCameraPct;

            if (flyAtCamera)
            {
                _velocity = FlyAtCamera();
            }
            else
            {
                _velocity = KillCurve;

                // add variance
                _velocity *= UnityEngine.Random.Range(0.7f, 1.0f);

                // compensate for velocity in x
                _velocity.x += Player.GetInstance().GetCurrentVelocity() - Player.GetInstance().MinVelocity;
            }

            if (alive)
            {
                if (!flyAtCamera)
                {
                    // use the killing velocity, but with a little randomness mixed in
                    _velocity.z = DepthVelocity;
                    if (UnityEngine.Random.value > 0.5f)
                    {
                        _velocity.z = -DepthVelocity;
                    }
                }
            }
            else
            {
                // keep velocity that this thing was thrown at
                _velocity.z = depthVelocity;
            }

            if (alive)
            {
                // play sound ONLY if other enemy was not killed recently
                if (oDeadPool != null && Time.time > _lastDeathYell + deathYellDelay)
                {
                    oDeadPool.PlayRandomClip(1.0f);

                    _lastDeathYell = Time.time;
                }

                Player.GetInstance().AddScore(Score);

                UIController.GetInstance().HUD.SetScoreBubble(gameObject, Score);

                if (GetComponent<ThingTracker>() != null)
                {
                    GameLogic.GetInstance().RecordKill(GetComponent<ThingTracker>().ThingID);
                }
            }
        }

        if (oHitPool != null)
        {
            oHitPool.PlayRandomClip(1.0f);
        }

        if (_animator != null)
        {
            _animator.SetTrigger("Death");
        }

        if (_mount != null)
        {
            _mount.KillRiders();
        }
    }

    public virtual void OnLightning()
    {
        // just stick it to the wheel
        OnStickEnd();
    }

    // compute velocity to land this object in the far distance
    private Vector3 FlyAtCamera()
    {
        float
            duration = 1.5f;        // this is the time it should take

        // get farthest point from camera you want to hit
        Vector3
            offset = UnityEngine.Camera.main.transform.forward;

        offset.Scale(new Vector3(duration, duration, duration));

        Vector3
            camPos = UnityEngine.Camera.main.transform.position,
            end = camPos + offset;

        duration = Random.Range(0.5f, 1.5f);
        float
            axisVelocity = Player.GetInstance().GetCurrentVelocity() - (Player.GetInstance().X - end.x) / duration,
            depthVelocity = (end.z - transform.position.z) / duration,
            yDistance = end.y - transform.position.y,
            yGravity = Gravity.y,
            yVelocity = yDistance / duration - 0.5f * (yGravity * duration);

        Vector3
            velocity = new Vector3(axisVelocity, yVelocity, depthVelocity);

        return velocity;
    }

    private void RandomizeAngularVelocity()
    {
        _angularVelocity = AngularVelocityWhenHit.Evaluate(Random.value);
    }

    protected virtual void OnEnable()
    {
        if (_icon != null)
        {
            _icon.SetActive(true);
        }

        _curHP = Mathf.Max(HP, 1);

        _state = State.IDLE;

        StopLandFX();

        transform.localRotation = Quaternion.identity;

        if (EnemyManager.GetInstance() != null)
        {
            EnemyManager.GetInstance().Register(this);
        }

        ResetOptionalBehaviors();
    }

    protected virtual void OnDisable()
    {
        StopLandFX();

        DisableOptionalBehaviors();

        if (EnemyManager.GetInstance() != null)
        {
            EnemyManager.GetInstance().Unregister(this);
        }
    }

    // ensure evenly mixed arrangement
    private void RandomizeCharacter()
    {
        if (_animator != null)
        {
            _animator.speed = Random.Range(0.8f, 1.5f);
        }

        Vector3
            scale = Vector3.one * Random.Range(1.0f - GameScaleVariance, 1.0f + GameScaleVariance);

        if (Random.value > 0.5f && MirrorAllowed)
        {
            scale.z = -scale.z;
        }

        transform.parent.transform.localScale = scale;
    }

    public bool IsAlive()
    {
        return _curHP > 0;
    }

    public bool IsIdle()
    {
        return _state == State.IDLE;
    }

	// ================================= PRIVATE =================================

    private void SetForUI()
    {
        // disable certain features that are being attached in the frontend
        if (_icon != null)
        {
            _icon.SetActive(false);
        }

        TrailRenderer[]
            paths = GetComponentsInChildren<TrailRenderer>();

        for (int i = 0; i < paths.Length; i++)
        {
            paths[i].gameObject.SetActive(false);
        }

        DespawnDistance
            despawn = transform.parent.GetComponent<DespawnDistance>();

        despawn.enabled = false;

        // disable optional behaviors e.g. Cavalry, Jumper because the player is completely motionless
        DisableOptionalBehaviors();

        // clear optional FX
        for (int i = 0; i < oOptionalFX.Length; i++)
        {
            oOptionalFX[i].gameObject.SetActive(false);
        }
    }

    private void StartLandFX()
    {
        if (oLandFX != null)
        {
            for (int i = 0; i < oLandFX.Length; i++)
            {
                oLandFX[i].Play();
            }
        }
    }

    private void StopLandFX()
    {
        if (oLandFX != null)
        {
            for (int i = 0; i < oLandFX.Length; i++)
            {
                oLandFX[i].Stop();
            }
        }
    }

    private void FindOptionalBehaviors()
    {
        _cavalry = GetComponent<Cavalry>();

        _mount = GetComponent<Mount>();

        _flyer = GetComponent<Flyer>();

        if (_flyer != null && _flyer.KeepDistanceFromGround)
        {
            IsRaycastToGround = true;
        }

        _jumper = GetComponent<Jumper>();

        _flamethrower = GetComponent<FlameThrower>();

        if (_flamethrower != null)
        {
            MirrorAllowed = false;
        }
    }

    private void StartOptionalBehaviors()
    {
        if (_flamethrower != null)
        {
            _flamethrower.Initialize();
        }
    }

    private void DisableOptionalBehaviors()
    {
        if (_flamethrower != null)
        {
            _flamethrower.Disable();
        }
    }

    private void ResetOptionalBehaviors()
    {
        if (_flyer != null)
        {
            _flyer.Prime();
        }

        if (_cavalry != null)
        {
            _cavalry.Prime();

            if (_inGame && _animator != null)
            {
                _animator.SetTrigger("Run");
            }
        }
    }

    private void UpdateOptionalBehaviors()
    {
        if (_jumper != null && _inGame)
        {
            if (_state == State.IDLE)
            {
                // test frame for jump trigger
                float
                    distance = transform.position.x - Player.GetInstance().transform.position.x;
    
                if (distance < _jumper.TriggerDistance)
                {
                    _jumper.Jump();

                    _state = State.JUMP;
                }
            }

            if (_state == State.JUMP)
            {
                Vector3
                    pos = transform.parent.transform.position;

                _jumper.UpdatePosition(ref pos);

                transform.parent.transform.position = pos;
            }
        }
        if (_flamethrower != null && _inGame)
        {
            if (_state == State.IDLE)
            {
                string
                    trigger = _flamethrower.CheckFire();

                if (_animator != null)
                {
                    if (trigger != null)
                    {
                        _animator.SetTrigger(trigger);
                    }
                }
            }
            else
            {
                // prevent fire from lingering
                _flamethrower.StopFire();
            }
        }
    }

    private void LateUpdateOptionalBehaviors()
    {
        if (_cavalry != null && _inGame && _state == State.IDLE)
        {
            Vector3
                pos = transform.parent.transform.position;

            _cavalry.UpdatePosition(ref pos);

            transform.parent.transform.position = pos;
        }

        if (_flyer != null && _inGame && _state == State.IDLE)
        {
            Vector3
                pos = transform.parent.transform.position;

            _flyer.UpdatePosition(ref pos);

            transform.parent.transform.position = pos;

            if (_raycastHit && _shadow != null)
            {
                _shadow.transform.position = _raycastHitPoint;
            }
        }

        if (_mount != null && _state == State.IDLE)
        {
            _mount.UpdatePositions();
        }
    }

 
    public virtual void OnWheelSmash(Transform smasher, bool player)
    {
        if (player)
        {
            Player.GetInstance().AddDamage(Damage);
        }

        _state = State.STICK;

        stickTimeEnd = Time.time;

        stickOrigin = smasher;

        stickOffset = transform.parent.position - smasher.position;

        // do a camera shake
        GameLogic.GetInstance().GameCamera.CameraShake(ImpactShakeDuration, ImpactShakeIntensity);

        // trigger a "hit" impact VFX
        if (!string.IsNullOrEmpty(ImpactVFX))
        {
            GameObject
                newVFX = MainObjectPool.GetInstance().GetObjectForType(ImpactVFX, false);

            Vector3
                vfxPos = transform.position;

            vfxPos.z -= 0.5f;

            newVFX.transform.position = vfxPos;

            newVFX.transform.parent = smasher;

            VFXUtils.PlayVFX(newVFX);
        }
    }

    private const float
        _towardCameraPct = 0.1f;        // probability the enemy will pop up toward the camera

    private const float
        deathYellDelay = 0.25f;

    private static float
        _lastDeathYell;

    private const float
        stickLength = 0.0f,
        stickSlide = 0.1f;

    private float
        stickTimeEnd;

    private Transform
        stickOrigin;

    private Vector3
        stickOffset;

    protected int
        _curHP;

    protected Vector3
        _velocity;

    protected float
        _angularVelocity;
 
    private GameObject
            _shadow,
            _icon;

    private bool 
        _raycastHit;

    private Vector3
        _raycastHitPoint;

    private RaycastHit
            _hitInfo;

    private Cavalry
        _cavalry;

    private Mount
        _mount;

    private Flyer
        _flyer;

    private Jumper
        _jumper;

    private FlameThrower
        _flamethrower;

    private string
        ImpactVFX = "Impact-orange";

    // does the enemy start in the game (TRUE) or is it pre-game (FALSE)?
    private bool
        _inGame = true;
}
