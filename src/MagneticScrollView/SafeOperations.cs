/*
 * Thin wrappers over Unity object creation, instantiation, destruction and AddComponent; every
 * NewGameObject overload funnels into the four-argument one.
 */
using System;
using UnityEngine;

namespace MagneticScrollView
{
	public static class SafeOperations
	{
		public static GameObject NewGameObject(string name)
		{
			// Passes an empty type array, so the component-taking constructor runs with no extra
			// components.
			return NewGameObject(name, (Transform)null, new System.Type[0]);
		}

		public static GameObject NewGameObject(string name, Transform parent)
		{
			return NewGameObject(name, parent, (System.Type[])null);
		}

		public static GameObject NewGameObject(string name, params System.Type[] components)
		{
			return NewGameObject(name, (Transform)null, components);
		}

		public static GameObject NewGameObject(string name, Transform parent, params System.Type[] components)
		{
			GameObject go;

			if (components != null)
			{
				go = new GameObject(name, components);
			}
			else
			{
				go = new GameObject(name);
			}

			// worldPositionStays false keeps the local transform values; a null parent leaves the
			// object at the scene root.
			go.transform.SetParent(parent, false);
			return go;
		}

		public static GameObject Instantiate(GameObject target)
		{
			return UnityEngine.Object.Instantiate(target);
		}

		public static GameObject Instantiate(GameObject target, Transform parent)
		{
			GameObject go = Instantiate(target);
			// Reparents after cloning, again keeping local values rather than world ones.
			go.transform.SetParent(parent, false);
			return go;
		}

		public static void Destroy(UnityEngine.Object obj)
		{
			UnityEngine.Object.Destroy(obj);
		}

		public static T SafeAddComponent<T>(this GameObject gameObject) where T : Component
		{
			return gameObject.AddComponent<T>();
		}
	}
}
