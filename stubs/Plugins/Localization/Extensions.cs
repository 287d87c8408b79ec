// Stand-in for the localization plug-in's extension points (I2.Loc) that the example scripts under src/I2
// build on: the term-picker attribute, global parameters and bundle resource managers.
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
	// Marks a string field as a term (an editor picker in the plug-in; nothing at run time).
	public class TermsPopupAttribute : PropertyAttribute
	{
		public string Filter;

		public TermsPopupAttribute(string filter = null)
		{
			Filter = filter;
		}
	}

	// Base of components that give values for parameters in translations ("{[NAME]}"), while enabled.
	public class RegisterGlobalParameters : MonoBehaviour
	{
		void OnEnable()
		{
			LocalizationManager.ParamManagers.Add(this);
		}

		void OnDisable()
		{
			LocalizationManager.ParamManagers.Remove(this);
		}

		public virtual string GetParameterValue(string ParamName)
		{
			return null;
		}
	}

	public interface IResourceManager_Bundles
	{
		T LoadFromBundle<T>(string path) where T : Object;
	}

	// Holds the managers that can load localized assets from asset bundles.
	public class ResourceManager
	{
		static ResourceManager mInstance;

		public List<IResourceManager_Bundles> mBundleManagers = new List<IResourceManager_Bundles>();

		public static ResourceManager pInstance
		{
			get
			{
				if (mInstance == null)
					mInstance = new ResourceManager();
				return mInstance;
			}
		}
	}
}
