/*
 * Only holds a public currentTarget reference; Start and Update are empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurrentTargetManager : MonoBehaviour
{

    public GameObject currentTarget;

    void Start()
    {

    }

    void Update()
    {

    }
}
