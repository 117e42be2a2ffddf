using UnityEngine;

/// <summary>
/// The coin: placed ahead of the car in a random lane; when the car reaches it in its lane it adds a
/// coin, and picked up or left behind it is placed ahead again.
/// </summary>
public class moveMunt : MonoBehaviour {

	public Transform mainCar;
	public Transform guiObject;
	private bool placed;


	public void setMunt(){
		placed = true;
		transform.position = new Vector3(0.5f+Random.Range(-1,2),transform.position.y,mainCar.position.z+Random.Range(20,40));
	}
	
	// Update is called once per frame
	void Update () {
		if (placed && mainCar.position.z >= transform.position.z){
			if (Mathf.Abs(mainCar.position.x - transform.position.x) < 0.5f){
				guiObject.gameObject.GetComponent<GUIscript>().addMunt();
			}
			setMunt();
		}
	}
}
