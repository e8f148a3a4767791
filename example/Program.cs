// Plays the Unity player's part with the stand-in from stubs/: builds each level's objects as its scene
// would, runs frames, forwards the mouse and the menu gun's button, and prints what the scripts show.
using System;
using UnityEngine;

class Program {

	static MousePointer pointer;
	static menuGun gun;
	static Music music;

	static void Main() {
		Console.WriteLine("Level 0, loading");
		UIProgressBar bar = new GameObject("progressBar").AddComponent<UIProgressBar>();
		LoadingGame loading = bar.gameObject.AddComponent<LoadingGame>();
		loading.nextLevel = 1;
		loading.progressBar = bar;
		// Level 1 streams half a level per frame and level 2 a quarter, so level 1 reaches 1 on
		// the second frame and level 2 on the fourth; the loop runs until LoadingGame changes
		// loadedLevel, which in the tests happened only once level 2 had streamed as well.
		for (int frame = 1; Application.loadedLevel == 0; frame++) {
			Host.streamed[1] = Mathf.Clamp(frame * 0.5f, 0f, 1f);
			Host.streamed[2] = Mathf.Clamp(frame * 0.25f, 0f, 1f);
			Host.Frame(0.25f);
			Console.WriteLine("  bar " + bar.Text);
		}

		Console.WriteLine("Level " + Application.loadedLevel + ", menu");
		// These are set before Menu builds ThePlayer, which in the tests takes the user name as
		// its title after a few frames.
		Kongregate.isConnected = true;
		Kongregate.isGuest = false;
		Kongregate.username = "Ann";
		UISlider[] sliders = Menu();
		Run(1);
		Console.WriteLine("  player " + ThePlayer.title);
		// (320, 240) is the centre of the default 640×480 screen; (900, -50) lies off it, and in
		// the tests the crosshair is held at the screen's edge, so the hole is placed there.
		Press(320, 240);
		Press(900, -50);
		gun.Clear();
		// Press renamed each hole to bulletHole, and the prefab of that name is kept out of the
		// scene, so Find sees only the clones.
		Console.WriteLine("  holes after Clear: " + (GameObject.Find("bulletHole") ? "some" : "none"));
		// Volume reacts to each change through the sliders' delegates; in the tests the first
		// slider sets the listener volume, and the second sets the music volume and its saved
		// value.
		sliders[0].Value = 0.8f;
		sliders[1].Value = 0.3f;
		Console.WriteLine("  listener volume " + AudioListener.volume + ", music volume " + music.tune.volume
			+ ", saved " + PlayerPrefs.GetFloat("SfxVolume", -1) + " and " + PlayerPrefs.GetFloat("MusicVolume", -1));

		// This destroys every object that is not kept by DontDestroyOnLoad, such as the Game, and
		// the game level is then built by hand.
		Application.LoadLevel(2);
		Console.WriteLine("Level 2, the game");
		GameObject cam = new GameObject("Camera");
		cam.AddComponent<Camera>();
		cam.AddComponent<Main>();
		Health health = new GameObject("player").AddComponent<Health>();
		health.health = 100;
		Collider zone = new GameObject("zone").AddComponent<Collider>();
		zone.isTrigger = true;
		zone.radius = 2;
		zone.gameObject.AddComponent<ZombieAttack>();
		// The spawner is inactive so that AddComponent does not wake it before its fields are set;
		// setting active to true afterwards sends Awake.
		GameObject spawn = new GameObject("ZombieSpawner");
		spawn.active = false;
		spawn.transform.position = new Vector3(0, 0, 20);
		ZombieSpawner spawner = spawn.AddComponent<ZombieSpawner>();
		spawner.ZombieGnome = Zombie("ZombieGnome", 2);
		spawner.tinyZombieGnome = Zombie("tinyZombieGnome", 3);
		spawner.ZombieShroom = Zombie("ZombieShroom", 1.5f);
		spawner.minMaxOffset = 5;
		spawner.target = health.transform;
		spawner.camera = cam.transform;
		spawner.playersHealth = health;
		spawner.sizeOfWave = 4;
		spawner.maxHordeSize = 3;
		spawner.frequency = 1;
		spawner.waveSizeDelta = spawner.hordeSizeDelta = spawner.frequencyDelta = spawner.speedUpDelta = 1.2f;
		spawner.speedUpFactor = 1;
		spawn.active = true;
		Score score = new GameObject("Score").AddComponent<Score>();
		score.text = score.gameObject.AddComponent<SpriteText>();
		Timer timer = new GameObject("Timer").AddComponent<Timer>();
		timer.time = timer.gameObject.AddComponent<SpriteText>();
		for (int second = 1; second <= 10; second++) {
			Run(1);
			Console.WriteLine("  timer \"" + timer.time.Text + "\", field of view " + Camera.main.fieldOfView + ", zombies "
				+ Host.scene.FindAll(go => go.GetComponent<ZGnome>()).Count + ", health " + health.health + ", " + score.text.Text);
		}

		// In the tests the kept Volume gives its earlier values to the sliders of a rebuilt menu,
		// so these sliders should end up with the values set above.
		Application.LoadLevel(1);
		Console.WriteLine("Back to level 1");
		sliders = Menu();
		Run(1);
		Console.WriteLine("  sliders " + sliders[0].Value + " and " + sliders[1].Value);
	}

