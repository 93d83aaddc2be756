// Stand-in for the Facebook SDK (the SDK is not here): a sign-in stand-in on this machine, with no network. Init calls
// back at once; Login answers with a local user and a token made for this run; AppRequest answers with the recipients
// it was given. FBResult.Text is the JSON the callers parse.
using System.Collections.Generic;
using System.Text;

public delegate void InitDelegate();

public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
	readonly string m_Text;

	internal FBResult(string text) { m_Text = text; }

	public string Text { get { return m_Text; } }
}

public static class FB
{
	public static bool IsInitialized { get; private set; }
	public static string UserId { get; private set; }
	public static string AccessToken { get; private set; }

	public static void Init(InitDelegate onInitComplete, Facebook.HideUnityDelegate onHideUnity = null, string authResponse = null)
	{
		IsInitialized = true;
		if (onInitComplete != null) onInitComplete();
	}

	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		UserId = IFacebook.LocalUser.Id;
		AccessToken = IFacebook.LocalUser.Token;
		if (callback != null)
			callback(new FBResult("{\"is_logged_in\":true,\"user_id\":" + IFacebook.LocalUser.Quote(UserId) + ",\"access_token\":" + IFacebook.LocalUser.Quote(AccessToken) + "}"));
	}

	public static void ActivateApp() { }

	public static void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null,
		int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
	{
		if (callback == null) return;
		var json = new StringBuilder("{\"cancelled\":false,\"request\":\"1\",\"to\":[");
		for (int i = 0; to != null && i < to.Length; i++) json.Append(i > 0 ? "," : "").Append(IFacebook.LocalUser.Quote(to[i]));
		callback(new FBResult(json.Append("]}").ToString()));
	}
}

namespace Facebook
{
	public delegate void HideUnityDelegate(bool isGameShown);
}

namespace IFacebook
{
	// the one local user of this stand-in: a fixed id and a token made once a run
	internal static class LocalUser
	{
		internal const string Id = "100000000000001";
		internal static readonly string Token = "local-" + System.Guid.NewGuid().ToString("N");

		internal static string Quote(string s) { return "\"" + (s ?? "").Replace("\\", "\\\\").Replace("\"", "\\\"") + "\""; }
	}
}
