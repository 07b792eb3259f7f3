/*
 * Sets how the wheel's rat runners look for an upgrade level. Each level picks a rat material and
 * decides whether spikes show. It also decides whether the rats at indices 2 and 3 grow to full
 * size and sit higher. A reset reapplies the visuals for the current RATS level. SetSpeed forwards
 * the wheel's velocity to every rat's animator.
 */
using UnityEngine;

public class RatsUpgrade : DoomwheelUpgrade
{
    public WheelRat[] oRats;

    public override void OnReset()
    {
        SetVisualsForCurrentLevel(UIDoomWheel.Part.RATS);
    }

    public override void SetVisualsForLevel(int level)
    {
        Material RatMaterial;
        bool spikes;
        bool backParts;

        // Levels 0 to 2 change only the material. Level 3 adds spikes and level 4 adds full-size
        // back rats. Any other value, including negatives and 5 and up, gets the warpstone
        // material with both.
        switch (level)
        {
            case 0:
                RatMaterial = Resources.Load<Material>("RatsBrown");
                spikes = false;
                backParts = false;
                break;
            case 1:
                RatMaterial = Resources.Load<Material>("RatsWhite");
                spikes = false;
                backParts = false;
                break;
            case 2:
                RatMaterial = Resources.Load<Material>("RatsBlack");
                spikes = false;
                backParts = false;
                break;
            case 3:
                RatMaterial = Resources.Load<Material>("RatsBlack");
                spikes = true;
                backParts = false;
                break;
            case 4:
                RatMaterial = Resources.Load<Material>("RatsBlack");
                spikes = true;
                backParts = true;
                break;
            default:
                RatMaterial = Resources.Load<Material>("RatsWarpstone");
                spikes = true;
                backParts = true;
                break;
        }

        for (int i = 0; i < oRats.Length; ++i)
        {
            oRats[i].SetMaterial(RatMaterial);
            oRats[i].SetSpikes(spikes);
        }

        // Below level 4 the rats at indices 2 and 3 are shrunk to 70% and dropped to y -0.75. From
        // level 4 on they are full size at y -0.63. The array must hold at least four rats.
        float backScale = 0.7f;
        float backHeight = -0.75f;

        if (backParts)
        {
            backScale = 1.0f;
            backHeight = -0.63f;
        }

        oRats[2].transform.localScale = Vector3.one * backScale;
        oRats[3].transform.localScale = Vector3.one * backScale;

        Vector3 pos;
        pos = oRats[2].transform.localPosition;
        pos.y = backHeight;
        oRats[2].transform.localPosition = pos;

        pos = oRats[3].transform.localPosition;
        pos.y = backHeight;
        oRats[3].transform.localPosition = pos;
    }

    public void SetSpeed(float velocity)
    {
        for (int i = 0; i < oRats.Length; i++)
        {
            oRats[i].SetSpeed(velocity);
        }
    }
}
