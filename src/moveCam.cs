using UnityEngine;

/// <summary>
/// Follows the car at zAfstand units behind, adds a short sideways shake, and draws a full-screen
/// fade that also drives the audio volume.
/// </summary>
public class moveCam : MonoBehaviour {
	public Texture2D fadeOutTexture;
	public Transform car;
	private int X;
	private int Y;
	public float shake;
	public float shakeTarget;
	public bool isShake;
	public float fadeSpeed = 0.8f;      
	private int drawDepth = 1000;      
	private float alpha = 1f;
	private int fadeDir = -1;
	public int zAfstand = 9;
	private bool mute;
	private float startTime;
	private float timePassed;

	// Use this for initialization
	void Start () {
		X = Screen.width;
		Y = Screen.height;
		startTime = Time.time;
		if ( PlayerPrefs.GetInt("mute") == 0){
			mute = false;
		}else{
			mute = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// The shake offset is added to a fixed x of 0.7, so the camera never follows the car's
		// lane.
		transform.position = new Vector3(0.7f+shake,transform.position.y,car.transform.position.z-zAfstand);
		if (isShake) {
			shake = Mathf.Lerp(shake,shakeTarget,Time.deltaTime*10);
		}
		else {
			shake = 0f;
		}
		timePassed = Time.time - startTime;
	}

	public void makeShake(){
		isShake = true;
		shake1();
		// shake1 and shake2 alternate the target every 0.05 s; the chain stops once shakeFalse
		// clears isShake after 0.2 s.
		Invoke("shakeFalse",0.2f);
	}

	void shakeFalse(){
		isShake = false;
	}

	void shake1(){
		shakeTarget = -0.2f;
		if (isShake){
			Invoke("shake2",0.05f);
		}
	}

	void shake2(){
		shakeTarget = 0.2f;
		Invoke("shake1",0.05f);
		
	}






	public float BeginFade (int direction) {
		fadeDir = direction;  
		return (fadeSpeed);
	}      

	void OnLevelWasLoaded () {
		BeginFade(-1); 
		// Call the fade function when the level has loaded
	}  

	void OnGUI () {
		// Only needed when loading a scene or at the start of the game
		if (timePassed < 2 || fadeDir == 1){
			// Volume tracks the fade only for the first two seconds or while fading out, and never
			// when muted.
			if (!mute){
			AudioListener.volume = 1-alpha;
			}
			
		} 
		
		// At fadeSpeed 0.8 a full fade from opaque to clear takes 1.25 seconds. OnGUI runs for
		// several events a frame, so the fade advances on the repaint alone.
		if (Event.current.type == EventType.Repaint)
			alpha += fadeDir * fadeSpeed * Time.deltaTime;  
		alpha = Mathf.Clamp01(alpha);  
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
		
		GUI.depth = drawDepth;
		// The texture is drawn every frame even at alpha 0, at depth 1000.
		GUI.DrawTexture(new Rect(0,0, X,Y), fadeOutTexture);

		
	}
}
