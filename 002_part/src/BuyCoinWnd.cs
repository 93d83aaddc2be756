/*
 * Coin shop window for the IGGUP shop type. It lists matching shop entries as BuyCoinObj rows in a
 * grid and routes purchases through an IabManagerAndroid component added to this window. Each
 * row's button asks that component to buy the entry's id. On success the component calls back with
 * a token string, which is split into a point id and a purchase token and sent to the server as
 * C2B_BuyPoint while a loading window is shown.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using SYRIVO.Network.Protocols;


public class BuyCoinWnd : GeneralWnd<BuyCoinWnd>
{
    public UIGrid m_Grid;
    public GameObject m_CloseBtn;

    /// <summary>
    /// Icon number for each row position, e.g. row 3 uses coinIcon7. Rows index this array by
    /// position, so the shop list must have at most six entries.
    /// </summary>
    readonly int[] m_IconNum = new int[] { 0, 3, 6, 7 , 9 , 11 };

    protected override void Ini()
    {
        base.Ini();

        List<GameDataReader._SHOP_> aShopList = GetShopList();

        UIEventListener.Get(m_CloseBtn).onClick =
            delegate(GameObject go)
            {
                DestroyWnd();
            };

        IabManagerAndroid iab = gameObject.AddComponent<IabManagerAndroid>();
        iab.SetProductIDCol( aShopList );
        iab.ObjShow( true );
        iab.m_BuySuccessEvent = ( pToken)=> 
                            {

                                // The token is expected as "<id>/<rest>": "12/abc" gives id 12 and
                                // sends "abc". Without a slash, IndexOf returns -1, the id text is
                                // empty, parsing fails and nothing is sent.
                                List<char> aString = new List<char>(pToken);
                                int nIndex = aString.IndexOf('/');

                                string pIndex = new string(aString.Take(nIndex).ToArray());
                                aString.RemoveRange(0, nIndex + 1);

                                uint uIndex = 0;
                                // A zero id or a non-numeric prefix sends nothing and shows no
                                // loading window.
                                if (uint.TryParse(pIndex, out uIndex) == true && uIndex != 0)
                                {
                                    TalvoviaTool.Send(new C2B_BuyPoint { uPointID = uIndex, pToken = new string(aString.ToArray()) }); 
                                    LoadingWnd.g_Self = GeneralWnd<LoadingWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/LoadingWnd/LoadingWnd");
                                    LoadingWnd.g_Self.ObjShow(true);
                                }
                            };

        for (int i = 0; i < aShopList.Count; ++i)
        {
            // aData is declared inside the loop, so each click handler captures its own entry.
            GameDataReader._SHOP_ aData = aShopList[i];
            BuyCoinObj obj = CreateObj<BuyCoinObj>(m_Grid.transform, ObjectReferences.g_BuyCoinObj);
            UIEventListener.Get(obj.m_Button).onClick = delegate(GameObject go)
            {
                GeneralWnd<AudioManager>.g_Self.PlaySound("buy");
                iab.Buy(aData.id);
            };

            // uValue1 is shown as "+N" after the base amount through string 113, but only when it
            // is positive.
            uint uAdd = aData.uValue1;
            string pAdd = string.Empty;
            if (uAdd > 0 ) pAdd = "+" + uAdd;

            obj.SetData(GameDataReader._STRINGDATA_.GetString(113u, aData.uValue, pAdd) , aData.fPrice , m_IconNum[i] , i );
            obj.ObjShow(true);
        }
    }

    List<GameDataReader._SHOP_> GetShopList()
    {
        // Row order follows the enumeration order of the loaded shop dictionary's values after
        // filtering.
        return GameDataReader.XmlData<uint, GameDataReader._SHOP_>
            .m_Datas.Values
            .ToList().FindAll(r => r.eShopType == DEFINE.SHOP_TYPE.IGGUP);
    }

    protected override void IniTransform()
    {
        base.IniTransform();
        transform.localPosition = new Vector3(0f, 0f, -1600f);
    }
};
