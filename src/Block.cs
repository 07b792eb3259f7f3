using UnityEngine;

public class Block : MonoBehaviour
{
	public float Width;
	public bool RequiresFlat = false;
	public bool RequiresHole = false;

	public float Left { get; set; }

	private void Awake() {}

	// Use this for initialization
	private void Start () {}

	// Update is called once per frame
	private void Update () {}

	public void Randomize( float maxZ )
	{
		Randomizer randomizer = GetComponentInChildren<Randomizer>();
		if( randomizer != null )
			randomizer.Randomize();
	}
}
