/*
 * Drives the player car. Start spawns the chosen car prefab and finds its tagged parts. While af
 * is false, Update holds the forward speed, steers toward the current lane and reads swipes for
 * lane change, braking and boost. Collisions or leaving the road set a crash flag and call setAf,
 * which ends steering. Speed then decays, the flags spin the car, and after 2 seconds GUIscript is
 * told.
 */
using UnityEngine;

public class moveCar : MonoBehaviour {
	private Transform mainCar;
	public Transform[] prefabCar;
	public Texture blackTex;
	public Transform carMesh;
	/// <summary>
	/// fp and lp are the start and latest position of the current touch.
	/// </summary>
	private Vector2 fp;
	private Vector2 lp;
	private int i;
	private int X;
	private int Y;
	public bool canMove = true;
	/// <summary>
	/// Allows one action per touch; it is reset only when a new touch begins.
	/// </summary>
	private bool canSwipe;
	private bool brake;
	/// <summary>
	/// Stays false until the first upward swipe calls startPlay. Left, right and down swipes need
	/// it to be true.
	/// </summary>
	private bool start;
	public bool af;
	public bool boom;
	public bool boomLinks;
	public bool boomRechts;
	public bool car;
	public bool carRechts;
	public bool carLinks;
	public bool water;
	public bool trein;
	public Transform carHit;
	public Transform muntObject;
	public Transform camm;
	public Transform explosion;
	public Transform carMan;
	public Transform guiObject;
	public string lastVeeg = "links";
	public string veeg;
	public Transform hand;
	public Transform police;
	public Transform trail1;
	public Transform trail2;
	public Transform waterSplash;
	public Transform waterDist;
	public Transform rook;

	public Transform grass1;
	public Transform grass2;

	public float speed = 12f;
	public float hitSideSpeed = 8f;
	public float brakeSpeed = 5;
	public float brakePower;
	public float maxSpeed = 12;

	/// <summary>
	/// Sign of the roll once the car is in water; it becomes -1 after leaving past the left edge.
	/// </summary>
	int side = 1;
	
	public float smoothTime = 0.3F;
	public Vector3 velocity = Vector3.zero;
	public Vector3 velocity2 = Vector3.zero;
	
	public int lane;
	
	private Vector3 targetPosition;
	
	public Transform gaz1;
	public Transform gaz2;

	/// <summary>
	/// kantel feeds the pitch as -(speed - kantel)/2. At speed 13 and kantel 11 that is -1 degree.
	/// </summary>
	float kantel = 11;
	float kantelTarget = 11;
	void Awake(){
		Application.targetFrameRate = 60;
	}

	// Use this for initialization
	void Start () {
		// Prefab index comes from "chooseCar" in PlayerPrefs. The prefab must carry objects tagged
		// camMesh, carMesh, gaz1 and gaz2, or the lookups below throw.
		Instantiate(prefabCar[PlayerPrefs.GetInt("chooseCar")],new Vector3(gameObject.transform.position.x-0.085f,
		                                                                   gameObject.transform.position.y+1.1f,
		                                                                   gameObject.transform.position.z-0.085f),Quaternion.identity);

		mainCar = GameObject.FindGameObjectWithTag("camMesh").transform;
		mainCar.parent = gameObject.transform;
		carMesh = GameObject.FindGameObjectWithTag("carMesh").transform;
		gaz1 = GameObject.FindGameObjectWithTag ("gaz1").transform;
		gaz2 = GameObject.FindGameObjectWithTag ("gaz2").transform;
		// 0.5 is the x of lane 0.
		targetPosition.x = 0.5f;
		X = Screen.width;
		Y = Screen.height;	
	}
	
