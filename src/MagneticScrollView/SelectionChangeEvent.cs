/*
 * A UnityEvent carrying a GameObject; Serializable lets Unity show and save its listeners.
 */
using UnityEngine;
using UnityEngine.Events;

namespace MagneticScrollView
{
	[System.Serializable]
	public class SelectionChangeEvent : UnityEvent<GameObject>
	{
	}
}
