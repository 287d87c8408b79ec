// Stand-in for the engine's Java bridge on Android: there is no device here, so calls do nothing and reads give nothing.
using System;

namespace UnityEngine
{
	public partial class AndroidJavaObject : IDisposable
	{
		internal AndroidJavaObject()
		{
		}

		public T GetStatic<T>(string fieldName)
		{
			return default(T);
		}

		public void Dispose()
		{
		}
	}

	public partial class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
		}
	}
}
