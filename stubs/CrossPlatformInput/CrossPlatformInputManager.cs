// Stand-in for the CrossPlatformInput part of Unity's Standard Assets, not that code itself: it answers
// from the engine stand-in's Input.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		public static float GetAxis(string name) => Input.GetAxis(name);

		public static bool GetButtonDown(string name) => Input.GetButtonDown(name);
	}
}
