/*
 * Map marker for a unit, made under the battle map button.
 */
using UnityEngine;

public class MapBall : GeneralObj {

	public UISprite m_Ball;

	private void SetColor(bool bIsLeft)
	{
		m_Ball.spriteName = bIsLeft ? "115" : "114";
	}
	public void UpdatePos(Vector3 v3)
	{
		// A battle x of 1000 at scale 4 gives 1000/4 - 250 = 0 on the map.
		float x = v3.x / GeneralWnd<BattleWnd>.g_Self.m_fProportionalScale - 250f;
		transform.localPosition = new Vector3(x, 0, -5 );
	}
	public static MapBall Create(bool bIsLeft)
	{
		MapBall mb = CreateObj<MapBall>(GeneralWnd<BattleWnd>.g_Self.m_MapEventBtn.transform, ObjectReferences.g_MapBall);
		mb.SetColor(bIsLeft);
		mb.ObjShow(true);
		return mb;
	}
}
