/*
 * Toggles the attached Light, and the MeshRenderer too if flashRenderer is set and one exists, at
 * random intervals.
 */
using UnityEngine;


//Make a light flashing
public class LightFlashing : MonoBehaviour 
{
    public bool flashRenderer;
    public float flashFrequence = 0.2f;
    private float timer;


	void Update () 
    {
        timer -= Time.deltaTime;

        if(timer < 0)
        {
            Flashing();
            // Each wait is drawn anew between 0 and flashFrequence seconds, so the flicker is
            // irregular rather than periodic.
            timer = Random.Range(0.0f, flashFrequence);
        }

	
	}

    private void Flashing()
    {
        if(GetComponent<Light>().enabled == true)
        {
            GetComponent<Light>().enabled = false;

            if(flashRenderer && GetComponent<MeshRenderer>())
                GetComponent<MeshRenderer>().enabled = false;
        }
        else
        {

            GetComponent<Light>().enabled = true;

            if (flashRenderer && GetComponent<MeshRenderer>())
                GetComponent<MeshRenderer>().enabled = true;
        }
    }





}
