/*
 * Switches the ZGnome on an object entering this trigger into attack mode.
 */
using UnityEngine;

public class ZombieAttack : MonoBehaviour {

	void OnTriggerEnter(Collider other) {
		ZGnome zg = other.gameObject.GetComponent<ZGnome>();
		zg.Attack();
	}
}
