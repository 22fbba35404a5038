using UnityEngine;

public class MoveBuzzer : MonoBehaviour
{

    public int factor = 1;
    private Vector3 startingPos;
	// Use this for initialization
	void Start ()
	{
	    // Captured once so the bobbing oscillates around a fixed point instead of drifting.
	    startingPos = transform.position;
	}
	
	// Update is called once per frame
	void Update () {

        // Bobs vertically around the start position with amplitude factor, for example factor 2
        // gives a range of y from start minus 2 to start plus 2.
        transform.position = startingPos + new Vector3(0,factor*Mathf.Sin(Time.time),0);
    }
}
