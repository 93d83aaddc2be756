// Stand-in for the Unity engine's WWW download (the engine is not here): `file:` addresses read the file at once;
// any other address ends at once with an error, as there is no network. No asset bundles or textures.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class WWW
	{
		readonly string m_Text;
		readonly string m_Error;

		public WWW(string url)
		{
			try
			{
				if (!url.StartsWith("file:", StringComparison.OrdinalIgnoreCase)) m_Error = "no network here: " + url;
				else m_Text = File.ReadAllText(new Uri(url).LocalPath, Encoding.UTF8);
			}
			catch (Exception e)
			{
				m_Error = e.Message;
			}
		}

		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

		public bool isDone { get { return true; } }
		public string error { get { return m_Error; } }
		public string text { get { return m_Text ?? ""; } }
		public AssetBundle assetBundle { get { return null; } }
		public Texture2D texture { get { return null; } }
	}
}
