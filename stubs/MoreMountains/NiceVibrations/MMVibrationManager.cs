// Stand-in for the phone's vibration (NiceVibrations' MMVibrationManager): each haptic goes to the log.
using UnityEngine;

namespace MoreMountains.NiceVibrations
{
    public static class MMVibrationManager
    {
        public static void Haptic(HapticTypes type) => Debug.Log("haptic: " + type);

        public static void iOSInitializeHaptics()
        {
        }
    }
}
