using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Obmetec/Common/ObjectManager")]
public class ObjectManager : MonoBehaviour 
{
	/// <summary>
	/// Shared by every ObjectManager in the scene because it is static; entries survive scene
	/// changes until ClearResources empties the list.
	/// </summary>
	private static List<Object> mResources = new List<Object>();
	
	//Accessor 
	public static List<Object> Resource { get { return mResources; } set { mResources = value; } }
	
	//Used to load in all the resources so we can more efficiently manage memory and vars
	public static Object LoadResource(string path, string prefabName)
	{
		Object obj = null;
		bool bFound = false;
		
		//Loop through to find the previously added resource and return that
		for (int i = 0; i < mResources.Count; i++)
		{
			if (mResources[i] != null)
				if (mResources[i].name == prefabName) 
				{
					// Matched by asset name only, so two prefabs with the same name in different
					// folders resolve to whichever was cached first.
					obj = mResources[i];
					bFound = true;
				}
		}
		
		//Load a resource if not previously loaded
		if (!bFound)
		{
			obj = Resources.Load(path + prefabName);
			// A failed load is still added as null; later lookups skip null entries, so each miss
			// retries Resources.Load and appends another null.
			mResources.Add(obj);
		}
		
		//Throw an error if it couldn't be loaded and is (probably) misnamed
		if (obj == null)
			Debug.LogError("ObjectManager: " + prefabName + " hasn't been loaded before and the resource couldn't be located!");
		
		return obj;
	}
	
	//Unload the objects and clear the list
	public static void ClearResources()
	{
		int count = 0;
		for (int i = 0; i < mResources.Count; i++)
		{
			if (mResources[i] != null)
			{
				Resources.UnloadAsset(mResources[i]);
			}
			count++;
		}
		
		if (count == mResources.Count)
		{
			Debug.Log("ObjectManager: Resources cleared.");
			mResources.Clear();
		}
	}
	
	//Sets an object to disabled or enabled. Preferred over gameObject.SetActive() due to possible error if it
	//is accessed and the referenced object doesn't exist. 
	public static void Set_Active(GameObject obj, bool state)
	{
		if (obj != null)	
			obj.SetActive(state);
	}
	
	//Gets the current state of the object
	public static bool active_(GameObject obj)
	{
		bool state = false;
		
		if (obj != null)
			state = obj.activeInHierarchy;
		
		return state;
	}
	
	//Preferred way of setting an objects state. Less prone to break if the object doesn't exist. 
	public static void active_(GameObject obj, bool state)
	{
		if (obj != null)
			obj.SetActive(state);
	}
	
	//Returns the number of children within an object
	public static int GetChildCount(Transform obj)
	{
		int count = 0;
		
		if (obj != null)
			count = obj.childCount;
		
		return count;
	}
}
