/*
 * Shows the boss warning cut-in: Create loads it under a parent and stores it in g_Current, and
 * Ini hides the words and plays the alarm. IconFinish reveals the words, and AllObjectFinish
 * destroys the cut-in and starts the boss HP display.
 */
using UnityEngine;

public class BossCutInEff : GeneralObj {
  public UISprite m_Words;

  public static BossCutInEff g_Current;
  protected override void Ini() {
    base.Ini();
    m_Words.enabled = false;
	GeneralWnd<AudioManager>.g_Self.PlaySound("alarm");
  }

  public void IconFinish() {
    m_Words.enabled = true;
  }
  public void AllObjectFinish() {
    Object.Destroy(gameObject);
    GeneralWnd<BattleWnd>.g_Self.ShowBossHP();
  }


  public static BossCutInEff Create(Transform parent) {
    g_Current = ((GameObject)Instantiate(Resources.Load("ResGUI/BattleWnd/BossCutInEff"))).GetComponent<BossCutInEff>();
    g_Current.transform.parent = parent;
    g_Current.transform.localPosition = new Vector3(0, 0, -1500);
    return g_Current;
  }
}
