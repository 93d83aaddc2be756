/*
 * Attaches an IabManager component to the shop window's own GameObject at Start and shows it.
 * Update only calls the base window update.
 */
using UnityEngine;
using SYRIVO.Network.Protocols;

public class ShopWnd : GeneralWnd<ShopWnd> 
{
	public GameObject TestBtn;
	public GameObject TestBtn2;
	public GameObject TestBtn3;

    protected override void Start()
    {
		IabManager iab = gameObject.AddComponent<IabManager>();
		iab.ObjShow( true );
		UIEventListener.Get( TestBtn ).onClick = delegate( GameObject go )
		{
		};
		
		UIEventListener.Get( TestBtn2 ).onClick = delegate( GameObject go )
		{
		};
		
		UIEventListener.Get( TestBtn3 ).onClick = delegate( GameObject go )
		{
		};
    }

    protected override void Update()
    {
        base.Update();
    }
}
