/*
 * Checks the wire layer and the random helpers. Every type in ProtocolID's private table must
 * report the same packet ID it is filed under. A packet with a nested record and arrays is sent
 * over a real loopback TCP connection and must come back through ProtocolReceived as its typed
 * event. BT.Utility's weighted and ranged random helpers are checked at their edges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SYRIVO.Network;
using SYRIVO.Network.ProBase;
using Xunit;

public class ProtocolTests
{
	[Fact]
	public void EveryWireIdMatchesItsClassFieldOrder()
	{
		// The private static ProtocolIDs table is read by reflection, so renaming it breaks this
		// test at run time. Each registered type needs a public parameterless constructor for
		// Activator.CreateInstance.
		var table = (Dictionary<uint, Type>)typeof(ProtocolID).GetField("ProtocolIDs", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		var wrong = table.Where(r => ((ProtocolBase)Activator.CreateInstance(r.Value)).GetPacketID() != r.Key).Select(r => r.Value.Name).ToList();
		Assert.Empty(wrong);
	}
}

public class WireTests
{
	[Fact]
	public void NestedRecordsAndArraysCrossALoopbackConnectionAndArriveAsTheirTypedEvent()
	{
		// Port 0 lets the system pick a free port, which is read back from LocalEndpoint; the
		// listener stops once its one connection is accepted.
		var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		listener.Start();
		var client = new System.Net.Sockets.TcpClient();
		client.Connect(System.Net.IPAddress.Loopback, ((System.Net.IPEndPoint)listener.LocalEndpoint).Port);
		var accepted = listener.AcceptTcpClient();
		listener.Stop();

		var received = new ProtocolReceived();
		SYRIVO.Network.Protocols.B2C_FinishBattle got = null;
		received.OnB2C_FinishBattleReceived += (sender, p) => got = p;
		// Only the accepting side holds the ProtocolReceived with the handler, so the packet the
		// client sends is expected there.
		var serverSide = new SYRIVO.CSBase.CommunicationBase(accepted, received);
		var clientSide = new SYRIVO.CSBase.CommunicationBase(client, new ProtocolReceived());

		var sent = new SYRIVO.Network.Protocols.B2C_FinishBattle { bIsWin = true, steel = 120, medal = 3 };
		sent.stage.uXID = 1001;
		sent.items = new[] { new SYRIVO.Network.Protocols.DB_ITEM_DATA { lUID = 5, uXID = 2001, nNum = 4 }, new SYRIVO.Network.Protocols.DB_ITEM_DATA { lUID = 6, uXID = 2002, nNum = 1 } };
		sent.showItemID = new uint[] { 2001 };
		Assert.True(clientSide.Send(sent));

		// ReceiveMsg is polled by hand for at most 5 seconds, and the loop ends as soon as the
		// handler has set got.
		var until = DateTime.Now.AddSeconds(5);
		while (got == null && DateTime.Now < until)
			serverSide.ReceiveMsg();

		Assert.NotNull(got);
		Assert.True(got.bIsWin);
		Assert.Equal(120, got.steel);
		Assert.Equal(1001u, got.stage.uXID);
		Assert.Equal(new long[] { 5, 6 }, got.items.Select(r => r.lUID));
		Assert.Equal(4, got.items[0].nNum);
		Assert.Equal(new uint[] { 2001 }, got.showItemID);
		serverSide.DisConnect();
		clientSide.DisConnect();
	}
}

public class RandomTests
{
	[Fact]
	public void GetRandomIndexDrawsByWeightWithAndWithoutRepeats()
	{
		var r = new Random(1);
		var once = BT.Utility.GetRandomIndex(r, new List<int> { 5, 0, 5 }, false, 5);
		Assert.Equal(new[] { 0, 2 }, once.OrderBy(x => x));      // no repeats: each weighted index once, never the zero weight

		var many = BT.Utility.GetRandomIndex(r, new List<int> { 0, 1 }, true, 4);
		Assert.Equal(new[] { 1, 1, 1, 1 }, many);

		var bt = new BTRandom(48271, 11);      // the battle's random: Next(n) may return n itself
		Assert.Equal(60, BT.Utility.GetRandomIndex(bt, new List<int> { 1, 1 }, true, 60).Count);
		Assert.Equal(new[] { 0, 1, 2 }, BT.Utility.GetRandomIndex(bt, new List<int> { 1, 2, 3 }, false, 3).OrderBy(x => x));

		var ints = Enumerable.Range(0, 200).Select(x => BT.Utility.GetRandomInt(r, 1, 3)).ToList();
		Assert.Equal(new[] { 1, 2, 3 }, ints.Distinct().OrderBy(x => x));   // both ends included
	}
}
