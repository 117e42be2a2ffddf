/*
 * Spawns the ad and billing prefabs at scene start, unless an object with the matching tag already
 * exists.
 */
using UnityEngine;

public class admobCreator : MonoBehaviour {
	
	public Transform admob;
	public Transform unibill;
	
	void Start(){
		if (!GameObject.FindGameObjectWithTag("admob")){
			Instantiate(admob);
		}
		
		if (!GameObject.FindGameObjectWithTag("unibill")){
			Instantiate(unibill);
		}
	}
}
