/*
 * Coin shop for the MYCARD shop type, laid out like the Android coin window but paid through an
 * IabManagerMyCard component. Each row's button sends C2B_MyCardAskAuth for its shop entry when
 * CheckActionTask.Check allows it, showing a loading window first. StartMyCardSDK takes an auth
 * string, passes it with this GameObject's name to the payment component, and starts the payment.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using SYRIVO.Network.Protocols;

public class MyCardCoinWnd : GeneralWnd<MyCardCoinWnd>
{
    public GameObject m_CloseBtn;
    public Transform m_Grid;

    /// <summary>
    /// Added in Ini, so StartMyCardSDK works only after Ini has run.
    /// </summary>
    IabManagerMyCard m_MyCardIab;

    protected override void Ini()
    {
        base.Ini();

        m_MyCardIab = gameObject.AddComponent<IabManagerMyCard>();

        UIEventListener.Get(m_CloseBtn).onClick +=
           delegate(GameObject go)
           {
               DestroyWnd();
           };

        List<GameDataReader._SHOP_> aShopDatas = GetShopList();

        for (int i = 0; i < aShopDatas.Count; ++i)
        {
            // Declared per iteration, so each click handler captures its own entry.
            GameDataReader._SHOP_ data = aShopDatas[i];
            BuyCoinObj obj = CreateObj<BuyCoinObj>(m_Grid, ObjectReferences.g_BuyCoinObj);

            UIEventListener.Get(obj.m_Button).onClick += delegate(GameObject go)
            {
                GeneralWnd<AudioManager>.g_Self.PlaySound("buy");

                C2B_MyCardAskAuth protocol = new C2B_MyCardAskAuth() { xid = data.id };
                    DEFINE.RESULT result = CheckActionTask.Check(GData.g_PlayerData, protocol);

                    if (result == DEFINE.RESULT.OK)
                    {
                        // The loading window is created before the request goes out. A failed
                        // check shows no loading window.
                        LoadingWnd.g_Self = GeneralWnd<LoadingWnd>.Create(
                            GameMainObj.GetMainPanel.transform, "ResGUI/LoadingWnd/LoadingWnd");
                        LoadingWnd.g_Self.ObjShow(true);
                        TalvoviaTool.Send(protocol);
                    }
                    else
                    {
                        TalvoviaTool.SendNote(result);
                    }
            };

            uint uAdd = data.uValue1;
            string pAdd = string.Empty;
            if (uAdd > 0) pAdd = "+" + uAdd;

            // Row position i sets both the icon and the effect, e.g. row 2 gets coinIcon2 and
            // effect 20052.
            obj.SetData(GameDataReader._STRINGDATA_.GetString(113u, data.uValue, pAdd), data.fPrice, i , i);
            obj.ObjShow(true);
        }
    }

    public void StartMyCardSDK( string auth ) 
    {
        // The GameObject name is handed over together with the auth string.
        m_MyCardIab.SetData( auth, gameObject.name );
        m_MyCardIab.StartPay();
    }

    List<GameDataReader._SHOP_> GetShopList()
    {
        return GameDataReader.XmlData<uint, GameDataReader._SHOP_>
            .m_Datas.Values
            .ToList().FindAll(r => r.eShopType == DEFINE.SHOP_TYPE.MYCARD);
    }

    protected override void IniTransform()
    {
        base.IniTransform();
        transform.localPosition = new Vector3(0f, 0f, -1600f);
    }
}
