/*
 * Builds level 0 from stub GameObjects. Build creates each object, adds the game's scripts and
 * fills their public fields. Engine.Launch runs it at start, and again after each LoadLevel has
 * destroyed the objects that were not kept. Templates handed to Engine.Prefab leave the scene, so
 * frames and tag searches skip them until a script instantiates a copy. Engine runs Start and
 * Update in the order the objects were created here, so moving these blocks changes which script
 * acts first in a frame.
 */
using UnityEngine;

/// <summary>
/// Level 0 as Unity would load it: every object that the scripts expect, wired as the inspector
/// would, with blank placeholders for art and sound. Lane n lies at x 0.5+n; the car starts in lane 0,
/// traffic drives in lane -1, trees stand in lanes -2 to -4, the train waits in lane 1 and the water
/// lies past x 2.2 and -6.4.
/// </summary>
public static class Scene {
	/// <summary>
	/// The chooser and the prize wheel share this array, and name n must match prefabCar[n]; with
	/// four names the wheel gives each car 360/4 = 90 degrees.
	/// </summary>
	public static readonly string[] carNames = { "Rookie", "Racer", "Cruiser", "Legend" };

	/// <summary>
	/// Every object stands at y 0.02, so with box height 1 the overlap test in Engine.Physics
	/// passes on y until a body falls, and only x and z decide a hit.
	/// </summary>
	static GameObject Obj(string name, string tag = "Untagged", Transform parent = null, float x = 0, float z = 0) {
		GameObject g = new GameObject(name) { tag = tag };
		g.transform.position = new Vector3(x, 0.02f, z);
		g.transform.parent = parent;
		return g;
	}

	static Transform With<T>(GameObject g) where T : Component, new() { g.AddComponent<T>(); return g.transform; }

	/// <summary>
	/// Boxes are 0.8 wide, so boxes in neighbouring lanes never touch: their centres are 1 apart in
	/// x, and a hit needs less than (0.8+0.8)/2 = 0.8.
	/// </summary>
	static GameObject Solid(string name, string tag, float x, float z, float length) {
		GameObject g = Obj(name, tag, null, x, z);
		g.AddComponent<BoxCollider>().size = new Vector3(0.8f, 1, length);
		return g;
	}

	static Transform Sound(string name) { return With<AudioSource>(Obj(name)); }

