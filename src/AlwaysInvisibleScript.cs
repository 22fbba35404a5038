/*
 * Resets the attached Image's color to clear every frame its alpha is nonzero.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlwaysInvisibleScript : MonoBehaviour
{

	void Start () {
		
	}
	
	void Update () {
        if (GetComponent<Image>().color.a != 0) {
            GetComponent<Image>().color = new Color(0, 0, 0, 0);
        }
	}
}
