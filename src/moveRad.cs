using UnityEngine;

/// <summary>
/// The prize wheel: spins while startMove is set; once it is cleared the wheel slows to a stop and
/// the car under the pointer is the prize, unlocked as "price"+n if it is not owned yet.
/// </summary>
public class moveRad : MonoBehaviour {

	public string[] carNames;
	public bool startMove = true;
	public float speed = 720f;
	private GUIscript gui;


	// Use this for initialization
	void Start () {
		gui = GameObject.FindGameObjectWithTag("gui").GetComponent<GUIscript>();
	}
	
	// Update is called once per frame
	void Update () {
		if (!startMove){
			// The wheel loses 240 degrees per second each second, so it stops 3 seconds after paying.
			speed -= Time.deltaTime*240;
		}
		if (speed > 0){
			transform.Rotate(Vector3.forward*Time.deltaTime*speed);
		}else if (gui.winPrice){
			// Each car has an equal slice of the wheel, car 0 from 0 degrees on.
			int n = (int)(transform.eulerAngles.z/(360f/carNames.Length));
			gui.carName = carNames[n];
			if (n > 0 && PlayerPrefs.GetInt("price"+n) == 0){
				PlayerPrefs.SetInt("price"+n,1);
				gui.nieuw = true;
			}else{
				gui.helaas = true;
			}
			gui.winPrice = false;
		}
	}
}
