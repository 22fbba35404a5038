using UnityEngine;

public class LoadLevel : MonoBehaviour
{

    public int campainNum;

    /// <summary>
    /// The last campaign reached resumes at its saved level; any other campaign starts at level 1.
    /// </summary>
    public void PlayButtonClick()
    {
        int levelNum = 1;
        if (campainNum == PlayerPrefs.GetInt("LastCampainNumber"))
        {
            levelNum = PlayerPrefs.GetInt("LastLevelNumber");
        }

        Application.LoadLevel(campainNum + "-" + levelNum);
    }
}
