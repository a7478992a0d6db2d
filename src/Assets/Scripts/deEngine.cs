/*
 * Keeps a list of entities and offers bulk operations on it. ClearChild detaches each entity, and
 * through deEntity.game that destroys or recycles it, though the list itself keeps the entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class deEngine : MonoBehaviour
{
	private List<deEntity> sceneList = new List<deEntity>();
	
	//--------------------------------------------------------
	// API
	//--------------------------------------------------------
	public void AddChild(deEntity ett)
	{
		sceneList.Add(ett);
	}
	
	public void RemoveChild(deEntity ett)
	{
		sceneList.Remove(ett);
	}
	
	public void ClearChild()
	{
		int i = sceneList.Count;
		while(i-- > 0)  
		{
			sceneList[i].game = null;
		}
	}
	
	public void Step()
	{
		int i = sceneList.Count;
		while(i-- > 0)  
		{
			// Walks the list backwards, calling each entity's step.
			sceneList[i].step();
		}
	}
}
