// Stand-in for Sky Studio (Funly.SkyStudio): SkyProfile, TimeOfDayController. Not the library: plain state holders.
using UnityEngine;

namespace Funly.SkyStudio {
    /// <summary>A sky's look; here only its asset name.</summary>
    public class SkyProfile : ScriptableObject { }

    /// <summary>Renders the sky of its profile; here it keeps the profile and says when it changes.</summary>
    public class TimeOfDayController : MonoBehaviour {
        SkyProfile profile;

        public SkyProfile skyProfile {
            get { return profile; }
            set {
                profile = value;
                Engine.Log("[SkyStudio] skyProfile " + (value == null ? "none" : value.name));
            }
        }
    }
}
