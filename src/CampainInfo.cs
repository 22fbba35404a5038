/*
 * A campaign button click passes its campaign number to the play button's LoadLevel and to every
 * level button's LevelInfo. It also sets each level button's open and closed images and its
 * interactability from the saved progress keys "LastCampainNumber" and "LastLevelNumber".
 */
using UnityEngine;
using UnityEngine.UI;

public class CampainInfo : MonoBehaviour
{


    public int campainNum = 0;
    public GameObject[] levelButtons;
    public GameObject playButton;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void CampainButtonClick()
    {
        
        playButton.GetComponent<LoadLevel>().campainNum = campainNum;
        foreach (GameObject levelButton in levelButtons)
        {
            levelButton.GetComponent<LevelInfo>().campainNum = campainNum;
            // Campaigns before the last one reached have every level unlocked. PlayerPrefs.GetInt
            // returns 0 for a missing key, so with no save campaign 0 counts as the current one.
            if (campainNum < PlayerPrefs.GetInt("LastCampainNumber"))
            {
                levelButton.GetComponent<LevelInfo>().levelOpen.enabled = true;
                levelButton.GetComponent<LevelInfo>().levelClose.enabled = false;
                levelButton.GetComponent<Button>().interactable = true;
            }
            // In the current campaign, levels up to LastLevelNumber inclusive open and the rest
            // lock; a saved 3 opens levels 1 to 3. Buttons in later campaigns are left in whatever
            // state they had.
            if (campainNum == PlayerPrefs.GetInt("LastCampainNumber"))
            {
                if (levelButton.GetComponent<LevelInfo>().levelNum <= PlayerPrefs.GetInt("LastLevelNumber"))
                {
                    levelButton.GetComponent<LevelInfo>().levelClose.enabled = false;
                    levelButton.GetComponent<LevelInfo>().levelOpen.enabled = true;
                    levelButton.GetComponent<Button>().interactable = true;
                }
                else
                {
                    levelButton.GetComponent<LevelInfo>().levelClose.enabled = true;
                    levelButton.GetComponent<LevelInfo>().levelOpen.enabled = false;
                    levelButton.GetComponent<Button>().interactable = false;
                }
            }
        }
    }
}
