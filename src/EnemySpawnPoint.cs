using UnityEngine;

public class EnemySpawnPoint : MonoBehaviour
{

    public GameObject enemyPrefab;
    public GameObject[] wayPoints;
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
