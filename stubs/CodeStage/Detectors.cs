// Stand-in for CodeStage Anti-Cheat's detectors: a started detector never detects by itself; SimulateDetection (a test's call, or the example's `cheat` command) fires its callback once.
namespace CodeStage.AntiCheat.Detectors
{
	public static class ObscuredCheatingDetector
	{
		private static System.Action detected;

		// The scene's detector calls back its handler (the example passes CAntiCheatDetectionEvent.OnDetected).
		public static void StartDetection(System.Action callback) { detected = callback; }

		// Stand-in only: acts as if cheating were found; like a real detector it stops after reporting.
		public static void SimulateDetection()
		{
			System.Action cb = detected;
			detected = null;
			if (cb != null) cb();
		}
	}
}
