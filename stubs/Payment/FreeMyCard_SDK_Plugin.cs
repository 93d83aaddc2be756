// Stand-in for the MyCard vendor's free-reward plugin (the vendor SDK is not here): a billing stand-in that reports a
// finished mission to nobody and grants nothing.
using UnityEngine;

public class FreeMyCard_SDK_Plugin : MonoBehaviour
{
	public void Ini() { }

	public void SubmitMissionComplete() { Debug.Log("FreeMyCard_SDK_Plugin: mission complete not reported (no vendor SDK here)"); }
}
