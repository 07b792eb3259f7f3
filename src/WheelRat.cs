/*
 * Rat visual that applies one material to both body and spikes and toggles the spikes. It drives
 * the animator's WheelSpeed at a quarter of the velocity, so 20 becomes 5. Start must run before
 * SetSpeed.
 */
using UnityEngine;

public class WheelRat : MonoBehaviour
{
    public Renderer oBody;
    public Renderer oSpikes;

    private Animator _animator;

	void Start()
    {

        _animator = GetComponent<Animator>();
	}

    public void SetSpikes(bool on)
    {
        oSpikes.gameObject.SetActive(on);
    }

    public void SetMaterial(Material mat)
    {
        oBody.material = mat;
        oSpikes.material = mat;
    }

    public void SetSpeed(float velocity)
    {
        _animator.SetFloat("WheelSpeed", velocity*0.25f);
    }
}
