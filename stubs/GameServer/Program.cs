// Stand-in for the game's servers (not here): starts the Server on the port of the first row of
// Resources/connection/connection.xml and runs until the process is killed.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using GameDataReader;

namespace GameServerStandIn
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			XmlData.GetXmlTextReader = pFileName => new XmlTextReader(Path.Combine(AppContext.BaseDirectory, "Resources", "connection", pFileName + ".xml"));
			_CONNECTION_.Reader("connection");
			int nPort = new Server().Start(_CONNECTION_.m_Datas.Values.First().nPort);
			Console.WriteLine("GameServer listening on " + Server.g_pIP + ":" + nPort);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
