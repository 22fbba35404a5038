/*
 * Each frame copies the frag count from the assigned StatManager into this object's UI Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class FragsCountUpdate : MonoBehaviour 
{
	public StatManager st;

	void Update ()
	{
		gameObject.GetComponent<Text> ().text = st.fragsCountInt.ToString ();
	}
}
