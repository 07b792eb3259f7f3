/*
 * An enemy that can shatter. Start records the rest pose of every rigidbody under Destroyed, and
 * Reset restores that pose, shows the intact model and rolls whether this instance will shatter.
 * When a stick ends, a shattering skeleton leaves the thrown state and, at zero HP, Destroy swaps
 * in the pieces and flings them.
 */
using UnityEngine;

public class Skeleton : Enemy
{
	public GameObject Intact;
	public GameObject Destroyed;

	private Vector3[] savedPositions;
	private Quaternion[] savedRotations;

	protected bool isDestroyed = false;
	protected bool isStarted = false;

	private bool isExplodey = false;


	protected override void Start()
	{
		base.Start();
		Destroyed.gameObject.SetActive(true);
		var bodies = Destroyed.GetComponentsInChildren<Rigidbody>(true);
		savedPositions = new Vector3[bodies.Length];
		savedRotations = new Quaternion[bodies.Length];
		// Poses are stored by index, so Reset relies on finding the same bodies in the same order.
		for (var b = 0; b < bodies.Length; ++b)
		{
			savedPositions[b] = bodies[b].transform.localPosition;
			savedRotations[b] = bodies[b].transform.localRotation;
		}

		isStarted = true;
		Reset();
	}

	protected override void OnEnable()
	{
		Reset();
		base.OnEnable();
	}

	protected virtual void Reset()
	{
		// OnEnable can run before Start; with no saved poses yet the reset is skipped, and Start
		// calls it once the poses exist.
		if (!isStarted)
		{
			return;
		}
		var bodies = Destroyed.GetComponentsInChildren<Rigidbody>(true);
		for (var b = 0; b < bodies.Length; ++b)
		{
			bodies[b].isKinematic = true;
			if (bodies[b] == null)
			{
				Debug.Log("Bodies is null");
			}
			if (bodies[b].transform == null)
			{
				Debug.Log("Bodies transform is null");
			}
			if (savedPositions == null)
			{
				Debug.Log("saved positions is null");
			}
			if (savedRotations == null)
			{
				Debug.Log("saved rotations is null");
			}
			bodies[b].transform.localPosition = savedPositions[b];
			bodies[b].transform.localRotation = savedRotations[b];
		}
		if (Intact != null)
		{
			Intact.SetActive(true);
		}
		if (Destroyed != null)
		{
			Destroyed.SetActive(false);
		}
		isDestroyed = false;

		// On average, half of all resets make this skeleton shatter when its stick ends.
		isExplodey = Random.value > .5f;
	}

	public override void OnStickEnd()
	{
		base.OnStickEnd();
		if (isExplodey)
		{
			if (CurrentState == State.THROWN)
			{
				_state = State.NONE;
			}

			if (_curHP == 0 && !isDestroyed)
			{
				Destroy();
			}
		}
	}

	protected virtual void Destroy()
	{
		if (Intact != null)
		{
			Intact.SetActive(false);
		}
		if (Destroyed != null)
		{
			Destroyed.SetActive(true);
		}

		var bodies = Destroyed.GetComponentsInChildren<Rigidbody>(true);
		for (var b = 0; b < bodies.Length; ++b)
		{
			bodies[b].isKinematic = false;
			// Each piece launches 15 to 50 toward +x and 10 to 35 up, with a fixed torque about z.
			bodies[b].velocity = Vector3.right * Random.Range(15f, 50f);
			bodies[b].velocity += Vector3.up * Random.Range(10f, 35f);
			bodies[b].AddTorque(new Vector3(0, 0, -100));
		}

		isDestroyed = true;
	}
}
