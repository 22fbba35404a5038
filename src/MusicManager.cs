/*
 * Plays a randomly chosen clip from musicList and switches to another random clip every playTime
 * seconds.
 */
using System.Collections.Generic;
using UnityEngine;


//Play random music  from audio clip list and may be in a loop
public class MusicManager : MonoBehaviour 
{
    public List<AudioClip> musicList = new List<AudioClip>();
    public float playTime = 10f;


    private float playTimer;
    private AudioSource newAudio;



	void Start () 
    {
        newAudio = gameObject.AddComponent<AudioSource>();
        newAudio.loop = true;


	}
	

	void Update () 
    {
        // playTimer starts at 0, so the first Update already starts a clip.
        playTimer -= Time.deltaTime;
        if(playTimer < 0)
        {
            PlayRandomMusic();
        }

	
	}

    private void PlayRandomMusic()
    {
        newAudio.Stop();
        // The integer Range excludes Count, so any list index can come up, including the clip that
        // was just playing.
        newAudio.clip = musicList[Random.Range(0, musicList.Count)];
        newAudio.Play();

        playTimer = playTime;
    }
}
