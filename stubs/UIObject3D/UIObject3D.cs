// Stand-in for UI Object 3D (UI.ThreeDimensional): UIObject3D. Not the library: an empty behaviour.
using UnityEngine;

namespace UI.ThreeDimensional {
    /// <summary>Shows a 3D object inside the UI; here it does nothing.</summary>
    public class UIObject3D : MonoBehaviour { }
}
