using UnityEngine;

public class UpdateRatings : MonoBehaviour
{

    /// <summary>
    /// Keeps the best Survival room reached; only a strictly higher room replaces it, and a missing
    /// key counts as 0.
    /// </summary>
    public void OnlyUpdateRatingsRank()
    {
        int roomNum = GetComponent<SurvivalGameInfo>().currentRoomNum;
        if (roomNum > PlayerPrefs.GetInt("BestSurvivalRoom"))
        {
            PlayerPrefs.SetInt("BestSurvivalRoom", roomNum);
            PlayerPrefs.Save();
        }
    }
}
