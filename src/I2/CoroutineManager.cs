/*
 * Runs coroutines for any caller, static code included, on one hidden host object that pInstance
 * creates on first access and keeps across scene loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace I2 {
	
	public class  CoroutineManager : MonoBehaviour
	{
		static CoroutineManager mInstance;

		public static CoroutineManager pInstance
		{
			get
			{
				if (mInstance == null) // Auto-create
				{
					var obj = new GameObject("_Coroutiner");
					// HideAndDontSave keeps the host out of the hierarchy and unsaved.
					obj.hideFlags = HideFlags.HideAndDontSave;

					mInstance = obj.AddComponent<CoroutineManager>();
				}
				return mInstance;
			}
		}

        void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }

        static public Coroutine Start(IEnumerator coroutine)
        {
            return pInstance.StartCoroutine(coroutine);
        }
    }
}
