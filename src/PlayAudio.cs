/*
 * Starts the AudioSource on this GameObject one second after Start; Update and the constructor do
 * nothing.
 */
using UnityEngine;

public class PlayAudio : MonoBehaviour
{
    public PlayAudio()
    {
    }

    // Use this for initialization
    void Start()
    {
        AudioSource s = GetComponent<AudioSource>();
        s.PlayDelayed(1);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
