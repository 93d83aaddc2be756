/*
 * Places the mask window at z -2999 with no rotation and unit scale; Ini only defers to the base.
 */
using UnityEngine;

public class LoadingMaskWnd : GeneralWnd<LoadingMaskWnd>
{
	protected override void Ini()
	{
		base.Ini();
	}
	protected override void IniTransform()
	{
		transform.localPosition = new Vector3(0.0f, 0.0f, -2999 );
		transform.localEulerAngles = Vector3.zero;
		transform.localScale = Vector3.one;
	}
}
