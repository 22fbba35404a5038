/*
 * Each frame writes sgi.currentRoomNum into the attached Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoomNumUpdate : MonoBehaviour {

    public SurvivalGameInfo sgi;


    void Update()
    {
        GetComponent<Text>().text = sgi.currentRoomNum.ToString();
    }
  
}
