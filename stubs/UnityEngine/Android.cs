// Stand-in for the Unity engine's Android bridge (AndroidJavaObject / AndroidJavaClass; there is no Java here). It is
// the billing stand-in: it answers as the store helper "com.bt.iab.IabManager" and the MyCard SDK would, through the
// callbacks the game names, but never paid. Only a test's own call may set TestPaid.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		// test-only switch: a purchase answers paid; nothing but a test sets it
		public static bool TestPaid;
		static int s_Token;

		readonly string m_Class;
		readonly string m_Receiver;

		public AndroidJavaObject(string className, params object[] args)
		{
			m_Class = className;
			if (className == "com.bt.iab.IabManager" && args.Length >= 2)
			{
				m_Receiver = (string)args[1];
				PlayerLoop.SendMessage(m_Receiver, "StartIABSetupSuccess", "");
			}
		}

		public void Call(string methodName, params object[] args)
		{
			if (m_Receiver == null) return;
			if (methodName == "OpenPurchaseActivity")
			{
				if (TestPaid) PlayerLoop.SendMessage(m_Receiver, "BuySuccess", args[0] + "/test-token-" + ++s_Token);
				else PlayerLoop.SendMessage(m_Receiver, "BuyFail", "not paid: purchase of " + args[0] + " was not made");
			}
			else if (methodName == "consume") PlayerLoop.SendMessage(m_Receiver, "ConsumeCallBack", (string)args[0]);
		}

		public void CallStatic(string methodName, params object[] args)
		{
			if (!m_Class.EndsWith("MyCardSDK") || methodName != "StartPayment") return;
			if (TestPaid) PlayerLoop.SendMessage((string)args[0], "PayCompleted", "{\"ReturnCode\":\"1\",\"ReturnMsg\":\"test\",\"PayResult\":\"3\",\"FacTradeSeq\":\"" + args[1] + "\"}");
			else PlayerLoop.SendMessage((string)args[0], "PayCancel", "not paid");
		}

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
