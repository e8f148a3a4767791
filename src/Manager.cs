/*
 * Pools instances of one prefab in an active list and an inactive list. Start fills the inactive
 * list with startingPoolSize instances. CreateObject reuses the first inactive instance, or
 * instantiates a new one when none is left. LateUpdate moves an active object back to the inactive
 * list once its PackedSprite reports hidden or, for an object without one, once the object is
 * inactive. DestroyObject returns an object directly and parks it at offScreenPos.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Manager : MonoBehaviour 
{
	List<GameObject> activeList;
	List<GameObject> inactiveList;
	public Vector3 offScreenPos;
	public GameObject goPrefab;
	public int startingPoolSize;

	void Start()
	{
		activeList = new List<GameObject>();
		inactiveList = new List<GameObject>();
		setupPool();
	}

     void setupPool() 
	 {
         for (int x=0;x<startingPoolSize;x++) {
             inactiveList.Add(Instantiate(goPrefab) as GameObject);
         }
     }

	public void DestroyObject(GameObject go)
	{
		activeList.Remove(go);
		go.transform.position = offScreenPos;
		inactiveList.Add(go);
	}

	public void UpdateActive(Action<GameObject> action)
	{
		// Runs the action on every active object, in list order.
		activeList.ForEach(action);
	}
 
	
     void LateUpdate()
     {
		// Releases are collected first and moved afterwards because activeList cannot be changed
		// while the foreach is enumerating it.
		List<GameObject> toBeReleased = new List<GameObject>();

		foreach( GameObject go in activeList )
		{
             PackedSprite ps = go.GetComponent<PackedSprite>();
             if( ps )
             {
				if( ps.IsHidden() )
					toBeReleased.Add(go);
			 }
			 else
			 {
			 	if( !go.active )
					toBeReleased.Add(go);
			 }
		}
		foreach( GameObject go in toBeReleased )
		{
			inactiveList.Add(go);
			activeList.Remove(go);
		}
		toBeReleased.Clear();
	}

     public GameObject CreateObject(bool active) 
	 {
             GameObject go;
             if (inactiveList.Count>0)
			 {
                     // Takes the oldest inactive entry; when the pool is empty, a new instance is
                     // created, so the pool grows on demand.
                     go=inactiveList[0];
                     inactiveList.Remove(go);
             } 
			 else
			 {
                     go=Instantiate(goPrefab) as GameObject;
             }
             if (active)
			 {
                     activeList.Add(go);
             } 
			 else 
			 {
                     inactiveList.Add(go);
             }
             return go;
     }
}
