/*
 * One design-paper card on the compose strip. ResolveObject looks up the item and the compose
 * recipe its nValue1 points to, builds the icon, and marks the card ready. From then on Update
 * follows ComposeWnd's DragPosX, sliding the card and scaling, lowering and masking it by its
 * distance from the centre.
 */
using System;
using UnityEngine;
using SYRIVO.Network.Protocols;

public class DesignObj : GeneralObj
{
    public UISprite Mask;
    public Transform ObjParent;

    public GameDataReader._COMPOSE_ GetComposeData { get; private set; }

    float StartPosX;
    bool isReady = false;

    protected override void Start()
    {
        base.Start();
        // StartPosX keeps the spawn x, so the current x is always the spawn position plus the drag
        // offset.
        StartPosX = transform.localPosition.x;
    }

    protected override void Update()
    {
        base.Update();

        if (isReady == false)
            return;

        float DragPosX = GeneralWnd<ComposeWnd>.g_Self.DragPosX;
        transform.localPosition = new Vector3(DragPosX + StartPosX,
                                              transform.localPosition.y,
                                              transform.localPosition.z);

        // times is the distance from the centre in units of 100. At x 50 it is 0.5, giving scale
        // 0.925, y -55 and mask alpha 0.35. At x 0 the card is full size, at y -50 and unmasked.
        float times = Math.Abs(transform.localPosition.x / 100);

        float scaleNum = 1 - 0.15f * times;
        float Ypos = -50 - 10 * times;
        float a = 0.7f * times;

        if (transform.localPosition.x > -100 && transform.localPosition.x < 100)
        {
            Mask.alpha = a;
            transform.localScale = new Vector3(scaleNum, scaleNum, 1);
            transform.localPosition = new Vector3(transform.localPosition.x, Ypos, transform.localPosition.z);
        }
        else
        {
            // Beyond 100 either way, the values stay fixed at what times 1 would give.
            Mask.alpha = 0.7f;
            transform.localScale = new Vector3(0.85f, 0.85f, 1);
            transform.localPosition = new Vector3(transform.localPosition.x, -60, transform.localPosition.z);
        }
    }

	public void ResolveObject(DB_ITEM_DATA item)
	{
        GameDataReader._ITEM_ aXmlData = GameDataReader.XmlData<uint, GameDataReader._ITEM_>.GetData(item.uXID);
        GetComposeData = GameDataReader.XmlData<uint, GameDataReader._COMPOSE_>.GetData((uint)aXmlData.nValue1);

        // Only design papers are accepted. GetResources in ComposeWnd filters for exactly this
        // type.
        if (aXmlData.m_ItemType != DEFINE.ITEM_TYPE.DESIGN_PAPER)
            throw new Exception("aXmlData.m_ItemType Error, it would be ITEM_TYPE.DESIGN_PAPER");

        Obj obj = CreateObj<Obj>(ObjParent, ObjectReferences.g_Obj);
        obj.SetData(aXmlData, string.Empty);
        obj.SetComposeWndDrag();
        obj.ObjShow(true);

        // Update does nothing until this flag is set, so cards stay still before ResolveObject.
        isReady = true;
	}

};