	// Update is called once per frame
	void Update () {
		// Engine pitch scales with speed: 12 gives 1.0 and 16 gives about 1.33.
		mainCar.audio.pitch = speed/12f;

		if (!water){
			// Crossing x 2.2 or -6.4 ends the run in water, with gravity on and all constraints
			// freed. Only the right side plays the splash.
			if (gameObject.transform.position.x > 2.2){
				setAf ();
				water = true;
				transform.rigidbody.useGravity = true;
				transform.rigidbody.constraints = RigidbodyConstraints.None;
				waterSplash.gameObject.GetComponent<ParticleSystem>().Play();
				waterSplash.audio.Play();
				waterDist.transform.position = new Vector3(3.6f,0.2f,gameObject.transform.position.z+5);

			}else if (gameObject.transform.position.x < -6.4){
				setAf ();
				water = true;
				side = -1;
				transform.rigidbody.useGravity = true;
				transform.rigidbody.constraints = RigidbodyConstraints.None;
			}
		}


		if (!af){
			// Velocity is forced to pure z every frame, and sideways motion comes only from
			// SmoothDamp on the position.
			gameObject.rigidbody.velocity = new Vector3 (0, 0, speed);
			
			// Lane is not bounded here. Lane 2 targets x 2.5, which passes 2.2, and lane -7
			// targets -6.5, which passes -6.4; both lead into the water branch above.
			targetPosition.x = 0.5f+lane;
			targetPosition.y = 0.02f;
			targetPosition.z = gameObject.transform.position.z;
			
			transform.position = Vector3.SmoothDamp(transform.position, targetPosition, ref velocity, smoothTime);
			transform.eulerAngles =  new Vector3(-1*(speed-kantel)/2,velocity.x,velocity.x/2);
			if ( brake){
				speed = Mathf.Lerp (speed,brakeSpeed,brakePower*Time.deltaTime);
				// Once speed is within 1 of brakeSpeed, the trails and brake audio stop and the
				// pitch target drops.
				if ( speed < brakeSpeed+1){

					
					trail1.gameObject.GetComponent<ParticleSystem> ().Stop();
					trail2.gameObject.GetComponent<ParticleSystem> ().Stop();
					audio.Stop();
					kantelTarget = brakeSpeed;
				}
			}else{
				speed = Mathf.Lerp (speed,maxSpeed,brakePower*Time.deltaTime);
				kantelTarget = 11;
			}
			kantel = Mathf.Lerp (kantel,kantelTarget,brakePower*Time.deltaTime);
			
			if (Input.touchCount > 0){
				// i is never assigned in this class, so this is always the first touch.
				Touch currentTouch = Input.GetTouch(i);
				if (currentTouch.phase == TouchPhase.Began) {
					fp = currentTouch.position;
					lp = currentTouch.position;
					canSwipe = true;
				}
				
				if (currentTouch.phase == TouchPhase.Moved && canMove) {
					lp = currentTouch.position;
					// The swipe threshold is Y/14 pixels; a 1280-high screen gives 91.
					if (fp.x - lp.x > Y/14 && canSwipe == true && start ) {
						lane -= 1;
						canSwipe = false;
						veeg = "links";
					}
					if (fp.x - lp.x < -Y/14 && canSwipe == true && start ) {
						lane += 1;
						canSwipe = false;
						veeg = "rechts";
					}
					// fp.y - lp.y is positive when the finger moves down, which brakes. A boosted
					// 16 falls back to 13.
					if (fp.y - lp.y  > Y/14 && canSwipe == true && start) {
						brake = true;
						canSwipe = false;

						
						trail1.gameObject.GetComponent<ParticleSystem> ().Play();
						trail2.gameObject.GetComponent<ParticleSystem> ().Play();
						audio.Play();
						if (maxSpeed == 16){
							maxSpeed = 13;
							mainCar.gameObject.audio.volume = 0.2f;
							gaz1.gameObject.GetComponent<ParticleSystem>().Stop();
							gaz2.gameObject.GetComponent<ParticleSystem>().Stop();
						}
					}
					// This needs no start flag. maxSpeed starts at 12, so the first upward swipe
					// does not boost but calls startPlay, which sets 13; a later upward swipe
					// while not braking raises it to 16.
					if (fp.y - lp.y < -Y/14 && canSwipe == true) {
						if (maxSpeed == 13 && brake == false){
							maxSpeed = 16;
							mainCar.gameObject.audio.volume = 0.4f;
							gaz1.gameObject.GetComponent<ParticleSystem>().Play();
							gaz2.gameObject.GetComponent<ParticleSystem>().Play();
							
						}
						brake = false;
						canSwipe = false;
						trail1.gameObject.GetComponent<ParticleSystem> ().Stop();
						trail2.gameObject.GetComponent<ParticleSystem> ().Stop();
						audio.Stop();
						if (start == false){
							startPlay();
						}
					}
				}
			}
		}else{
			if (speed > 0f){
				// Falls by 10 per second, so 13 reaches zero in about 1.3 s.
				speed-=Time.deltaTime*10;
			}else if (speed < 0f && !trein){
				// The explosion waits for the coast-down except in water or after a train hit,
				// which explodes at once.
				speed = 0;
				if (!water){
					explode();
				}
			}else if (speed == 0){
				gameObject.transform.Rotate(Vector3.up * Time.deltaTime*0);
			}
		}
		// These checks are independent. If several flags are set, the later blocks overwrite the
		// velocity.
		if (boom){
			gameObject.rigidbody.velocity = new Vector3 (0, 0, 0);
		}
		if (boomRechts){
			gameObject.rigidbody.velocity = new Vector3 (0, 0, speed);
			gameObject.transform.Rotate(Vector3.up * Time.deltaTime*speed*-30);
		}
		if (boomLinks){
			gameObject.rigidbody.velocity = new Vector3 (0, 0, speed);
			gameObject.transform.Rotate(Vector3.up * Time.deltaTime*speed*30);
		}
		if (water){
			gameObject.rigidbody.velocity = new Vector3 (0, 0, speed);
			gameObject.transform.Rotate(Vector3.forward * Time.deltaTime*speed*-10*side);
		}
		if (trein){
			gameObject.transform.Rotate(Vector3.forward * Time.deltaTime*speed*30);
			gameObject.rigidbody.velocity = new Vector3 (speed, 0, speed);
		}
		if (car){
			// The spin direction comes from veeg as copied at the moment of impact; if no swipe
			// set it, lastVeeg keeps "links".
			if (lastVeeg == "links"){
				gameObject.rigidbody.velocity = new Vector3 (0, 0, speed);
				gameObject.transform.Rotate(Vector3.up * Time.deltaTime*speed*-20);
				carHit.gameObject.rigidbody.velocity = new Vector3 (0, 0, speed);
				carHit.gameObject.transform.Rotate(Vector3.up * Time.deltaTime*speed*-2);
				
				
			}else if (lastVeeg == "rechts"){
				gameObject.rigidbody.velocity = new Vector3 (0, 0, speed);
				gameObject.transform.Rotate(Vector3.up * Time.deltaTime*speed*20);
				carHit.gameObject.rigidbody.velocity = new Vector3 (0, 0, speed);
				carHit.gameObject.transform.Rotate(Vector3.up * Time.deltaTime*speed*2);
			}
		}
	}
	
