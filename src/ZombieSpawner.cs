/*
 * Spawns zombies near its own position in growing waves. Awake passes target, camera, sprite
 * manager and player health to ZGnome's static fields. Start picks type ratios and growth deltas
 * from the game difficulty, then calls Spawn every spawnCycle seconds. Spawn releases zombies at
 * the current frequency while the live count is under maxHordeSize. After sizeOfWave releases, it
 * multiplies the wave size, horde cap, frequency and speed factor by their deltas.
 */
using UnityEngine;

public class ZombieSpawner : MonoBehaviour {


	public GameObject ZombieGnome;
	public GameObject tinyZombieGnome;
	public GameObject ZombieShroom;
	public float minMaxOffset;
	private float elapsed = 0;
	private int released = 0;
	private Vector3 startLine;

	public Transform target;
	public Transform camera;
	public SpriteManager spriteManager;
	public Health playersHealth;

	// How many before increase size of wave
	public float sizeOfWave;
	public float maxHordeSize;
	// How quickly they spawn
	public float frequency;
	// how often we iincrease is more. 
	public float waveSizeDelta;
	public float frequencyDelta;
	public float hordeSizeDelta;
	public float speedUpDelta;
	private int zombieCount;
	public float speedUpFactor;

	public void ZombieDown() {
		// Frees a place under maxHordeSize for another release.
		zombieCount -- ;
	}

	private float spawnCycle;
	private float tinyRatio;
	private float shroomRatio;

	void Awake()
	{
		// Set in Awake so the interval is fixed before Start schedules Spawn with it.
		spawnCycle = 0.1f;

		ZGnome.spriteManager = spriteManager;
		ZGnome.target = target;
		ZGnome.camera = camera;
		ZGnome.playersHealth = playersHealth;
	}
	// Use this for initialization
	void Start () {
		// Without Game.use, both ratios stay zero, so nearly every spawn is a shroom.
		if (Game.use != null) {
			switch (Game.use.Difficulty) {
			case Game.gameDifficulty.easy: 
				tinyRatio = 0.1f;
				shroomRatio = 0.9f;
				break;
			case Game.gameDifficulty.medium: 
				tinyRatio = 0.3f;
				shroomRatio = 0.8f;
				// The bonuses add to the inspector deltas, so waves and the horde cap grow faster
				// on harder settings.
				waveSizeDelta += 0.2f;
				hordeSizeDelta += 0.25f;
				break;
			case Game.gameDifficulty.hard: 
				tinyRatio = 0.5f;
				shroomRatio = 0.7f;
				waveSizeDelta += 0.4f;
				hordeSizeDelta += 0.50f;
				break;
			default: 
				tinyRatio = 0.5f;
				shroomRatio = 0.7f;
				waveSizeDelta += 0.4f;
				hordeSizeDelta += 0.50f; 
				break;
			
			}
		}

		released = 0;
		startLine = transform.position;
		elapsed = 0;
		zombieCount = 0;
		InvokeRepeating ("Spawn", 0.5f, spawnCycle);
	}

	void Spawn()
	{
		elapsed += spawnCycle;
		// For example, frequency 2 with spawnCycle 0.1 reaches one release after five calls.
		// Elapsed time resets only when a zombie is released, so it keeps building while the cap
		// is full.
		int release = (int)(elapsed * frequency);
		while (release > 0 && zombieCount < maxHordeSize) {
			ReleaseZombie ();
			released++;
			release--;
			elapsed = 0;
		}
		// Waves compound; sizeOfWave 10 with delta 1.2 becomes 12, then 14.4.
		if (released >= sizeOfWave) {
			released = 0;
			elapsed = 0;
			sizeOfWave *= waveSizeDelta;
			maxHordeSize *= hordeSizeDelta;
			frequency *= frequencyDelta;
			speedUpFactor *= speedUpDelta;
		}
	}

	void ReleaseZombie()
	{
		zombieCount ++;
		Vector3 posOffset = Random.insideUnitSphere;

		// Spreads the x offset by minMaxOffset, while y and z stay within the unit sphere.
		posOffset = new Vector3(posOffset.x * minMaxOffset, posOffset.y, posOffset.z);
		posOffset += startLine;

		float tiny = Random.value;
		GameObject go;
		// On medium, values up to 0.3 give tiny gnomes, values above 0.8 give shrooms, and the
		// rest give gnomes: 30%, 20% and 50%.
		if (tiny > tinyRatio) {
			if (tiny > shroomRatio) {
				go = Instantiate (ZombieShroom, posOffset, Quaternion.identity) as GameObject;
			} else {
				go = Instantiate (ZombieGnome, posOffset, Quaternion.identity) as GameObject;
			}
		}
		else {
			go = Instantiate (tinyZombieGnome, posOffset, Quaternion.identity) as GameObject;
		}
		ZGnome z = go.GetComponent<ZGnome> ();
		// speedUpFactor grows each wave, so later zombies start faster.
		z.speed *= speedUpFactor;
	}
}
