/*
 * Toggles this object's MeshRenderer on and off, waiting a random 0 to flashFrequence seconds
 * between toggles for an irregular flicker.
 */
using UnityEngine;

public class FlashingLine : MonoBehaviour 
{
	private float timer;
	public float flashFrequence = 0.2f;

	void Start () 
	{
		
	}
	
	
	void Update () 
	{
		timer -= Time.deltaTime;

		if (timer < 0)
		{
			if (GetComponent <MeshRenderer> ().enabled)
				GetComponent <MeshRenderer> ().enabled = false;
			else
				GetComponent <MeshRenderer> ().enabled = true;

			timer = Random.Range (0f, flashFrequence);
		}
	}
}
