// Stand-in for the on-screen joystick package's input: its axes are the engine's (the host sets them).
using UnityEngine;

namespace CnControls
{
	public static class CnInputManager
	{
		public static float GetAxis(string axisName)
		{
			return Input.GetAxis(axisName);
		}
	}
}
