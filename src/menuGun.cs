using UnityEngine;
using System.Collections;

public class menuGun : MonoBehaviour {


	public MousePointer mousePointer;
 
	public GameObject bulletHole;		// The prefab we use when we spawn a bullet hole, skull poster etc.
  	public SpriteManager spriteManager;

	private ArrayList bulletHoles;					 // A storage location that allows us to clear them if we want to

	private void Awake () {
		bulletHoles = new ArrayList ();
    }

	public void Clicked(){
		// a bullet hole, skull poster
		GameObject hole = (GameObject)Instantiate (bulletHole);
		bulletHoles.Add (hole);
		EZScreenPlacement screenPlacer = hole.GetComponent<EZScreenPlacement> ();
				
		Vector3 pos = mousePointer.crossHairsPos;		// Get the mouse pointer position
		// Keeps the crosshair's x and y but forces z to 1, discarding whatever depth the pointer
		// reports.
		pos = new Vector3 (pos.x, pos.y, 1);
		screenPlacer.PositionOnScreen (pos);

    }

    public void Clear(){
		foreach(GameObject obj in bulletHoles){
			Destroy (obj);
		}
		// Emptied after destroying, so later clears skip destroyed holes.
		bulletHoles.Clear ();
	}

}
