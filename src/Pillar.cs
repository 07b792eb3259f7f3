/*
 * Tips its parent over about the local x axis after a random 0 to 1 s delay from Start, and
 * destroys the whole root object when it touches an Edge-tagged trigger.
 */
using UnityEngine;

public class Pillar : MonoBehaviour {

    private bool falling;
    private bool fallen;

    private float minDelay = 0;
    private float maxDelay = 1;
    private float fallDuration = 0.7f;

    private float fallTime = float.MaxValue;

	private void Start () {
        falling = false;
        fallen = false;
        fallTime = Time.time + Random.Range(minDelay, maxDelay);
	}

    private void Update(){
        if (falling){
           
            Vector3 rot = transform.parent.localRotation.eulerAngles;
            // eulerAngles reports x in 0..360, so values above 180 are mapped negative (350
            // becomes -10) to let the angle keep decreasing toward -90; with fallDuration 0.7 it
            // drops about 129 degrees per second.
            float angle = rot.x > 180f ? rot.x - 360f : rot.x;
            angle += (-90f / fallDuration) * Time.deltaTime;

            if(angle <= -90){
                angle = -90;
                falling = false;
                fallen = true;
            }

            rot.x = angle;
            transform.parent.localRotation = Quaternion.Euler(rot);
        }else if(!fallen){
            if(Time.time > fallTime){
                falling = true;
                fallTime = float.MaxValue;
            }
        }
    }

    private void OnTriggerEnter(Collider other){
        
        if(other.tag == "Edge"){
            Destroy(transform.root.gameObject);
        }else if(other.tag == "Player"){
        }
    }
}
