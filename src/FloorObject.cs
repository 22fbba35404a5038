/*
 * An empty component whose Start and Update do nothing.
 */
using UnityEngine;

public class FloorObject : MonoBehaviour 
{
	void Start () 
	{
		
	}
	
	void Update () 
	{
		
	}
}
