/*
 * Window that lists every announcement entry and shows the selected one's title, text and optional
 * web link. Ini builds one AnnObj per entry and selects the first by firing its click handler.
 * Each selection goes through SetCurrentActivity, which moves the highlight and calls SetAnn to
 * fill the content.
 */
using UnityEngine;
using System.Collections.Generic;
using SYRIVO.Network.Protocols;
using Newtonsoft.Json;
using IFacebook;

public class AnnouncementWnd : GeneralWnd<AnnouncementWnd>
{
	#region UI
	public UIScrollView m_ScrollView_AnnObj;
	public UIScrollView m_ScrollView_Content;
	public UILabel m_ContentTitle;
	public UILabel m_Content;
	public BoxCollider m_ContentCollider;
	public UILabel m_WebString;
	public BoxCollider m_WebBtnCollider;
	public GameObject	m_CloseBtn;

	public Transform	m_Grid_AnnObj;
	#endregion

	#region Params
	private AnnObj				m_CurrentAnnObj;
	private int nFirstOpenAnnIndex = 0;
	private string m_OpenWebURL = string.Empty;
	List<AnnObj> AnnObjList = new List<AnnObj>();
	#endregion

	protected override void Ini()
	{
		base.Ini();
		UIEventListener.Get(m_CloseBtn).onClick = delegate (GameObject go) {
			GeneralWnd<AudioManager>.g_Self.PlaySound("receive");
			DestroyWnd();
		};

		for(int i = 0; i < GameDataReader._ANNOUNCEMENT_.allData.Count; ++i)
		{
			AnnObj obj = CreateObj<AnnObj>(m_Grid_AnnObj, ObjectReferences.g_AnnObj, new Vector3(0.0f, 0.0f, -5.0f));
			obj.SetData((GameDataReader._ANNOUNCEMENT_.allData[i] as GameDataReader._ANNOUNCEMENT_).id);
			obj.ObjShow();
			AnnObjList.Add(obj);

			if(i==0)
			{//內定給第一個
				UIEventListener.Get(obj.m_EventBtn).onClick(null);
			}
		}

		UIEventListener.Get(m_WebBtnCollider.gameObject).onClick = delegate (GameObject go) {
			OpenCurrentWeb();
		};
	}

	public bool DoEvent(AnnObj obj)
	{
		return m_CurrentAnnObj != obj;
	}

	public void SetCurrentActivity(AnnObj aAnnObj)
	{
		if(m_CurrentAnnObj != null)
			m_CurrentAnnObj.isSelect(false);
		m_CurrentAnnObj = aAnnObj;
		m_CurrentAnnObj.isSelect(true);

		SetAnn();
	}

	private void SetAnn()
	{
		var data = GameDataReader.XmlData<uint,GameDataReader._ANNOUNCEMENT_>.GetData(m_CurrentAnnObj.GetuXid());

		m_ContentTitle.text = data.ContentTitle;

		// Content starts after four blank lines and joins the pieces of data.Content with no
		// separator.
		var content = string.Empty + "\n\n\n\n";
		foreach (var text in data.Content) {
			content += text;
		}
		m_Content.text = content;
		m_WebString.text= data.WebString;
		m_OpenWebURL = data.Web;

		// The web link button is shown only when the URL is not empty.
		m_WebBtnCollider.gameObject.SetActive(m_OpenWebURL.Length > 0 );

		// Each collider is sized to its label and centred half a width right and half a height
		// down from the label's origin, so it covers the label's area after the text changes.
		m_WebBtnCollider.size = m_WebString.localSize;
		m_WebBtnCollider.center = new Vector3(m_WebString.localSize.x/2, -m_WebString.localSize.y/2, -5.0f);
		m_ContentCollider.size = m_Content.localSize;
		m_ContentCollider.center = new Vector3(m_Content.localSize.x/2, -m_Content.localSize.y/2, -5.0f);

		// The content scroll view is reset and then placed at a fixed local position on each
		// selection.
		m_ScrollView_Content.ResetPosition();
		m_ScrollView_Content.transform.localPosition = new Vector3(108f, 195f, -50.0f);
	}

	public void OpenCurrentWeb()
	{
		Application.OpenURL(m_OpenWebURL);
	}

    protected override void IniTransform()
    {
        transform.localPosition = new Vector3(0.0f, 0.0f, -2000.0f);
        transform.localEulerAngles = Vector3.zero;
        transform.localScale = Vector3.one;
    }
}
