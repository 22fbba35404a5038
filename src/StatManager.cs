/*
 * Adds up play time while the frag text is hidden; once it is shown, it stops counting and
 * displays the rounded time and the frag count.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatManager : MonoBehaviour {
	public Text fragsCount;
	public int fragsCountInt;
	public Text playTimer;
	public float playTimerFloat;

	void Update () {
		if (fragsCount.isActiveAndEnabled) {
			playTimer.text = Mathf.RoundToInt(playTimerFloat).ToString();
			fragsCount.text = fragsCountInt.ToString();
		} else {
			playTimerFloat += Time.deltaTime;
		}
	}
}
