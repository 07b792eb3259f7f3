/*
 * Holds gear and piston references, a Duration and an opening flag that Update checks each frame.
 */
using UnityEngine;

public class Pistons : MonoBehaviour {

    public GameObject oTopGear;
    public GameObject oBottomGear;

    public GameObject[] oPistons;
    public float Duration = 1;

    private bool _isOpening = true;

    private void Start () {
		
	}
	
	private void Update () {
		if(_isOpening)
        {

        }
	}
}
