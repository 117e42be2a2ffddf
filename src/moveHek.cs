/*
 * Moves this object 150 to 249 units further along z whenever the car is more than 70 units past
 * it.
 */
using UnityEngine;

public class moveHek : MonoBehaviour {
	public Transform mainCar;

	// Update is called once per frame
	void Update () {
		if ( (mainCar.transform.position.z - gameObject.transform.position.z) > 70){
			transform.position = new Vector3(transform.position.x,transform.position.y,transform.position.z+Random.Range(150,250));
		}
	}
}
