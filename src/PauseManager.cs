/*
 * Toggles the game between paused and running through Time.timeScale.
 */
using UnityEngine;


//Pause the game
public class PauseManager : MonoBehaviour 
{
   





	void Start () 
    {

	
	}
	

	void Update () 
    {
	
	}


    public void PauseFunc(bool paused)
    {
        // A false argument freezes time (scale 0) and a true argument resumes it (scale 1).
        if (!paused)
        {
            Time.timeScale = 0f;
            paused = true;
        }
        else
        {
            Time.timeScale = 1f;
            paused = false;
        }
                        

    }




}
