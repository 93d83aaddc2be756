/*
 * Base for in-app billing managers. It holds the shop product list and three string callbacks that
 * platform subclasses raise; Buy and ConfirmPendingPurchase are empty virtuals for subclasses to
 * override.
 */
using SYRIVO.Network.Protocols;
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

public class IabManager : GeneralWnd<IabManager>
{
    public delegate void IabFunc(string obj);
    public IabFunc m_BuyFailEvent;
    public IabFunc m_BuySuccessEvent;
    public IabFunc m_ConsumeCallBackEvent;

    protected List<GameDataReader._SHOP_> m_ProductIDCol;


    public void SetProductIDCol(List<GameDataReader._SHOP_> pProductIDCol)
    { m_ProductIDCol = pProductIDCol; }

    public virtual void Buy(uint uXid)
    {
    }

    public virtual void ConfirmPendingPurchase(string token)
    {
    }
}
