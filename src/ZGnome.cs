/*
 * Walks a zombie toward the shared static target while facing the camera, until Attack switches it
 * to dealing periodic damage to the shared Health. ZombieSpawner fills these static fields in its
 * Awake. Start gives each instance random hat and body colours, speed, and scream pitch and
 * volume.
 */
using UnityEngine;

public class ZGnome : MonoBehaviour {

	public static Transform camera;
	public static Transform target;
	public static SpriteManager spriteManager;
	public PackedSprite hat;
	public PackedSprite body;

	public AudioSource aargh;

	public Transform myTrans;
	public float speed;
	public bool attackMode;

	public Animation attackAnim;
	public AnimationClip dieAnim;

	public float attackTimer;
	public float attackRelaodTime;
	public int attackDamage;

	public static Health playersHealth;

	// Use this for initialization
	void Start () {
		if (hat)
			hat.SetColor(random());
		if (body)
			body.SetColor(random());
		// Scales the base speed by a random factor between 1 and 2.5.
		speed += speed * Random.value * 1.5f;

		if( aargh )
		{
			aargh.pitch += (Random.value - 0.5f) * 0.25f;
			aargh.volume += (Random.value - 0.5f) * 0.25f;
		}

		attackMode = false;
	}

	Color random()
	{
		return new Color(Random.value, Random.value, Random.value, 1.0f);
	}

	// Update is called once per frame
	void Update () {
		if (myTrans) {
			Vector3 pos;
			Vector3 toVector;
			float step;
			Vector3 newPos;
			float t;
			// Move towards us
			if( !attackMode && target != null) {
				pos = myTrans.position;
				toVector = target.position - pos;
				toVector.Normalize();
				step = speed * Time.deltaTime;
				// Scaling by deltaTime keeps the walking speed independent of the frame rate.
				toVector = new Vector3(toVector.x*step, toVector.y*step, toVector.z*step);
				
				newPos = pos + toVector; 

				myTrans.position = newPos;
				myTrans.LookAt(camera.position,Vector3.forward);
				// Zeroing z after LookAt keeps the sprite from rolling.
				myTrans.eulerAngles = new Vector3(myTrans.eulerAngles.x,myTrans.eulerAngles.y,0);
			}
			else if (attackMode) {
				t = Time.time;
				if( t > attackTimer )
				{
					// Attack
					if (animation) {
						animation.Play ("ZombieAttack");
					}

					// Random.Range excludes its integer maximum, so an attackDamage of 10 deals 5
					// to 14.
					int damage = attackDamage + Random.Range(-attackDamage/2,attackDamage/2);
					playersHealth.health-= damage;

					// The next hit waits attackRelaodTime seconds.
					attackTimer = t + attackRelaodTime;
				}
			}
		}
	}

	public void Killed()
	{
		// Negating speed, with attackMode cleared, makes Update walk the zombie away from the
		// target.
		speed *= -1;
		attackMode = false;
		if(animation)
		   animation.Play("ZombieDie");
	}

	public void Attack()
	{
		attackMode = true;
	}
}