	public static void Build() {
		admobCreator creator = Obj("admobCreator").AddComponent<admobCreator>();
		GameObject admob = Obj("admob", "admob");
		admob.AddComponent<admobScript>();
		// chooseCarManager later finds IAPscript by the unibill tag, and since this object leaves
		// the scene as a prefab, only a live copy of it can answer that search.
		creator.admob = Engine.Prefab(admob);
		GameObject unibill = Obj("unibill", "unibill");
		unibill.AddComponent<IAPscript>().tex = new Texture[] { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };
		creator.unibill = Engine.Prefab(unibill);

		GameObject car = Solid("car", "Player", 0.5f, 0, 2);
		car.AddComponent<Rigidbody>();
		car.AddComponent<AudioSource>();
		moveCar mc = car.AddComponent<moveCar>();
		mc.brakePower = 2;
		mc.blackTex = new Texture2D(1, 1);
		mc.prefabCar = new Transform[carNames.Length];
		// Each model's children carry the tags camMesh, carMesh, gaz1 and gaz2, but as parts of a
		// prefab none of them is found by tag until a copy is made.
		for (int n = 0; n < carNames.Length; n++) {
			GameObject model = Obj("car" + n);
			With<AudioSource>(Obj("camMesh", "camMesh", model.transform));
			GameObject mesh = Obj("carMesh", "carMesh", model.transform);
			mesh.AddComponent<AudioSource>();
			mesh.AddComponent<Renderer>();
			With<ParticleSystem>(Obj("gaz1", "gaz1", model.transform));
			With<ParticleSystem>(Obj("gaz2", "gaz2", model.transform));
			mc.prefabCar[n] = Engine.Prefab(model);
		}

		GameObject camm = Obj("camm");
		camm.AddComponent<Camera>();
		moveCam cam = camm.AddComponent<moveCam>();
		cam.car = car.transform;
		cam.fadeOutTexture = new Texture2D(1, 1);

		GameObject gui = Obj("gui", "gui");
		GUIscript gs = gui.AddComponent<GUIscript>();
		gs.startGPGS = Engine.Prefab(Obj("startGPGS", "startGpgs"));
		GameObject chooser = Obj("chooseCarManager");
		chooser.AddComponent<chooseCarManager>().carNames = carNames;
		With<Camera>(Obj("chooseCarCam", "chooseCarCam", chooser.transform));
		// One renderer for each car but car 0.
		for (int n = 1; n < carNames.Length; n++) With<Renderer>(Obj("ex" + n, "Untagged", chooser.transform));
		gs.chooseCarManager = Engine.Prefab(chooser);
		GameObject wheel = Obj("winPriceManager");
		Obj("wheel", "winPrice", wheel.transform).AddComponent<moveRad>().carNames = carNames;
		gs.winPriceManager = Engine.Prefab(wheel);
		gs.shareCam = Obj("shareCam").AddComponent<Camera>();
		gs.shareCam.enabled = false;
		gs.shareCam.targetTexture = new RenderTexture(256, 256, 24);
		gs.camm = camm.transform;
		gs.mainCar = car.transform;
		gs.adCoinSound = Sound("adCoinSound");
		gs.btnBeep = Sound("btnBeep");
		gs.btnPrize = Sound("btnPrize");
		gs.btnCoins = Sound("btnCoins");
		gs.soundAf = Sound("soundAf");
		gs.machineSound = Sound("machineSound");

		// Starts 6 behind the car, the distance that movePolice keeps with its default afstand.
		GameObject police = Obj("police", "Untagged", null, 0.5f, -6);
		police.AddComponent<movePolice>().mainCar = car.transform;
		carManager traffic = Obj("carMan").AddComponent<carManager>();
		traffic.mainCar = car.transform;
		traffic.guiObject = gui.transform;
		traffic.cars = new Transform[2];
		// Two cars in lane -1, at z 20 and 50; once a car is 20 behind, carManager moves it 40 to
		// 79 units ahead.
		for (int n = 0; n < 2; n++) traffic.cars[n] = With<Rigidbody>(Solid("traffic" + n, "car", -0.5f, 20 + 30 * n, 2));
		// At z -100 the coin lies behind the car, and moveMunt ignores it until setMunt first
		// places it.
		moveMunt munt = Obj("munt", "Untagged", null, 0.5f, -100).AddComponent<moveMunt>();
		munt.mainCar = car.transform;
		munt.guiObject = gui.transform;

		mc.hand = Obj("hand").transform;
		mc.police = police.transform;
		mc.carMan = traffic.transform;
		mc.muntObject = munt.transform;
		mc.guiObject = gui.transform;
		mc.camm = camm.transform;
		mc.explosion = Engine.Prefab(With<ParticleSystem>(Obj("explosion")).gameObject);
		mc.trail1 = With<ParticleSystem>(Obj("trail1"));
		mc.trail2 = With<ParticleSystem>(Obj("trail2"));
		mc.waterSplash = With<ParticleSystem>(Sound("waterSplash").gameObject);
		mc.waterDist = Obj("waterDist").transform;
		mc.rook = With<ParticleSystem>(Sound("rook").gameObject);
		mc.grass1 = Obj("grass1").transform;
		mc.grass2 = Obj("grass2").transform;

		// Trees in pairs that leapfrog ahead (moveBoom): lanes -2 and -3 stand, lane -4 moves.
		string[,] tags = { { "boomlinks", "boomrechts" }, { "boom", "boom" }, { "boom", "boom" } };
		for (int lane = 0; lane < 3; lane++) {
			// The loop's lane 0 gives x -1.5, lane 1 gives -2.5 and lane 2 gives -3.5; the two
			// trees of each pair start 25 apart in z.
			moveBoom a = Solid("tree", tags[lane, 0], -1.5f - lane, 30 + 5 * lane, 0.8f).AddComponent<moveBoom>();
			moveBoom b = Solid("tree", tags[lane, 1], -1.5f - lane, 55 + 5 * lane, 0.8f).AddComponent<moveBoom>();
			a.car = b.car = car.transform;
			a.otherBoom = b.transform;
			b.otherBoom = a.transform;
			if (lane == 2) {
				a.stronk = b.stronk = true;
				a.richting = b.richting = -1;
				a.gameObject.AddComponent<Rigidbody>();
				b.gameObject.AddComponent<Rigidbody>();
			}
		}
		Solid("train", "trein", 1.5f, 90, 4);
		foreach (float x in new[] { -7f, 3f }) Obj("fence", "Untagged", null, x, 50).AddComponent<moveHek>().mainCar = car.transform;
	}
}
