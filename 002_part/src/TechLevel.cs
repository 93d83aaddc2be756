/*
 * Formats a tech level badge. Levels 0 and 10 show fixed strings from the string table, and every
 * other value shows the number in yellow.
 */
using UnityEngine;

public class TechLevel : MonoBehaviour
{
    public GameObject LevelIcon;
    public UILabel LevelText;

    private Color gray = new Color(179f / 255f, 179f / 255f, 179f / 255f);
    private Color yellow = new Color(239f / 255f, 194f / 255f, 69f / 255f);

    public TechLevel()
    {
    }

    public void SetData(byte Lv)
    {
        // 沒有研發
        if (Lv == 0)
        {
            LevelText.text = GameDataReader._STRINGDATA_.GetString(336);
            // Only the unresearched state hides the level icon.
            LevelIcon.SetActive(false);
            LevelText.color = gray;
        }// 無法升級
        else if (Lv == 10)
        {
            LevelText.text = GameDataReader._STRINGDATA_.GetString(335); ;
            LevelIcon.SetActive(true);
            LevelText.color = Color.red;
        }
        else
        {
            LevelText.text = Lv.ToString();
            LevelIcon.SetActive(true);
            LevelText.color = yellow;
        }
    }
}
