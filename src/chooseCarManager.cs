using UnityEngine;

/// <summary>
/// The car chooser: swipes move between the cars; an owned car becomes the next run's car, a locked
/// one shows its price button until it is bought.
/// </summary>
public class chooseCarManager : MonoBehaviour {

	public string[] carNames;
	private int n;
	private Vector2 fp;
	private bool canSwipe;
	private GUIscript gui;
	private IAPscript iap;


	// Use this for initialization
	void Start () {
		gui = GameObject.FindGameObjectWithTag("gui").GetComponent<GUIscript>();
		iap = GameObject.FindGameObjectWithTag("unibill").GetComponent<IAPscript>();
		n = PlayerPrefs.GetInt("chooseCar");
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.touchCount > 0){
			Touch currentTouch = Input.GetTouch(0);
			if (currentTouch.phase == TouchPhase.Began){
				fp = currentTouch.position;
				canSwipe = true;
			}
			// A swipe to the left shows the next car, one to the right the car before.
			if (currentTouch.phase == TouchPhase.Moved && canSwipe){
				if (fp.x - currentTouch.position.x > Screen.height/14){
					n = (n+1)%carNames.Length;
					canSwipe = false;
				}
				if (fp.x - currentTouch.position.x < -Screen.height/14){
					n = (n+carNames.Length-1)%carNames.Length;
					canSwipe = false;
				}
			}
		}

		// Car 0 is free; car n is owned once "price"+n is 1, bought or won.
		bool owned = n == 0 || PlayerPrefs.GetInt("price"+n) == 1;
		gui.carName = carNames[n];
		gui.hideChooseCarButton = !owned;
		iap.tekoop = !owned;
		if (owned){
			PlayerPrefs.SetInt("chooseCar",n);
		}else{
			iap.item = n-1;
		}
	}

	void OnDestroy () {
		iap.tekoop = false;
	}
}
