/*
 * Hides this whole object at level 0 and shows it at every other level, reapplying the THRUSTER
 * level on reset.
 */
using UnityEngine;

public class ThrusterUpgrade : DoomwheelUpgrade
{
    public override void OnReset()
    {
        SetVisualsForCurrentLevel(UIDoomWheel.Part.THRUSTER);
    }

    public override void SetVisualsForLevel(int level)
    {
        switch (level)
        {
            case 0:
                gameObject.SetActive(false);
                break;
            default:
                gameObject.SetActive(true);
                break;
        }
    }
}
