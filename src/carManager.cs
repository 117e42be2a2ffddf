using UnityEngine;

/// <summary>
/// The traffic: setSpeed sets the cars driving; each car the player passes scores a point, and once
/// it is 20 units behind it is put ahead again in its own lane.
/// </summary>
public class carManager : MonoBehaviour {

	public Transform[] cars;
	public Transform mainCar;
	public Transform guiObject;
	public float speed = 6f;
	private bool[] passed;


	public void setSpeed(){
		passed = new bool[cars.Length];
		foreach (Transform car in cars){
			car.rigidbody.velocity = new Vector3(0,0,speed);
		}
	}
	
	// Update is called once per frame
	void Update () {
		for (int n = 0; n < cars.Length; n++){
			if (passed != null && !passed[n] && mainCar.position.z > cars[n].position.z){
				passed[n] = true;
				guiObject.gameObject.GetComponent<GUIscript>().minusScore(1);
			}
			if ((mainCar.position.z - cars[n].position.z) > 20f){
				if (passed != null){
					passed[n] = false;
				}
				cars[n].position = new Vector3(cars[n].position.x,cars[n].position.y,mainCar.position.z+Random.Range(40,80));
			}
		}
	}
}
