using System;
using UnityEngine;

namespace MagneticScrollView
{
	public static class SafeOperations
	{
		public static GameObject NewGameObject(string name)
		{
			// An empty type array rather than null, so the constructor overload taking components
			// is used.
			GameObject go = NewGameObject(name, (Transform)null, new System.Type[0]);
			return go;
		}

		public static GameObject NewGameObject(string name, Transform parent)
		{
			GameObject go = NewGameObject(name, parent, (System.Type[])null);
			return go;
		}

		public static GameObject NewGameObject(string name, params System.Type[] components)
		{
			GameObject go = NewGameObject(name, (Transform)null, components);
			return go;
		}

		/// <summary>
		/// A null components array falls back to the plain constructor. SetParent with false keeps
		/// local values, so the object sits at its parent's local origin; a null parent leaves it
		/// at the scene root.
		/// </summary>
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

			go.transform.SetParent(parent, false);
			return go;
		}

		public static GameObject Instantiate(GameObject target)
		{
			GameObject go = UnityEngine.Object.Instantiate(target);
			return go;
		}

		public static GameObject Instantiate(GameObject target, Transform parent)
		{
			GameObject go = Instantiate(target);
			// With false, the clone keeps its local position, rotation and scale under the new
			// parent instead of its world placement.
			go.transform.SetParent(parent, false);
			return go;
		}

		public static void Destroy(UnityEngine.Object obj)
		{
			UnityEngine.Object.Destroy(obj);
		}

		public static T SafeAddComponent<T>(this GameObject gameObject) where T : Component
		{
			T component = gameObject.AddComponent<T>();
			return component;
		}
	}
}
