// Stand-in for Anti-Cheat Toolkit's detectors (CodeStage.AntiCheat.Detectors): detection starts but
// never fires on its own.
using UnityEngine.Events;

namespace CodeStage.AntiCheat.Detectors
{
    public static class SpeedHackDetector
    {
        public static void StartDetection(UnityAction callback) { }
    }

    public static class InjectionDetector
    {
        public static void StartDetection(UnityAction callback) { }
    }
}
