/*
 * Recycles an obstacle ahead of the car. Once the car is more than 20 units past it, it jumps to
 * otherBoom plus a random 20 to 39 units on z, or 10 to 19 when stronk is set.
 */
using UnityEngine;

public class moveBoom : MonoBehaviour {

	public Transform otherBoom;
	public Transform car;
	public bool stronk;
	public int richting = 1;
	private int random;


	// Use this for initialization
	void Start () {
		if (stronk){
			// Only stronk obstacles get this one-time push along z, and richting sets its sign.
			gameObject.rigidbody.AddForce(Vector3.forward*60f*richting);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if ((car.position.z - transform.position.z) > 20f) {
			if (!stronk){
				random = Random.Range(20,40);
			}else{
				random = Random.Range(10,20); 
			}
			 
			gameObject.transform.position = new Vector3(otherBoom.transform.position.x,otherBoom.transform.position.y,otherBoom.transform.position.z+random);
		}
	}
}
