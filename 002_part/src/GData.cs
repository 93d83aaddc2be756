/*
 * Holds shared player state in static fields: the cached player data, the coin purchase helper and
 * a map of friend IDs to names. IniFBFriendData asks the Graph API for the friend list and
 * rebuilds the map from the response's data array. If login has already succeeded, it sends the
 * friend IDs to the server. It then marks the friend list ready.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;


public static class GData 
{
	/// <summary>
	/// 玩家資料
	/// </summary>
	public static ClientPlayerDataCache g_PlayerData = new ClientPlayerDataCache();

	/// <summary>
	/// Purchases of shop rows with coins
	/// </summary>
	public static Iap g_Iap = new Iap();

    /// <summary>
    /// Swaps in a new empty cache; code that kept the old reference keeps the old object.
    /// </summary>
    public static void ReIniPlayerDataCache()
    {
        g_PlayerData = new ClientPlayerDataCache();
    }

	public static Dictionary<string, string> m_FBIDAndName = new Dictionary<string, string>();
	public static bool m_bFBIDIniFinish = false ;
	public static bool m_bLoginSuccess = false;

	public static void IniFBFriendData()
	{
		string url = "https://graph.facebook.com/" + FB.UserId + "/friends";
        url += "?access_token=" + FB.AccessToken;
		ResourcesLoader.API(
			url,
			(obj) =>
			{
				m_FBIDAndName.Clear();
				Newtonsoft.Json.Linq.JToken token = Newtonsoft.Json.Linq.JToken.Parse(obj.ToString()); 
				List<Newtonsoft.Json.Linq.JToken> aTokens = token.Value<Newtonsoft.Json.Linq.JToken>("data").ToList();
				foreach (Newtonsoft.Json.Linq.JToken aToken in aTokens)
				{
					m_FBIDAndName[aToken.Value<string>("id")] = aToken.Value<string>("name");
				}
				if (m_bLoginSuccess)
				{
					TalvoviaTool.Send(new SYRIVO.Network.Protocols.LoadGameData()
					{
						pFBFriendUID = m_FBIDAndName.Keys.ToArray()
					});
				}
				m_bFBIDIniFinish = true;
			}
			);
	}
}
