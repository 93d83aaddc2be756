// Stand-in for the game's servers (not here): starts the Server at the address and port of the first row of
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
			_CONNECTION_ connection = _CONNECTION_.m_Datas.Values.First();
			int nPort = new Server().Start(connection.pIP, connection.nPort);
			Console.WriteLine("GameServer listening on " + connection.pIP + ":" + nPort);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
