/*
 * A serializable target-and-method pair; Execute sends MethodName to Target's GameObject with
 * Sender only when LocalizationManager.IsPlaying() holds, ignoring missing receivers.
 */
using System;
using UnityEngine;

namespace I2.Loc
{
	[Serializable]
	public class EventCallback
	{
		public UnityEngine.MonoBehaviour Target;
		
		public string MethodName = string.Empty;

		public void Execute (UnityEngine.Object Sender = null)
		{
			if (HasCallback() && LocalizationManager.IsPlaying())
            {
                Target.gameObject.SendMessage(MethodName, Sender, SendMessageOptions.DontRequireReceiver);
            }
		}
		
		public bool HasCallback ()
		{
			return Target != null && !string.IsNullOrEmpty(MethodName);
		}
	}
}
