/*
 * When an object tagged Player enters the trigger, applies Damage to the player singleton and
 * plays Hit if one is set.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
	public bool DestroyOnGround = false;
	public AudioClip Hit;
	public int Damage = 100;

	void Start ()
	{
		
	}

	void Update ()
	{
		
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
			Player.GetInstance().AddDamage(Damage);
			if (Hit != null)
			{
				SoundManager.PlaySfx(Hit, 1f);
			}
		}
	}

}
