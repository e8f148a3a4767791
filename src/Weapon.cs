/*
 * Models a gun's magazine, fire rate, spread, reload timing and upgrades. CanFire gates each shot.
 * Shoot casts raysFired spread rays, uses a round and starts a chambering delay of
 * 1/roundsPerSecond. The timers advance only when the caller passes the current time to
 * isChamberingNextRound and isReloaded. Reload or StartReload starts a timed reload, and
 * isReloaded finishes it by refilling rounds from the spare pool in magazines.
 */
using UnityEngine;

public class Weapon : MonoBehaviour {

	public AudioSource sfxShooting;
	public AudioSource sfxReload;
	public float maxRange;
	private float chamberRoundTime;
	public bool reloading ;
	private bool chamberingNextRound = false;

	public int roundsPerMag;
	public float roundsPerSecond;
	public float reloadTime;
	private float reloadedTime;

	public float minReloadTime;
	public float maxRoundsPerSecond;
	public int minRoundsPerMag;
	public int maxRoundsPerMag;
	public int magUpgradeIncrease;
	public float shotUpgradeDelta;
	public float reloadUpgradeDelta;

	// shotgun specific
	public int raysFired;
	public int raysFiredIncrease;
	public float accuracy;
	public float accuracyDelta;
	public float recoilAmount;
	public float recoilAmountDelta;
	public bool recoilPerRay;

	public int rounds;

	public enum shotType { singleShot, burst, automatic } 
	public shotType typeOfShot;

	public bool CanFire(bool stillPressed)
	{
		bool fire = false;
		// A held trigger fires again only for automatic weapons; a fresh press fires any type.
		if ( 	(stillPressed && typeOfShot == shotType.automatic) ||
				(!stillPressed) ) 
  		{
				fire = (rounds > 0) && !chamberingNextRound;
		}
		return fire;
	}

	public RaycastHit[] Shoot(Ray ray, float t, LayerMask canHit)
	{
		RaycastHit[] hits = null;
		if( rounds > 0 )
		{
			float xAccuracy, yAccuracy, zAccuracy = 0f;
			int i=0;
		
			// One hit slot per ray; slots for rays that hit nothing keep a null collider.
			hits = new RaycastHit[raysFired];

			for(i=0;i<raysFired;i++)
			{
				Ray newRay = new Ray(ray.origin, ray.direction);
				if (accuracy > 0.0f) 
				{
					// Spread is half as wide on x as on y; accuracy 8 gives up to ±2 degrees on x
					// and ±4 degrees on y.
					xAccuracy = Random.value * accuracy/2 - accuracy/4;
					yAccuracy = Random.value * accuracy - accuracy/2;
					newRay.direction = Quaternion.Euler (xAccuracy, yAccuracy, zAccuracy) * ray.direction;
				}
				Physics.Raycast (newRay, out hits [i], maxRange, canHit);
			}
		
			sfxShooting.PlayOneShot(sfxShooting.audio.clip);
			rounds--;
			chamberingNextRound = true;
			// For example, 4 rounds per second at t 10 blocks firing until t exceeds 10.25.
			chamberRoundTime = t + (1f/roundsPerSecond);
		}
		// Returns null when the weapon has no rounds.
		return hits;

	}

	public void UpgradeReloadTime(){
		// With a delta below 1, the time shrinks multiplicatively; delta 0.8 turns 2 s into 1.6 s.
		// The sound pitch is divided by the same delta, so 1 becomes 1.25.
		reloadTime *= reloadUpgradeDelta ;
		reloadTime = Mathf.Clamp(reloadTime, minReloadTime, 100f);
		sfxReload.pitch /= reloadUpgradeDelta;
	}

	public void UpgradeRateOfFire(){
		roundsPerSecond *= shotUpgradeDelta;
		// Grows by a factor and is clamped to maxRoundsPerSecond.
		roundsPerSecond = Mathf.Clamp (roundsPerSecond, 0f, maxRoundsPerSecond);
	}

	public void UpgradeMag(){
		roundsPerMag += magUpgradeIncrease;
		roundsPerMag = Mathf.Clamp (roundsPerMag, minRoundsPerMag, maxRoundsPerMag);
	}

	public void isChamberingNextRound(float t)
	{
		if (chamberingNextRound && t > chamberRoundTime) {
			chamberingNextRound = false;
		}
	}

	public bool isReloading()
	{
		return reloading;
	}

	public bool isReloaded(ref int magazines, ref float reloadProgress, float t)
	{
		bool reloaded = false;
		// Progress reads 1 unless a reload is in progress.
		reloadProgress = 1.0f;
		if( reloading) {
			
			if( t > reloadedTime ) {
				reloaded = true;
				reloading = false;
				if (magazines > 0) {
					// magazines counts spare rounds. With 30 per magazine, 5 loaded and 10 spare,
					// it drops to -15, so rounds end at 15 and spares at 0.
					magazines -= (roundsPerMag - rounds);
					rounds = roundsPerMag;
					if (magazines < 0) {
						rounds += magazines;
						magazines = 0;
					}
				} else {
					// With no spares, the weapon ends the reload holding a single round.
					rounds = 1;
				}
			} else {
				// For example, reloadTime 2, end time 10 and t 9.5 give 1 - 0.5/2 = 0.75.
				reloadProgress = 1.0f - (reloadedTime-t)/reloadTime;
			}
		}
		return reloaded;
	}

	public void StartReload()
	{
		float now = Time.time;
		// Starts only after the previous reload has ended, and plays no sound, unlike Reload.
		if (!reloading && now > reloadedTime) {
			reloading = true;
			reloadedTime = now + reloadTime;
		}
	}

	// mag must be reinserted before shooting, reducing chance of reload after ceasing fire
	public bool Reload(ref int roundsToMag)
	{
		bool r = false;
		float now = Time.time;
		if (!reloading && now > reloadedTime) {
			r = true;
			sfxReload.Play();
			reloading = true;
			reloadedTime = now + reloadTime;
			// only allow the mags to do chamber round
			if (rounds > 0) {
				// reducing the number missing
				roundsToMag = rounds - 1;
				// With 7 loaded, roundsToMag becomes 6; with none loaded, roundsToMag is left
				// unchanged.
				rounds = 1;
			} 
		}
		return r;
	}

}