	static UISlider[] Menu() {
		new GameObject("Volume").AddComponent<Volume>();
		UISlider[] sliders = { new GameObject("volumeSfx").AddComponent<UISlider>(), new GameObject("volumeMusic").AddComponent<UISlider>() };
		new GameObject("sfxClick").AddComponent<AudioSource>();
		music = new GameObject("Music").AddComponent<Music>();
		music.tune = music.gameObject.AddComponent<AudioSource>();
		new GameObject("ThePlayer").AddComponent<ThePlayer>();
		new GameObject("Game").AddComponent<Game>().Difficulty = Game.gameDifficulty.medium;
		pointer = new GameObject("MousePointer").AddComponent<MousePointer>();
		pointer.crossHairs = new GameObject("crossHairs").AddComponent<EZScreenPlacement>();
		pointer.crossHairs.gameObject.AddComponent<PackedSprite>();
		gun = new GameObject("menuGun").AddComponent<menuGun>();
		gun.mousePointer = pointer;
		gun.bulletHole = Host.Prefab("bulletHole");
		gun.bulletHole.AddComponent<EZScreenPlacement>();
		return sliders;
	}

	/// <summary>
	/// The zombie prefab lies outside the scene; its Collider keeps the default radius of 0.5 and
	/// is not a trigger, so the zone's trigger is what meets it.
	/// </summary>
	static GameObject Zombie(string name, float speed) {
		GameObject prefab = Host.Prefab(name);
		ZGnome zombie = prefab.AddComponent<ZGnome>();
		zombie.speed = speed;
		zombie.myTrans = prefab.transform;
		zombie.aargh = prefab.AddComponent<AudioSource>();
		zombie.attackRelaodTime = 1;
		zombie.attackDamage = 4;
		prefab.AddComponent<Collider>();
		return prefab;
	}

	/// <summary>
	/// Two frames let MousePointer's Update move the crosshair before the click; the new hole is
	/// renamed because Find returns the first match, and without the rename the next Press would
	/// find this older hole again.
	/// </summary>
	static void Press(float x, float y) {
		Input.mousePosition = new Vector3(x, y, 0);
		Run(0.25f);
		gun.Clicked();
		GameObject hole = GameObject.Find("bulletHole(Clone)");
		hole.name = "bulletHole";
		Console.WriteLine("  mouse at " + Input.mousePosition + ": crosshair " + pointer.crossHairs.transform.position + ", hole " + hole.transform.position);
	}

	/// <summary>
	/// Each frame is 0.125 s and the count rounds up, so Run(0.25f) is two frames and Run(1) is
	/// eight; 0.125 is exact in binary, so the sum does not drift.
	/// </summary>
	static void Run(float seconds) {
		for (float t = 0; t < seconds; t += 0.125f)
			Host.Frame(0.125f);
	}
}
