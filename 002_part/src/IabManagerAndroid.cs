/*
 * Wraps an Android Java billing helper. init builds the helper from the public key, the
 * comma-joined product IDs and the name of the BuyCoinWnd GameObject, which receives the helper's
 * replies. A setup success message lists pending purchases, which Consume sends back as a single
 * consume call. Purchase and consume replies are forwarded to the base class events.
 */
using SYRIVO.Network.Protocols;
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class IabManagerAndroid : IabManager
{
    const string g_pPublicKey = "YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY";
    AndroidJavaObject mIABHelperObj = null;

    protected override void Ini()
    {
        init(g_pPublicKey);
    }

    public override void Buy(uint uXid)
    {
        purchase(uXid.ToString());
    }

    public void ReIni()
    {
        init(g_pPublicKey);
    }

    /// <summary>
    /// 初始化服务
    /// </summary>
    public void init(string base64EncodedPublicKey)
    {
        // SetProductIDCol must have run first, because Select throws on a null list. For example,
        // IDs 101 and 102 become "101,102".
        string pids = string.Join(",", m_ProductIDCol.Select(tar =>tar.id.ToString()).ToArray());
        // Releases any earlier helper first, so ReIni doesn't leave the previous Java object
        // alive.
        dispose();
        // BuyCoinWnd.g_Self must exist at this point; its name is what the Java side addresses
        // replies to.
        mIABHelperObj = new AndroidJavaObject("com.bt.iab.IabManager", base64EncodedPublicKey, BuyCoinWnd.g_Self.name, pids);
    }

    /// <summary>
    /// 释放掉所有已经创建的对象
    /// </summary>
    public void dispose()
    {
        if (mIABHelperObj != null)
        {
            // Lets the Java side clean up before the JNI reference is released. The field is then
            // cleared, so later purchase and consume calls do nothing.
            mIABHelperObj.Call("dispose");
            mIABHelperObj.Dispose();
            mIABHelperObj = null;
        }
    }

    public void purchase(string strSKU)
    {
        // Calls made before init, or after dispose, silently do nothing.
        if (mIABHelperObj != null)
        {
            // The SKU is passed twice, followed by the player's account ID as text.
            mIABHelperObj.Call("OpenPurchaseActivity", strSKU, strSKU, GData.g_PlayerData.GetAccountData.lAID.ToString());
        }
    }

    public void consume(string pProductId, string pToken)
    {
        if (mIABHelperObj != null)
        {
            mIABHelperObj.Call("consume", pProductId, pToken);
        }
    }

    string m_p = string.Empty;
    public void StartIABSetupFail(string msg)
    {
        
    }

    public void StartIABSetupSuccess(string msg)
    {
        // Keeps the setup message so Consume can parse the pending purchases from it.
        m_p = msg;
        Consume();
    }

    public void Consume()
    {
        // Expects comma-separated "productId/token" pairs. For example, "101/abc,102/def" leads to
        // consume("101,102", "abc,def"). Items without a slash are skipped, and a repeated product
        // ID makes Dictionary.Add throw.
        string[] p = m_p.Split(',');
        Dictionary<string, string> dic = new Dictionary<string, string>();
        foreach (var item in p)
        {
            var t = item.Split('/');
            if (t.Length < 2)
                continue;
            dic.Add(t[0],t[1]);
        }
        if (dic.Count > 0)
        {
            // Keys and Values enumerate in matching order, so each ID lines up with its token.
            // With no valid pair, no call is made.
            string strpid = string.Join(",", dic.Keys.ToArray());
            string pp = string.Join(",", dic.Values.ToArray());
            consume(strpid, pp);
        }
    }

    public void ConsumeCallBack(string msg)
    {
        // The reply goes only to a subscriber that is present; with none, it is dropped.
        if(m_ConsumeCallBackEvent!=null)
        {
            m_ConsumeCallBackEvent(msg);
        }
    }

    public void BuySuccess(string msg)
    {
        if (m_BuySuccessEvent != null)
        {
            m_BuySuccessEvent(msg);
        }
    }
    public void BuyFail(string msg)
    {
        if (m_BuyFailEvent != null)
        {
            m_BuyFailEvent(msg);
        }
    }
    public void JavaMsg(string msg)
    {
    }
}
