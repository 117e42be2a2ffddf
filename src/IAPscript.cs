/*
 * Runs the in-app purchase flow through Unibiller. Start checks that an inventory resource loads,
 * attaches handlers to the static billing events, then initialises billing. When billing reports
 * ready, the purchasable items are cached and OnGUI can draw a price button for items[item] while
 * tekoop is set. Each result handler sets msg and showMsg, and msgFalse hides the message again
 * after 3 seconds.
 */
using UnityEngine;

public class IAPscript : MonoBehaviour {
	
	private int X;
	private int Y;
	public Texture[] tex;
	/// <summary>
	/// Filled by onBillerReady and null until then, which is why OnGUI checks ready before indexing
	/// it.
	/// </summary>
	private PurchasableItem[] items;

	/// <summary>
	/// Index into both items and tex, set from outside this class.
	/// </summary>
	public int item;
	public bool showMsg;
	public bool tekoop;
	public bool ready;
	public GUIStyle styleKoop;
	public GUIStyle styleMsg;
	public string msg;

	public int aantalItems;


	// Use this for initialization
	void Start () {
		// If the resource is missing, the object is disabled before any handler is attached, so
		// none of the billing callbacks below ever run.
		if(Resources.Load("unibillInventory.json") == null) {
			Debug.LogError("You must define your purchasable inventory within the inventory editor!");
			gameObject.SetActive(false);
			return;
		}
		
		// Screen size is read once here. For example, a width of 1200 gives a message font of 40
		// and a button font of 30.
		X = Screen.width;
		Y = Screen.height;

		styleMsg.fontSize = X/30;
		styleKoop.fontSize = X/40;

		Unibiller.onBillerReady += onBillerReady;
		Unibiller.onTransactionsRestored += onTransactionsRestored;
		Unibiller.onPurchaseCancelled += onCancelled;
		Unibiller.onPurchaseFailed += onFailed;
		Unibiller.onPurchaseCompleteEvent += onPurchased;
		Unibiller.onPurchaseDeferred += onDeferred;
		Unibiller.onDownloadProgressedEvent += (item,progress)=> { Debug.Log(item+" "+progress);};
		
		Unibiller.Initialise();
	}
	
	public void Awake(){
		DontDestroyOnLoad (transform.gameObject);
	}
	
	private void onBillerReady(UnibillState state) {
		Debug.Log("onBillerReady:" + state);
		
		items = Unibiller.AllPurchasableItems;

		ready = true;
	}

	
	private void onTransactionsRestored (bool success) {
		Debug.Log("Transactions restored.");

		showMsg = true;
		msg = "Transactions restored";
		// Each Invoke is queued independently and never cancelled. A message shown at 0 s and
		// another at 2 s are both hidden at 3 s by the first call.
		Invoke ("msgFalse", 3f);
	}
	
	private void onPurchased( PurchaseEvent e ) {
		print(e);
		Debug.Log("Purchase OK: " + e.PurchasedItem.Id);
		Debug.Log ("Receipt: " + e.Receipt);
		
		Debug.Log ( string.Format("{0} has now been purchased {1} times.",
		          e.PurchasedItem.name,
		          Unibiller.GetPurchaseCount(e.PurchasedItem)));

		// The purchased item is matched against the cached list, and the match at index i stores
		// key "price" + (i+1). Index 0 gives "price1".
		for (int i = 0; i < items.Length; i++){
			if ( e.PurchasedItem == items[i]){
				PlayerPrefs.SetInt("price"+(i+1).ToString("F0"),1);
			}
		}
		// Uses the selected item field, not the loop index. With item 2, the object named "ex3"
		// gets tex[2].
		GameObject.Find ("ex"+(item+1).ToString("F0")).transform.renderer.material.mainTexture = tex[item];

		showMsg = true;
		msg = "Purchase succesfull";
		Invoke ("msgFalse", 3f);
	}
	
	private void onCancelled( PurchasableItem item) {
		Debug.Log("Purchase cancelled: " + item.Id);

		showMsg = true;
		msg = "Purchase cancelled";
		Invoke ("msgFalse", 3f);
	}
	
	public void restore() {
		Unibiller.restoreTransactions();
	}
	
	private void onDeferred( PurchasableItem item) {
		Debug.Log("Purchase deferred blud: " + item.Id);
		
		showMsg = true;
		msg = "Purchase deferred blud";
		Invoke ("msgFalse", 3f);
	}
	
	private void onFailed( PurchasableItem item) {
		Debug.Log("Purchase failed: " + item.Id);

		showMsg = true;
		msg = "Purchase failed";
		Invoke ("msgFalse", 3f);
	}

	private void msgFalse(){
		showMsg = false;
	}

	private void OnGUI() {
		if (tekoop && ready){
			// The button is Y/7 wide at X/2 - Y/14, so it is centred horizontally. With Y 1000 it
			// is 142 wide starting 71 left of centre, and its label is the currency symbol and the
			// price to two decimals.
			if ( GUI.Button(new Rect(X/2-Y/14,Y-Y/10,Y/7,Y/12),items[item].isoCurrencySymbol+ " "+items[item].priceInLocalCurrency.ToString("F2"),styleKoop)){
				aantalItems = items.Length;
				
				Unibiller.initiatePurchase(items[item],string.Empty);
				
			}
		}
		
		if (showMsg){
			// Starts at -X/100 and spans 1.05 X, slightly wider than the screen, vertically
			// centred with height Y/10.
			GUI.Box (new Rect(-X/100,Y/2-Y/20,X*1.05f,Y/10),msg,styleMsg);
		}
	}
}
