/*
 * Snaps each linked tracker to its anchor's world position and rotation whenever UpdatePositions
 * is called, and ends the riders through KillRiders. Every link needs a tracker assigned first,
 * since both loops use it directly.
 */
using UnityEngine;

public class Mount : MonoBehaviour
{
    [System.Serializable]
    public class Link
    {
        public Transform Anchor;
        public GameObject Tracker;
    };

    public Link[] Links;

    public void SetTracker(int index, GameObject tracker)
    {
        // Indices at or past Links.Length are logged and ignored.
        if (index < Links.Length)
            Links[index].Tracker = tracker;
        else
            Debug.LogError("Attempting to set more trackers " + index + " than we have links " + Links.Length);
    }

    public void UpdatePositions()
    {
        for (int i = 0; i < Links.Length; ++i)
        {
            Transform anchor = Links[i].Anchor;

            Links[i].Tracker.transform.position = anchor.position;
            Links[i].Tracker.transform.rotation = anchor.rotation;
        }
    }

    public void KillRiders()
    {
        for (int i = 0; i < Links.Length; ++i)
        {
            // Only the first Enemy found under each tracker is told that the ride ended.
            Enemy e = Links[i].Tracker.GetComponentInChildren<Enemy>();
            if (e != null)
                e.OnStickEnd();
        }
    }
}
