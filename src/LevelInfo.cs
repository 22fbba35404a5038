using UnityEngine;
using UnityEngine.UI;

public class LevelInfo : MonoBehaviour
{

    public int campainNum;
    public int levelNum;
    public Image levelOpen;
    public Image levelClose;

    /// <summary>
    /// Loads the scene named "campaign-level", e.g. "2-3".
    /// </summary>
    public void LevelButtonClick()
    {
        Application.LoadLevel(campainNum + "-" + levelNum);
    }
}
