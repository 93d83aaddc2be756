/*
 * Handles downloads for ResourcesLoader: asset bundles, and web requests for text or textures,
 * with one coroutine per distinct path. A request for a path that is already pending chains its
 * callback onto the stored delegate, and only the first request starts a coroutine. Each coroutine
 * waits 0.1 s, then polls until m_OnLoading is below nMaxLoadCount; with a limit of 1, only one
 * download runs at a time. When a download ends, the combined callback receives the result, or
 * null on error, and the path's entry is removed.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class ResourcesLoadManager : GeneralObj
{
	public const string Platform = "Android";

	public static string WWW_URL = string.Format("https://assets.example/assetbundle/{0}/res/{1}_{2}/", "PW", Platform, DEFINE.ALL_DEFINE.VERSION); 

	/// <summary>
	/// 1/32 s, or 0.03125 s. It is both the Update throttle and the poll interval while a coroutine
	/// waits for a free download slot.
	/// </summary>
	const float m_CheckTimeRange = 1.0f / 32.0f;

	float 		m_fNextCheckTime;

	const int nMaxLoadCount = 1;
	/// <summary>
	/// Count of downloads in flight. It rises before each WWW is created and falls once that WWW
	/// finishes, on success or on error.
	/// </summary>
	int m_OnLoading = 0;


	/// <summary>
	/// Pending bundle callbacks per path, shared by ResLoading and VersionLoading. The same path
	/// requested through both merges into one entry and one download.
	/// </summary>
	Dictionary<string,ResourcesLoader.delLoadCallBack> m_LoadingMissions =
		new Dictionary<string, ResourcesLoader.delLoadCallBack>();

	/// <summary>
	/// API and GetTexture2D share this map. While a path is pending, a request of the other kind
	/// only adds its callback, and that callback receives the first request's result, which is text
	/// or a texture.
	/// </summary>
	Dictionary<string,System.Action<object>> m_APIMissions =
		new Dictionary<string, System.Action<object>>();
	protected void Awake () 
	{
		// ResourcesLoader's static methods call through this field, so this Awake must run before
		// any of them is used.
		ResourcesLoader.m_ResourcesLoadManager = this;
	}
	protected override void  Update()
	{
		base.Update();
		// Real time is used, so the throttle does not depend on Time.timeScale.
		if(Time.realtimeSinceStartup > m_fNextCheckTime)
		{
			CheckLoad();
			m_fNextCheckTime =  Time.realtimeSinceStartup + m_CheckTimeRange;
		}
	}

	void CheckLoad()
	{
	
	}

	public static string GetPackName(string pFullPathName)
	{
		// Example: "ResGUI/UI//Obj" first becomes "ResGUI/UI/Obj", then "ResGUI.UI.Obj", giving
		// "PW." + the TW name + ".ResGUI.UI.Obj.unity3d".
		return "PW."+ TalvoviaTool.GetName(DEFINE.COUNTRY_VERSION.TW) + "." + pFullPathName.Replace("//","/").Replace("/",".") + ".unity3d";
	} 

	public void ResLoading(string pPath,ResourcesLoader.delLoadCallBack loadCallBack,int nVer)
	{
		bool bFirstRequest = !m_LoadingMissions.ContainsKey(pPath);

		if(bFirstRequest)
		{
			m_LoadingMissions[pPath] = loadCallBack;
		}
		else
		{
			// Delegate + builds a multicast delegate, so every merged caller is invoked in request
			// order when the load ends.
			m_LoadingMissions[pPath] = m_LoadingMissions[pPath] + loadCallBack;
		}

		if(bFirstRequest)
		{
			StartCoroutine(StartLoad(pPath,nVer));
		}
	}

	public void VersionLoading(string pPath,ResourcesLoader.delLoadCallBack loadCallBack)
	{
		bool bFirstRequest = !m_LoadingMissions.ContainsKey(pPath);
		
		if(bFirstRequest)
		{
			m_LoadingMissions[pPath] = loadCallBack;
		}
		else
		{
			m_LoadingMissions[pPath] = m_LoadingMissions[pPath] + loadCallBack;
		}
		
		if(bFirstRequest)
		{
			StartCoroutine(StartLoadVersion(pPath));
		}
	}

	public void GetTexture2D(string pPath,System.Action<object> loadCallBack)
	{
		bool bFirstRequest = !m_APIMissions.ContainsKey(pPath);
		
		if(bFirstRequest)
		{
			m_APIMissions[pPath] = loadCallBack;
		}
		else
		{
			m_APIMissions[pPath] = m_APIMissions[pPath] + loadCallBack;
		}
		
		if(bFirstRequest)
		{
			StartCoroutine(GetTexture2D(pPath));
		}
	}

	public void API(string pPath,System.Action<object> loadCallBack)
	{
		bool bFirstRequest = !m_APIMissions.ContainsKey(pPath);
		
		if(bFirstRequest)
		{
			m_APIMissions[pPath] = loadCallBack;
		}
		else
		{
			m_APIMissions[pPath] = m_APIMissions[pPath] + loadCallBack;
		}
		
		if(bFirstRequest)
		{
			StartCoroutine(API(pPath));
		}
	}

	public IEnumerator GetTexture2D(string pPath)
	{
		yield return new WaitForSeconds(0.1f);
		
		// Coroutines all run on the main thread, so this check and the increment below cannot
		// interleave with another coroutine.
		while(m_OnLoading >= nMaxLoadCount)
		{
			yield return new WaitForSeconds(m_CheckTimeRange);
		}
		
		m_OnLoading++;
		
		WWW API = new WWW(pPath);

		while(!API.isDone)
		{
			yield return API;
		}

		m_OnLoading--;

		if(API.error != null)
		{
			// On error the entry is removed and the callbacks are called with null, so later
			// requests for the same path start a new download.
			System.Action<object> errCallBack = null;
			m_APIMissions.TryGetValue(pPath,out errCallBack);
			m_APIMissions.Remove(pPath);
			if(errCallBack != null)
			{
				errCallBack(null);
			}
			yield break;
		}
		
		System.Action<object> loadCallBack = null;
		
		m_APIMissions.TryGetValue(pPath,out loadCallBack);
		
		if(loadCallBack != null)
		{
			loadCallBack(API.texture);
		}

		m_APIMissions.Remove(pPath);
	}

	public IEnumerator API(string pPath)
	{
		yield return new WaitForSeconds(0.1f);
		
		while(m_OnLoading >= nMaxLoadCount)
		{
			yield return new WaitForSeconds(m_CheckTimeRange);
		}
		
		m_OnLoading++;
		
		WWW API = new WWW(pPath);
		
		while(!API.isDone)
		{
			yield return API;
		}
		
		m_OnLoading--;
		
		if(API.error != null)
		{
			System.Action<object> errCallBack = null;
			m_APIMissions.TryGetValue(pPath,out errCallBack);
			m_APIMissions.Remove(pPath);
			if(errCallBack != null)
			{
				errCallBack(null);
			}
			yield break;
		}
		
		System.Action<object> loadCallBack = null;
		
		m_APIMissions.TryGetValue(pPath,out loadCallBack);
		
		if(loadCallBack != null)
		{
			loadCallBack(API.text);
		}
		
		m_APIMissions.Remove(pPath);
	}

	public IEnumerator StartLoad(string pPath,int nVer)
	{
		yield return new WaitForSeconds(0.1f);

		while(m_OnLoading >= nMaxLoadCount)
		{
			yield return new WaitForSeconds(m_CheckTimeRange);
		}

		m_OnLoading++;
		
		// Appending the current tick count gives each request a distinct URL. The cache version
		// passed to LoadFromCacheOrDownload comes from nVer.
		string path = WWW_URL + GetPackName(pPath) + "?v=" + System.DateTime.Now.Ticks;
		WWW bundle = WWW.LoadFromCacheOrDownload(path,nVer);
		
		while(!bundle.isDone)
		{
			yield return bundle;
		}

		m_OnLoading--;

		if(bundle.error != null)
		{ // Error at downloading.
			Debug.Log(bundle.error + " " + path);
			ResourcesLoader.delLoadCallBack errCallBack = null;
			m_LoadingMissions.TryGetValue(pPath,out errCallBack);
			m_LoadingMissions.Remove(pPath);
			if(errCallBack != null)
			{
				errCallBack(null);
			}
			yield break;
		}
		ResourcesObj aResObj = new ResourcesObj(pPath,nVer,bundle.assetBundle);
		// The bundle is cached before callbacks run, so a ResourcesLoader.Load for the same
		// version made inside a callback finds this entry.
		ResourcesLoader.LoadResList[pPath] = aResObj;
		
		ResourcesLoader.delLoadCallBack loadCallBack = null;
		
		m_LoadingMissions.TryGetValue(pPath,out loadCallBack);
		
		if(loadCallBack != null)
		{
			loadCallBack(aResObj.m_aAsset);
		}
		
		m_LoadingMissions.Remove(pPath);
	}

	public IEnumerator StartLoadVersion(string pPath)
	{
		yield return new WaitForSeconds(0.1f);
		
		while(m_OnLoading >= nMaxLoadCount)
		{
			yield return new WaitForSeconds(m_CheckTimeRange);
		}
		
		m_OnLoading++;
		
		string path = WWW_URL + GetPackName(pPath) + "?v=" + System.DateTime.Now.Ticks;
		WWW bundle = new WWW (path);
		
		while(!bundle.isDone)
		{
			yield return bundle;
		}
		
		m_OnLoading--;
		
		if(bundle.error != null)
		{ // Error at downloading.
			Debug.Log(bundle.error + "  " + path);
			ResourcesLoader.delLoadCallBack errCallBack = null;
			m_LoadingMissions.TryGetValue(pPath,out errCallBack);
			m_LoadingMissions.Remove(pPath);
			if(errCallBack != null)
			{
				errCallBack(null);
			}
			yield break;
		}
		
		// Stored with version 0, so ResourcesLoader.Load, which needs a version of at least 1,
		// never reuses this entry, while LoadVersion reuses any entry.
		ResourcesObj aResObj = new ResourcesObj(pPath,0,bundle.assetBundle);
		ResourcesLoader.LoadResList[pPath] = aResObj;
		
		ResourcesLoader.delLoadCallBack loadCallBack = null;
		
		m_LoadingMissions.TryGetValue(pPath,out loadCallBack);
		
		if(loadCallBack != null)
		{
			loadCallBack(aResObj.m_aAsset);
		}
		
		m_LoadingMissions.Remove(pPath);
	}
}
