/*
 * Button handlers for the level-exit screen. Each one restores timeScale to 1, which the exit
 * trigger set to 0, before loading a scene.
 */
using UnityEngine;


//Some methods used by the button
public class LevelExitButtonManager : MonoBehaviour 
{

    public void MainMenuButton()
    {
        Time.timeScale = 1;
        Application.LoadLevel("MainMenu");
    }

    public void LoadNextLevelButton()
    {

        Time.timeScale = 1;
        int nextCampain = PlayerPrefs.GetInt("LastCampainNumber");
        int nextLevel = PlayerPrefs.GetInt("LastLevelNumber");

        // The scene name is built from the values LevelExit stored, e.g. "2-4".
        Application.LoadLevel(nextCampain + "-" + nextLevel);
    }


}
