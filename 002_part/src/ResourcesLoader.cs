/*
 * Static entry point that forwards requests to the ResourcesLoadManager registered in its Awake.
 * In LOCAL data mode, Load and LoadVersion read synchronously from Resources. Otherwise they
 * answer from the LoadResList bundle cache when they can and queue a download when they cannot.
 * Callbacks receive the AssetBundle itself, passed as a UnityEngine.Object.
 */
using UnityEngine;
using System.Collections.Generic;

public static class ResourcesLoader
{
	public delegate void delLoadCallBack(UnityEngine.Object aObj);
	public static ResourcesLoadManager m_ResourcesLoadManager;
	public static Dictionary<string,ResourcesObj> LoadResList = new Dictionary<string, ResourcesObj>();
	public static void API(string pPath,System.Action<object> loadCallBack)
	{
		m_ResourcesLoadManager.API(pPath,loadCallBack);
	}

	public static void GetTexture2D(string pFBUID,System.Action<object> loadCallBack)
	{
		string path = string.Format("https://graph.facebook.com/{0}/picture",pFBUID); 
		m_ResourcesLoadManager.GetTexture2D(path,loadCallBack);
	}

	public static void LoadVersion(string pPath,delLoadCallBack loadCallBack)
	{
		if(GameMainObj.g_DataMode == GameMainObj.DATA_MODE.LOCAL)
		{
			UnityEngine.Object aObj = Resources.Load(pPath);

            if(aObj != null)
            {
                // If nothing exists at the path, the callback is never called.
                loadCallBack(aObj);
            }
			return;
		}
	
		ResourcesObj aResObj = null;
		LoadResList.TryGetValue(pPath,out aResObj);

		if(aResObj != null)
		{
			if(loadCallBack != null)
			{
				// Any cached entry is reused here, whatever its stored version.
				loadCallBack(LoadResList[pPath].m_aAsset);
			}
			
			return;
		}
		
		m_ResourcesLoadManager.VersionLoading(pPath,loadCallBack);
	}

	public const string m_XMLPath = "setting/";
	public const string m_VersionPath = "version/";
	public const string m_ConnectionPath = "connection/";
	public const string m_GUIPath = "ResGUI/";
	public static void Load(string pPath,delLoadCallBack loadCallBack)
	{
		// The version table value is checked against 1 only after the LOCAL branch, which ignores
		// it.
		int nVer = GameDataReader._VERSION_.GetVer(pPath);
		
		//檢查....Object非從AssetBundle中Load
		if(GameMainObj.g_DataMode == GameMainObj.DATA_MODE.LOCAL)
		{
			UnityEngine.Object aObj = Resources.Load(pPath);
			
            if(aObj != null)
            {
                loadCallBack(aObj);
            }
			return;
		}
		
		if(nVer < 1)
		{
			throw new System.Exception("物件不在版本表中 : " + pPath);
		}
		
		ResourcesObj aResObj = null;
		LoadResList.TryGetValue(pPath,out aResObj);
		
		// Example: an entry cached at version 3 with a table value of 4 skips this branch and
		// downloads version 4, which then replaces the entry.
		if(aResObj != null && aResObj.m_nVer == nVer)
		{
			if(loadCallBack != null)
			{
				loadCallBack(LoadResList[pPath].m_aAsset);
			}
			
			return;
		}
		
		m_ResourcesLoadManager.ResLoading(pPath,loadCallBack,nVer);
	}
}

public class ResourcesObj
{
	public string m_pUrl;
	public int m_nVer;
	public AssetBundle m_aAsset;

	public ResourcesObj(string pUrl,int nVer,AssetBundle aAsset)
	{
		m_pUrl = pUrl;
		m_nVer = nVer;
		m_aAsset = aAsset;
	}
}
