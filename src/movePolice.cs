using UnityEngine;

/// <summary>
/// The police car: once the run starts it follows the car from behind at afstand units.
/// </summary>
public class movePolice : MonoBehaviour {

	public Transform mainCar;
	public bool canStart;
	public float afstand = 6f;

	// Update is called once per frame
	void Update () {
		if (canStart){
			transform.position = new Vector3(mainCar.position.x,transform.position.y,mainCar.position.z-afstand);
		}
	}
}
