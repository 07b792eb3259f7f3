using UnityEngine;

public class Triggered : MonoBehaviour
{
	public float	Distance=1.0f;

	// Use this for initialization
	void Start ()
	{
		GetComponent<Animator>().Rebind();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if( Mathf.Abs(transform.position.x - Player.GetInstance().X) < Distance )
		{
			GetComponent<Animator>().SetTrigger("Activate");
		}
	}
}
