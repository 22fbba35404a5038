/*
 * Shows the game-over screen when playerIsDead turns true, requests an interstitial ad and, in
 * Survival, updates the ratings rank. It hides the screen again when playerIsDead turns false. The
 * shown flag makes each change run once, not every frame.
 */
using UnityEngine;

public class GameOverMenuManager : MonoBehaviour 
{
	public bool playerIsDead;
	public GameObject gameOverScreen;
	private bool gameOverScreenIsShowed;

	void Start () 
	{
	
	}
	
	void Update () 
	{
		if (playerIsDead && !gameOverScreenIsShowed) 
		{
			gameOverScreen.SetActive (true);
			gameOverScreenIsShowed = true;
			GetComponent<GoogleMobileAdsManager>().ShowInterstitial();

			if (gameObject.GetComponent <NetworkManager> ().gameMode == NetworkManager.GameModes.Survival)
				gameObject.GetComponent <UpdateRatings> ().OnlyUpdateRatingsRank ();
		}

		if (!playerIsDead && gameOverScreenIsShowed) 
		{
			gameOverScreen.SetActive (false);
			gameOverScreenIsShowed = false;
		}
	}
}
