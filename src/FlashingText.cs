/*
 * Swaps the UI Text colour between firstColor and secondColor every flashTimer seconds. Any
 * starting colour other than firstColor switches to firstColor first.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlashingText : MonoBehaviour 
{
	private float cooldown;
	public float flashTimer = 0.5f;
	public Color firstColor;
	public Color secondColor;
	
	void Update () 
	{
		cooldown -= Time.deltaTime;

		if (cooldown < 0) 
		{
			if (GetComponent <Text> ().color == firstColor) 
				GetComponent <Text> ().color = secondColor;
			else
				GetComponent <Text> ().color = firstColor;

			cooldown = flashTimer;
		}
	}
}
