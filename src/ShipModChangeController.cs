/*
 * Switches a ship between visual variants. Change(index) activates the object group at that index,
 * deactivates every other group and hands the matching laser prefab to ShipModController on the
 * same object; Start selects variant 0.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


/// <summary>
/// Wrapper class so Unity can serialize a list of lists in the inspector.
/// </summary>
[Serializable]
public class GameObjectList
{
	public List<GameObject> list;
}

public class ShipModChangeController : MonoBehaviour
{
    public List<GameObjectList> targets;
	public List<GameObject> laserPrefabs;

    void Start()
	{
		Change(0);
	}

	// 改变资源
	public void Change(int index)
	{
		for(int i = 0; i < targets.Count; i++)
		{
			if(i == index)
			{
                foreach (GameObject j in targets[i].list)
                {
					j.SetActive(true);
				}

			}
			else
			{
                foreach (GameObject j in targets[i].list)
                {
                    j.SetActive(false);
                }
			}
		}
		this.GetComponent<ShipModController>().ChangeLaser(laserPrefabs[index]);
	}
}
