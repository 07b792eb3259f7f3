/*
 * Swings a cannon barrel on x between Bottom and Top and shows its fire object while the barrel is
 * near Top. Each time the fire turns on, a random shot sound plays. Without a barrel the fire
 * switches on once, and with neither a sound plays on enable. Every frame the parent is also
 * snapped to the height of the ground or enemy platform below.
 */
using UnityEngine;

public class WarpLightningCannon : MonoBehaviour
{
    public GameObject oCannon;
    public GameObject oFire;
    public AudioClip[] oSFX;
    public bool Loop;
    public float Bottom;

    public float Top = -35;
    public float FireAngleUp = 5;
    public float FireAngleDown = 5;

    public float Duration = 2f;

    private float _target;
    private float _angle;

    void Start()
    {
        OnEnable();
    }

    void OnEnable()
    {
        _target = Top;
        _angle = Bottom;

        if (oCannon == null && oFire == null)
        {
            PlayFireSound();
        }
    }

    protected void Update()
    {
        if (oCannon != null)
        {
            // The full arc divided by Duration; with Bottom 0, Top -35 and Duration 2 this is
            // 17.5.
            float speed = (Bottom - Top) / Duration;
            _angle = Utils.MoveTowardsTarget(_angle, _target, speed, false);
            if (_angle == _target)
            {
                // After reaching Top the barrel always heads back to Bottom. From Bottom it only
                // turns around when Loop is set; otherwise it rests there.
                if (_target == Top)
                {
                    _target = Bottom;
                }
                else if (Loop)
                {
                    _target = Top;
                }
            }

            Vector3 rot = oCannon.transform.localRotation.eulerAngles;
            rot.x = _angle;
            oCannon.transform.localRotation = Quaternion.Euler(rot);
        }

        if (oFire != null)
        {
            if (oCannon != null)
            {
                if (oFire.activeSelf)
                {
                    // Fire goes off above Top + FireAngleDown and on below Top + FireAngleUp. With
                    // both at 5 and Top at -35, it switches at -30 degrees.
                    if (_angle > Top + FireAngleDown)
                    {
                        oFire.SetActive(false);
                    }
                }
                else
                {
                    if (_angle < Top + FireAngleUp)
                    {
                        oFire.SetActive(true);
                        PlayFireSound();
                    }
                }
            }
            else
            {
                if (!oFire.activeSelf)
                {
                    oFire.SetActive(true);
                    PlayFireSound();
                }
            }
        }

        RaycastToGround();
    }

    private void RaycastToGround()
    {
        RaycastHit hit;
        int mask = LayerMask.GetMask(new string[] { "Ground", "EnemyPlatform" });
        if (Physics.Raycast(transform.position + (Vector3.up * 40), -Vector3.up, out hit, 80, mask)) // Our raycast has succeeded
        {
            Vector3 parentPos = transform.parent.transform.position;
            parentPos.y = hit.point.y;
            transform.parent.transform.position = parentPos;
        }
    }

    private void PlayFireSound()
    {
        // Needs at least one clip in oSFX. The integer Random.Range excludes its upper bound, so
        // every clip can be picked.
        SoundManager.PlaySfx(oSFX[Random.Range(0, oSFX.Length)], 0.75f);
    }
}
