// Each test sets its objects up with the stand-in as a level would and runs frames, so that the scripts
// run as Unity joins them. The stand-in's statics are shared: no parallel runs, and a clear scene each time.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ScriptTests {

	/// <summary>
	/// xUnit makes a new instance for each test, so this runs before each one; Host.Clear leaves
	/// Screen, Kongregate and ThePlayer.title alone, so they are reset here.
	/// </summary>
	public ScriptTests() {
		Host.Clear();
		Screen.width = 640;
		Screen.height = 480;
		Kongregate.isConnected = false;
		Kongregate.isGuest = true;
		Kongregate.stats.Clear();
		ThePlayer.title = "Guest";
	}

	static T Add<T>(string name) where T : Component, new() {
		return new GameObject(name).AddComponent<T>();
	}

	static void Run(float seconds) {
		for (float t = 0; t < seconds; t += 0.125f)
			Host.Frame(0.125f);
	}

	/// <summary>
	/// Unlike GameObject.Find, this returns every match and includes inactive objects.
	/// </summary>
	static List<GameObject> Named(string name) {
		return Host.scene.FindAll(go => go.name == name);
	}

	[Fact]
	public void LoadingGameShowsMeanProgressAndLoadsOnceTheNextLevelCan() {
		UIProgressBar bar = Add<UIProgressBar>("bar");
		LoadingGame loading = bar.gameObject.AddComponent<LoadingGame>();
		loading.nextLevel = 1;
		loading.progressBar = bar;
		// Level 1 has streamed but level 2 has not: the bar shows the mean of the two, 50.0%, and
		// level 1 loads only once level 2 also reaches 1.
		Host.streamed[1] = 1;
		Host.streamed[2] = 0;
		Host.Frame(0.125f);
		Assert.Equal("50.0%", bar.Text);
		Assert.Equal(0, Application.loadedLevel);
		Host.streamed[2] = 1;
		Host.Frame(0.125f);
		Assert.Equal("100.0%", bar.Text);
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void MainWidensTheViewOnlyOnATallScreen() {
		Camera camera = Add<Camera>("Camera");
		camera.gameObject.AddComponent<Main>();
		// With the default 640×480 screen the view widens from 60 to 70; on the wider 800×400
		// screen it stays at 60.
		Host.Frame(0.125f);
		Assert.Equal(70f, camera.fieldOfView);
		Host.Clear();
		Screen.width = 800;
		Screen.height = 400;
		camera = Add<Camera>("Camera");
		camera.gameObject.AddComponent<Main>();
		Host.Frame(0.125f);
		Assert.Equal(60f, camera.fieldOfView);
	}

	[Fact]
	public void ManagerReusesItsPoolAndTakesBackHiddenAndInactiveObjects() {
		Manager manager = Add<Manager>("pool");
		manager.goPrefab = Host.Prefab("pooled");
		manager.startingPoolSize = 3;
		manager.offScreenPos = new Vector3(0, -100, 0);
		// The first frame fills the pool with three clones of the prefab.
		Host.Frame(0.125f);
		Assert.Equal(3, Named("pooled(Clone)").Count);
		GameObject a = manager.CreateObject(true), b = manager.CreateObject(true), c = manager.CreateObject(true);
		Assert.Equal(3, new HashSet<GameObject> { a, b, c }.Count);
		Assert.Equal(3, Named("pooled(Clone)").Count);
		// All three pooled objects are in use, so a fourth call grows the pool.
		GameObject d = manager.CreateObject(true);
		Assert.Equal(4, Named("pooled(Clone)").Count);
		manager.DestroyObject(a);
		Assert.Equal(manager.offScreenPos, a.transform.position);
		b.AddComponent<PackedSprite>().Hide(true);
		c.active = false;
		// a was handed back, b's sprite is hidden and c is inactive; after a frame, UpdateActive
		// reaches only d, and the next CreateObject hands out a again.
		Host.Frame(0.125f);
		List<GameObject> reached = new List<GameObject>();
		manager.UpdateActive(reached.Add);
		Assert.Equal(new List<GameObject> { d }, reached);
		Assert.Same(a, manager.CreateObject(true));
	}

	[Fact]
	public void MousePointerHidesTheCursorAndHoldsTheCrosshairOnScreen() {
		MousePointer pointer = Add<MousePointer>("MousePointer");
		pointer.crossHairs = Add<EZScreenPlacement>("crossHairs");
		Input.mousePosition = new Vector3(900, -50, 0);
		Host.Frame(0.125f);
		Assert.False(Screen.showCursor);
		// The mouse position (900, -50) is clamped to the screen's corner (640, 0), and z becomes
		// 1.
		Assert.Equal(new Vector3(640, 0, 1), pointer.crossHairs.transform.position);
	}

	[Fact]
	public void MusicIgnoresTheListenerAndTakesItsVolumeFromVolume() {
		Add<Volume>("Volume");
		Music music = Add<Music>("Music");
		music.tune = music.gameObject.AddComponent<AudioSource>();
		Host.Frame(0.125f);
		Assert.True(music.tune.ignoreListenerVolume);
		// 0.5 is the volume Volume gives when nothing is saved.
		Assert.Equal(0.5f, music.tune.volume);
		Assert.Same(Volume.use, music.volumeControl);
		Host.Clear();
		Volume byName = Add<Volume>("Volume");
		// With Volume.use cleared, Music has to find the Volume object by its name.
		Volume.use = null;
		music = Add<Music>("Music");
		music.tune = music.gameObject.AddComponent<AudioSource>();
		Host.Frame(0.125f);
		Assert.Same(byName, music.volumeControl);
	}

	[Fact]
	public void ScoreShowsSixDigits() {
		Score score = Add<Score>("Score");
		score.text = score.gameObject.AddComponent<SpriteText>();
		// A score of 42 is padded with zeros to six digits.
		score.score = 42;
		Host.Frame(0.125f);
		Assert.Equal("SCORE 000042", score.text.Text);
	}

	[Fact]
	public void ThePlayerKeepsOneInstanceTakesTheNameAndSubmitsOnlyRealScores() {
		Kongregate.isConnected = true;
		Kongregate.isGuest = false;
		Kongregate.username = "Ann";
		Add<Game>("Game").Difficulty = Game.gameDifficulty.hard;
		ThePlayer player = Add<ThePlayer>("ThePlayer");
		// The second copy ends up destroyed, so its reference compares equal to null through
		// Object's overloaded ==.
		ThePlayer copy = Add<ThePlayer>("ThePlayer");
		Assert.Same(player, ThePlayer._instance);
		Assert.True(copy == null);
		Run(0.5f);
		Assert.Equal("Ann", ThePlayer.title);
		// A score of 0 is not submitted; 42 is stored under "hardScore", which is the difficulty's
		// name from GetModeCode followed by Score.
		player.SaveScore(0);
		Assert.Empty(Kongregate.stats);
		player.SaveScore(42);
		Assert.Equal(42, Kongregate.stats["hardScore"]);
		Kongregate.isGuest = true;
		ThePlayer.title = "Guest";
		player.SaveScore(7);
		Assert.Equal(42, Kongregate.stats["hardScore"]);
	}

	[Fact]
	public void TimerCountsEachSecondUntilStopped() {
		Timer timer = Add<Timer>("Timer");
		timer.time = timer.gameObject.AddComponent<SpriteText>();
		// 12 frames make 1.5 s, shown as 0:01; 60 more seconds give 61.5 s, shown as 1:01.
		Run(1.5f);
		Assert.Equal("0:01", timer.time.Text);
		Run(60);
		Assert.Equal("1:01", timer.time.Text);
		timer.stop();
		Run(2);
		Assert.Equal("1:01", timer.time.Text);
	}

	static UISlider[] VolumeScene() {
		Add<Volume>("Volume");
		Add<AudioSource>("sfxClick");
		return new UISlider[] { Add<UISlider>("volumeSfx"), Add<UISlider>("volumeMusic") };
	}

	[Fact]
	public void VolumeRestoresAppliesAndSavesTheSlidersAcrossLevels() {
		// The saved sfx value of 0.2 is restored into the first slider, while the music slider
		// keeps its default of 0.5.
		PlayerPrefs.SetFloat("SfxVolume", 0.2f);
		UISlider[] sliders = VolumeScene();
		Volume kept = Volume.use;
		Music music = Add<Music>("Music");
		music.tune = music.gameObject.AddComponent<AudioSource>();
		Host.Frame(0.125f);
		Assert.Equal(new float[] { 0.2f, 0.5f }, new float[] { sliders[0].Value, sliders[1].Value });
		sliders[0].Value = 0.9f;
		sliders[1].Value = 0.3f;
		Assert.Equal(0.9f, AudioListener.volume);
		Assert.Equal(0.3f, music.tune.volume);
		Assert.Equal(0.3f, PlayerPrefs.GetFloat("MusicVolume", -1));
		// The first Volume survives the load, and the one VolumeScene adds does not stay, so Find
		// returns the kept one, which then gives the earlier values to the new sliders.
		Application.LoadLevel(1);
		sliders = VolumeScene();
		Assert.Same(kept.gameObject, GameObject.Find("Volume"));
		Run(0.25f);
		Assert.Equal(new float[] { 0.9f, 0.3f }, new float[] { sliders[0].Value, sliders[1].Value });
	}

	[Fact]
	public void VolumeKeepsItsDefaultsWithoutSavedValuesAndRunsWithoutSliders() {
		Add<Volume>("Volume");
		Host.Frame(0.125f);
		// With no sliders and nothing saved, Volume leaves the listener volume at 1.
		Assert.Equal(1f, AudioListener.volume);
		Host.Clear();
		UISlider[] sliders = VolumeScene();
		Host.Frame(0.125f);
		Assert.Equal(new float[] { 0.5f, 0.5f }, new float[] { sliders[0].Value, sliders[1].Value });
	}

	static Weapon Gun(int rounds) {
		Weapon gun = Add<Weapon>("gun");
		// One AudioSource serves both sounds, so the reload pitch checked later is read from it.
		gun.sfxShooting = gun.sfxReload = gun.gameObject.AddComponent<AudioSource>();
		gun.rounds = rounds;
		gun.roundsPerMag = 30;
		gun.roundsPerSecond = 4;
		gun.reloadTime = 2;
		gun.raysFired = 1;
		gun.maxRange = 50;
		return gun;
	}

	static Collider Target(float z, int layer) {
		Collider target = Add<Collider>("target");
		target.transform.position = new Vector3(0, 0, z);
		target.radius = 3;
		target.gameObject.layer = layer;
		return target;
	}

	static readonly Ray ahead = new Ray(new Vector3(), Vector3.forward);

	[Fact]
	public void WeaponFiresReloadsAndUpgradesWithinLimits() {
		Weapon gun = Gun(2);
		Collider target = Target(10, 8);
		Host.Frame(0.125f);
		// The target's centre is at z 10 and its radius is 3, so the ray meets its surface at a
		// distance of 7.
		RaycastHit[] hits = gun.Shoot(ahead, Time.time, 1 << 8);
		Assert.Same(target, hits[0].collider);
		Assert.Equal(7f, hits[0].distance, 3);
		Assert.Equal(1, gun.rounds);
		int toMag = 0, spare = 100;
		float progress = 0;
		// Reloading takes 2 s, so progress is 0.75 at 1.5 s; when it ends the magazine holds 30,
		// the 29 rounds it lacked coming from the 100 spare, which leaves 71.
		Assert.True(gun.Reload(ref toMag));
		Assert.False(gun.isReloaded(ref spare, ref progress, Time.time + 1.5f));
		Assert.Equal(0.75f, progress, 3);
		Assert.True(gun.isReloaded(ref spare, ref progress, Time.time + 2.5f));
		Assert.Equal(30, gun.rounds);
		Assert.Equal(71, spare);
		// Each upgrade is capped: 30 + 10 is held at 35, 4 + 2 reaches the limit of 6, and 2 - 0.5
		// meets the floor of 1.5.
		gun.magUpgradeIncrease = 10;
		gun.maxRoundsPerMag = 35;
		gun.UpgradeMag();
		gun.shotUpgradeDelta = 2;
		gun.maxRoundsPerSecond = 6;
		gun.UpgradeRateOfFire();
		gun.reloadUpgradeDelta = 0.5f;
		gun.minReloadTime = 1.5f;
		gun.UpgradeReloadTime();
		Assert.Equal(new float[] { 35, 6, 1.5f, 2 }, new float[] { gun.roundsPerMag, gun.roundsPerSecond, gun.reloadTime, gun.sfxReload.pitch });
	}

	[Fact]
	public void WeaponCanFireOnAFreshPressOrHeldWhenAutomaticOnceChambered() {
		Weapon gun = Gun(5);
		// false stands for a fresh press and true for a held trigger, which the default shot type
		// refuses.
		Assert.True(gun.CanFire(false));
		Assert.False(gun.CanFire(true));
		gun.typeOfShot = Weapon.shotType.automatic;
		Assert.True(gun.CanFire(true));
		gun.Shoot(ahead, 1, 1);
		Assert.False(gun.CanFire(true));
		// 4 rounds per second allow one every 0.25 s, so after the shot at 1 the next round is
		// ready at 1.3 but not at 1.2.
		gun.isChamberingNextRound(1.2f);
		Assert.False(gun.CanFire(true));
		gun.isChamberingNextRound(1.3f);
		Assert.True(gun.CanFire(true));
	}

	[Fact]
	public void WeaponShootsAllRaysForOneRoundWithinRangeAndMask() {
		Weapon gun = Gun(2);
		gun.raysFired = 3;
		gun.accuracy = 8;
		// The target at z 5 is on layer 9, outside the mask, and the one at z 60 lies beyond the
		// range of 50, so all three rays meet the middle one while using a single round.
		Target(5, 9);
		Collider target = Target(10, 8);
		Target(60, 8);
		RaycastHit[] hits = gun.Shoot(ahead, 0, 1 << 8);
		Assert.Equal(3, hits.Length);
		Assert.All(hits, hit => Assert.Same(target, hit.collider));
		Assert.Equal(1, gun.rounds);
		Object.Destroy(target.gameObject);
		// With the target gone, the second shot still returns a hit that has no collider; the
		// third, with no rounds left, returns null.
		Assert.False(gun.Shoot(ahead, 1, 1 << 8)[0].collider);
		Assert.Null(gun.Shoot(ahead, 2, 1 << 8));
	}

	[Fact]
	public void WeaponReloadTakesWhatSpareRoundsThereAreAndIsRefusedWhileReloading() {
		Weapon gun = Gun(1);
		Host.Frame(0.125f);
		int toMag = 0, spare = 10;
		float progress = 0;
		// The 10 spare rounds are fewer than the 29 the magazine lacks, so all of them go in: 1 +
		// 10 = 11, and none are left.
		Assert.True(gun.Reload(ref toMag));
		Assert.False(gun.Reload(ref toMag));
		Assert.True(gun.isReloaded(ref spare, ref progress, Time.time + 3));
		Assert.Equal(new int[] { 11, 0 }, new int[] { gun.rounds, spare });
		Run(3);
		Assert.True(gun.Reload(ref toMag));
		Assert.Equal(10, toMag);
		Assert.True(gun.isReloaded(ref spare, ref progress, Time.time + 3));
		Assert.Equal(1, gun.rounds);
	}

	[Fact]
	public void ZGnomeWalksToItsTargetAttacksOnReloadAndTurnsBackWhenKilled() {
		Health health = Add<Health>("player");
		health.health = 100;
		ZGnome.target = ZGnome.camera = health.transform;
		ZGnome.playersHealth = health;
		ZGnome zombie = Add<ZGnome>("zombie");
		zombie.myTrans = zombie.transform;
		zombie.myTrans.position = new Vector3(0, 0, 20);
		zombie.speed = 2;
		zombie.attackDamage = 10;
		zombie.attackRelaodTime = 1;
		// The zombie walks from z 20 toward the player at the origin, so z falls.
		Run(1);
		float z = zombie.myTrans.position.z;
		Assert.InRange(z, 14.99f, 18.01f);
		zombie.Attack();
		Host.Frame(0.125f);
		int hit = health.health;
		// The range 86 to 95 allows a single blow to take from 5 to 14 points.
		Assert.InRange(hit, 86, 95);
		// With a reload time of 1 s, no second blow lands within 0.875 s of the first, and one
		// does by 1.375 s.
		Run(0.75f);
		Assert.Equal(hit, health.health);
		Run(0.5f);
		Assert.InRange(health.health, hit - 14, hit - 5);
		// Once killed, the zombie moves away from the target, back past where it stood.
		zombie.Killed();
		Run(1);
		Assert.True(zombie.myTrans.position.z > z);
	}

	[Fact]
	public void ZombieAttackTurnsAZombieEnteringTheZoneToAttack() {
		Collider zone = Add<Collider>("zone");
		zone.isTrigger = true;
		zone.radius = 2;
		zone.gameObject.AddComponent<ZombieAttack>();
		ZGnome zombie = Add<ZGnome>("zombie");
		zombie.gameObject.AddComponent<Collider>();
		zombie.transform.position = new Vector3(0, 0, 5);
		// Radii of 2 and 0.5 make the pair touch below 2.5 units: at 5 nothing happens, and at 2
		// the host sends OnTriggerEnter and attackMode is set.
		Host.Frame(0.125f);
		Assert.False(zombie.attackMode);
		zombie.transform.position = new Vector3(0, 0, 2);
		Host.Frame(0.125f);
		Assert.True(zombie.attackMode);
	}

	static ZombieSpawner Spawner() {
		GameObject go = new GameObject("ZombieSpawner");
		// The spawner stays inactive while its fields are set, so that its Awake, which runs on
		// activation, sees them.
		go.active = false;
		ZombieSpawner spawner = go.AddComponent<ZombieSpawner>();
		spawner.ZombieGnome = Host.Prefab("gnome");
		spawner.tinyZombieGnome = Host.Prefab("tiny");
		spawner.ZombieShroom = Host.Prefab("shroom");
		foreach (GameObject prefab in new GameObject[] { spawner.ZombieGnome, spawner.tinyZombieGnome, spawner.ZombieShroom })
			prefab.AddComponent<ZGnome>();
		spawner.sizeOfWave = spawner.maxHordeSize = 3;
		spawner.frequency = 10;
		spawner.waveSizeDelta = 2;
		spawner.hordeSizeDelta = 0.75f;
		spawner.frequencyDelta = spawner.speedUpDelta = spawner.speedUpFactor = 1;
		go.active = true;
		return spawner;
	}

	[Fact]
	public void ZombieSpawnerFillsTheHordeFromTheDifficultysMixAndGrowsTheNextWave() {
		Add<Game>("Game").Difficulty = Game.gameDifficulty.medium;
		ZombieSpawner spawner = Spawner();
		// With a medium Game, each of the three zombies in the wave comes from one of the three
		// prefabs, and the wave size grows from 3 to 6.6.
		Run(2);
		List<GameObject> zombies = Host.scene.FindAll(go => go.GetComponent<ZGnome>());
		Assert.Equal(3, zombies.Count);
		Assert.All(zombies, go => Assert.Contains(go.name, new string[] { "gnome(Clone)", "tiny(Clone)", "shroom(Clone)" }));
		Assert.Equal(6.6f, spawner.sizeOfWave, 3);
		spawner.ZombieDown();
		Run(1);
		Assert.Equal(4, Host.scene.FindAll(go => go.GetComponent<ZGnome>()).Count);
	}

	[Fact]
	public void ZombieSpawnerWithoutAGameSendsOnlyShroomsAndKeepsItsDeltas() {
		ZombieSpawner spawner = Spawner();
		Run(2);
		// Without a Game, only the shroom prefab is used and the wave grows by waveSizeDelta
		// alone: 3 × 2 = 6.
		Assert.Equal(3, Named("shroom(Clone)").Count);
		Assert.Equal(6f, spawner.sizeOfWave);
	}

	[Fact]
	public void MenuGunPutsAHoleAtTheCrosshairAndClearRemovesThem() {
		menuGun gun = Add<menuGun>("menuGun");
		gun.mousePointer = Add<MousePointer>("MousePointer");
		gun.mousePointer.crossHairs = Add<EZScreenPlacement>("crossHairs");
		gun.bulletHole = Host.Prefab("hole");
		gun.bulletHole.AddComponent<EZScreenPlacement>();
		// The mouse's z of 7 is not kept, because holes sit at the crosshair, whose z is 1.
		Input.mousePosition = new Vector3(100, 50, 7);
		Host.Frame(0.125f);
		gun.Clicked();
		gun.Clicked();
		Assert.Equal(2, Named("hole(Clone)").Count);
		Assert.Equal(new Vector3(100, 50, 1), Named("hole(Clone)")[1].transform.position);
		gun.Clear();
		Assert.Empty(Named("hole(Clone)"));
	}
}
