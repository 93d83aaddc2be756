/*
 * Wraps a TcpClient to send and receive length-framed protocol packets. Send writes a 4-byte
 * length and then the packed protocol under a lock. ReceiveMsg is polled: it appends any available
 * bytes to a pending buffer and does at most one parsing step per call, first reading the length
 * and then the whole frame once enough bytes have arrived. Parsed packets go to the
 * ProtocolReceived callback and are also returned. Any I/O error or bad length goes through
 * DisConnect, which closes the socket once and raises m_DisConnectEvent.
 */
using System;
using System.Linq;
using System.Net.Sockets;
using System.Collections.Generic;
using SYRIVO.Network;
using SYRIVO.Network.ProBase;

namespace SYRIVO.CSBase
{
  public class CommunicationBase
  {
    private object m_SendLocker = new object();
    /// <summary>
    /// Bytes read but not yet consumed as a frame; each handled frame is removed from the front.
    /// </summary>
    protected List<byte> m_TempReceiveMsg = new List<byte>();
    /// <summary>
    /// Length read from the current frame's 4-byte prefix, or -1 while no prefix has been read.
    /// </summary>
    protected int nEvent = -1;
    /// <summary>
    /// Scratch buffer for socket reads and frame payloads; it is replaced by a larger array when a
    /// payload does not fit.
    /// </summary>
    protected byte[] receiveBytes = new byte[65536];
    public readonly ProtocolReceived m_protocolReceived;
    public TcpClient m_client;
    public bool m_bDisConnect;
    /// <summary>
    /// Keeps DisConnect from closing the socket and firing the event more than once.
    /// </summary>
    private bool m_IsPreDispose;
    public long m_LastPingTicks;

    public event Action m_DisConnectEvent;

    protected CommunicationBase()
    {
    }

    public CommunicationBase(TcpClient client, ProtocolReceived protocolReceived)
    {
      this.m_client = client;
      this.m_client.ReceiveTimeout = 30000;
      this.m_client.SendTimeout = 30000;
      this.m_client.ReceiveBufferSize = 65535;
      this.m_protocolReceived = protocolReceived;
	}

    public virtual bool Send(ProtocolBase protocol)
    {
      if (m_bDisConnect)
        return false;
      var bytes = protocol.Pack();
      try
      {
        var networkStream = m_client.GetStream();
        // The lock keeps each length prefix next to its body on the stream when several threads
        // send.
        lock (m_SendLocker)
        {
          // The length covers the 4-byte hash ID plus the field data and is written in machine
          // byte order, matching BitConverter in ReceiveMsg.
          networkStream.Write(BitConverter.GetBytes(bytes.Length), 0, 4);
          networkStream.Write(bytes, 0, bytes.Length);
        }
      }
      catch (Exception)
      {
        System.Console.WriteLine(string.Concat("CommunicationBase.cs  SendProtocol  DisConnect!!", string.Concat("   Protocol:",
          protocol.GetType().Name)));
        DisConnect();
        return false;
      }
      return true;
    }

    protected virtual string GetSomeMsg()
    {
      return string.Empty;
    }

    public virtual ProtocolBase ReceiveMsg()
    {
      if (!m_bDisConnect)
      {
        try
        {
          var networkStream = m_client.GetStream();
          if (networkStream.CanRead && networkStream.DataAvailable)
          {
            var num = networkStream.Read(receiveBytes, 0, receiveBytes.Length);
            m_TempReceiveMsg.AddRange(receiveBytes.Take(num));
          }
        }
        catch (Exception )
        {
          System.Console.WriteLine("CommunicationBase.cs  ReceiveMsg  DisConnect!!");
          DisConnect();
          return null;
        }
        // This call only reads the length, and the frame is parsed on a later call, so every frame
        // takes at least two calls.
        if (nEvent < 0)
        {
          if (m_TempReceiveMsg.Count >= 4)
          {
            m_TempReceiveMsg.CopyTo(0, receiveBytes, 0, 4);
            nEvent = BitConverter.ToInt32(receiveBytes, 0);
          }
        }
        else if (nEvent >= 4)
        {
          // Example: a 10-byte packet arrives as 14 bytes, so nEvent is 10 and the frame is
          // complete at 14 buffered bytes. Bytes 4 to 7 are the ID, bytes 8 to 13 are the fields,
          // and all 14 bytes are then removed.
          if (nEvent <= m_TempReceiveMsg.Count - 4)
          {
            m_TempReceiveMsg.CopyTo(4, receiveBytes, 0, 4);
            var eventId = BitConverter.ToUInt32(receiveBytes, 0);
            if (receiveBytes.Length < nEvent - 4)
              receiveBytes = new byte[nEvent - 4];
            m_TempReceiveMsg.CopyTo(8, receiveBytes, 0, nEvent - 4);
            // receiveBytes may be longer than the payload, but fields are read by their own length
            // prefixes, so trailing bytes are ignored. A null type makes UnPack return null.
            ProtocolBase protocolBase = ProtocolBase.UnPack(receiveBytes, ProtocolID.GetType(eventId));
            if (m_protocolReceived != null)
              m_protocolReceived.OnProtocolReceived(this, eventId, protocolBase);

            m_TempReceiveMsg.RemoveRange(0, nEvent + 4);
            nEvent = -1;
            return protocolBase;
          }
        }
        else
        {
          // A length below 4 cannot even hold the packet ID, so the connection is dropped.
          System.Console.WriteLine("CommunicationBase.cs  ReceiveMsg  DisConnect!!");
          DisConnect();
          return null;
        }
      }
      return null;
    }

    public virtual void DisConnect()
    {
        if (m_IsPreDispose)
            return;
        m_IsPreDispose = true;
        m_bDisConnect = true;
		m_client.Close();
		if (m_DisConnectEvent != null)
            m_DisConnectEvent.Invoke();
	}
  }
}