	void startPlay(){
		maxSpeed = 13;
		start = true;
		Destroy(hand.gameObject);
		carMan.gameObject.GetComponent<carManager>().setSpeed();
		muntObject.gameObject.GetComponent<moveMunt>().setMunt();
		guiObject.gameObject.GetComponent<GUIscript>().moveOut ();
		police.gameObject.GetComponent<movePolice>().canStart = true;
		

	}

	void setAf(){
		// The af guard means repeated crashes stop the gas effects and schedule showGUI only once.
		if (af == false){
			gaz1.gameObject.GetComponent<ParticleSystem>().Stop();
			gaz2.gameObject.GetComponent<ParticleSystem>().Stop();
			af = true;
			Invoke ("showGUI",2f);

		}
	}
	void showGUI(){
		guiObject.gameObject.GetComponent<GUIscript>().af = true;
	}
	

	/// <summary>
	/// Each tag shakes the camera, sets its own flag and ends the run through setAf.
	/// </summary>
	void OnCollisionEnter(Collision collision ) {
		if (collision.gameObject.tag == "boom"){
			camm.gameObject.GetComponent<moveCam>().makeShake();
			boom = true;
			setAf ();
			carMesh.audio.Play();
		}
		if (collision.gameObject.tag == "boomlinks"){
			camm.gameObject.GetComponent<moveCam>().makeShake();
			boomLinks = true;
			setAf ();
			carMesh.audio.Play();
		}
		if (collision.gameObject.tag == "boomrechts"){
			camm.gameObject.GetComponent<moveCam>().makeShake();
			boomRechts = true;
			setAf ();
			carMesh.audio.Play();
		}
		if (collision.gameObject.tag == "car"){
			camm.gameObject.GetComponent<moveCam>().makeShake();
			carHit = collision.gameObject.transform;
			setAf ();
			car =  true;
			lastVeeg = veeg;
			carMesh.audio.Play();
		}
		if (collision.gameObject.tag == "trein"){
			camm.gameObject.GetComponent<moveCam>().makeShake();
			trein =  true;
			setAf ();
			explode ();
		}
	}
	
	void OnTriggerExit(Collider other) { 

	}

	void explode (){
		rook.gameObject.GetComponent<ParticleSystem>().Play();
		audio.Stop();
		rook.audio.Play();
		// Grass is destroyed only while both references are still set.
		if (grass1 != null && grass2 != null){
			Destroy (grass1.gameObject);
			Destroy (grass2.gameObject);
		}
		camm.gameObject.GetComponent<moveCam>().makeShake();
		Instantiate(explosion, new Vector3(gameObject.transform.position.x,gameObject.transform.position.y+1,gameObject.transform.position.z),Quaternion.identity);
		// The black texture marks the car as burnt.
		carMesh.gameObject.renderer.material.mainTexture = blackTex;

	}
}
