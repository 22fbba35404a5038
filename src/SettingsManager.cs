/*
 * Keeps graphics quality and difficulty in PlayerPrefs and highlights the chosen option in two
 * arrays of UI texts. Start restores the saved quality level and defaults difficulty to hardcore
 * when none is stored; the public setters store each new choice and recolor the texts.
 */
using UnityEngine;

public class SettingsManager : MonoBehaviour {

	public UnityEngine.UI.Text[] graphLevelsText;
	public UnityEngine.UI.Text[] diffLevelsText;
	public enum DifficLevels { Hardcore, Easy };
	public DifficLevels difficulty;

	void Start () {
		// The level is switched only when the stored one differs from the current one.
		if (PlayerPrefs.HasKey ("GraphQuality") && QualitySettings.GetQualityLevel () != PlayerPrefs.GetInt ("GraphQuality")) {
			QualitySettings.SetQualityLevel (PlayerPrefs.GetInt ("GraphQuality"));
		}

		UpdateTextColor ();
		
		// Any stored string other than hardcore reads as Easy.
		if (!PlayerPrefs.HasKey ("DifficultyLevel")) {
			difficulty = DifficLevels.Hardcore;
			PlayerPrefs.SetString("DifficultyLevel", "hardcore");
		}
		else if (PlayerPrefs.GetString ("DifficultyLevel") == "hardcore") {
			difficulty = DifficLevels.Hardcore;
		}
		else {
			difficulty = DifficLevels.Easy;
		}
		
		UpdateDiffTextColor ();
	}
	
	/// <summary>
	/// Strings other than hardcore and easy change nothing but still recolor the texts.
	/// </summary>
	public void SetDifficultyLevel(string diffLvl) {
		if (diffLvl == "hardcore") { 
			difficulty = DifficLevels.Hardcore;
			PlayerPrefs.SetString ("DifficultyLevel", "hardcore");
		}
		
		if (diffLvl == "easy") {
			difficulty = DifficLevels.Easy;
			PlayerPrefs.SetString ("DifficultyLevel", "easy");
		}
		UpdateDiffTextColor ();
	}
	
	public void GetQualityLevel() {
		Debug.Log (QualitySettings.GetQualityLevel ());
	}
	
	public void LowQualityLevel() {
		QualitySettings.SetQualityLevel (0);
		UpdateTextColor ();
	}
	
	public void NormalQualityLevel() {
		QualitySettings.SetQualityLevel (1);
		UpdateTextColor ();	
	}
	
	public void BestQualityLevel() {
		QualitySettings.SetQualityLevel (2);
		UpdateTextColor ();
	}
	
	/// <summary>
	/// Index 0 is hardcore and index 1 is easy; the chosen one turns orange, the other white.
	/// </summary>
	private void UpdateDiffTextColor() {
		if (difficulty == DifficLevels.Hardcore) {
			diffLevelsText[0].color = new Color (1f, 0.2f, 0f);
			diffLevelsText[1].color = new Color (1f, 1f, 1f);	
		}
		else {
			diffLevelsText[1].color = new Color (1f, 0.2f, 0f);
			diffLevelsText[0].color = new Color (1f, 1f, 1f);
		}
	}
	
	/// <summary>
	/// Also saves the current level, so each quality setter keeps its choice. The text whose index
	/// equals the quality level is highlighted, so the array must follow levels 0, 1, 2.
	/// </summary>
	private void UpdateTextColor() {
		PlayerPrefs.SetInt ("GraphQuality", QualitySettings.GetQualityLevel ());
		for (int i = 0; i < graphLevelsText.Length; i++) {
			if (i == QualitySettings.GetQualityLevel ()) {
				graphLevelsText [i].color = new Color (1f, 0.2f, 0f);
			}
			else {
				graphLevelsText [i].color = new Color (1f, 1f, 1f);	
			}
				
		}
	}
}
