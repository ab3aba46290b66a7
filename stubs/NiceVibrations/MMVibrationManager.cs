// Stand-in for Nice Vibrations (MoreMountains.NiceVibrations): MMVibrationManager, HapticTypes. Not the library: prints each haptic.
using UnityEngine;

namespace MoreMountains.NiceVibrations {
    public enum HapticTypes { LightImpact, MediumImpact }

    /// <summary>Plays haptics; here each one prints a line.</summary>
    public static class MMVibrationManager {
        public static void Haptic(HapticTypes type) {
            Engine.Log("[MMVibrationManager] Haptic " + type);
        }
    }
}
