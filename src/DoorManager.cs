/*
 * Slides a door along one local axis by doorWidth while any player or enemy collider is inside its
 * trigger, and slides it back once none remain. inDoorObjectsList tracks who is inside, and
 * openNow makes the open and close offsets alternate. canOpen locks the door: Update lights the
 * lock lamps when it changes, and a locked door plays a sound for the player instead of opening.
 * Each frame Update prunes destroyed or dead entries and closes the door if the list is empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DoorManager : MonoBehaviour
{

    public enum movementAxis
    {
        x,
        y,
        z
    }
    public enum movementDirections
    {
        Right,
        Left
    }
    /// <summary>
    /// The sign is flipped once in Start for Left. For example, on the z axis Right opens by
    /// (0,0,-1.3) and Left by (0,0,1.3).
    /// </summary>
    public float doorWidth = 1.3f;
    public bool openNow = false;
    public bool canOpen = true;
    /// <summary>
    /// A collider that enters twice is listed twice; List.Remove takes out only its first
    /// occurrence.
    /// </summary>
    public List<Collider> inDoorObjectsList = new List<Collider>();
    public movementAxis doorMovementAxis = movementAxis.z;
    public movementDirections doorMovementDirection = movementDirections.Right;
    public GameObject[] doorLockedLights;
    public AudioClip doorIsLocked;
    public AudioClip doorOpenSound;
    /// <summary>
    /// Makes the lamps switch only when canOpen changes, not every frame.
    /// </summary>
    private bool lightOn = false;

    // Use this for initialization
    void Start ()
    {
        if(doorMovementDirection==movementDirections.Left)
            doorWidth = -doorWidth;
    }

    // Update is called once per frame
    void Update()
    {
        if (!canOpen)
        {
            if (lightOn == false)
            {
                foreach (GameObject lamp in doorLockedLights)
                {
                    lamp.SetActive(true);
                }
                lightOn = true;
            }
        }
        if (canOpen)
        {
            if (lightOn)
            {
                foreach (GameObject lamp in doorLockedLights)
                {
                    lamp.SetActive(false);
                }
                lightOn = false;
            }
        }

        // Dead enemies and destroyed objects, which send no trigger exit, are pruned first so they
        // do not keep the door open.
        int inDoorObjectsListCount = CheckList();

        if (inDoorObjectsListCount == 0)
        {
            CloseDoor();
        }
    }

    /// <summary>
    /// OpenDoorDirection and CloseDoorDirection return exact opposites, so one open and one close
    /// return the door to its start. An unmatched axis yields a zero offset.
    /// </summary>
    private Vector3 OpenDoorDirection()
    {
        if (doorMovementAxis == movementAxis.x)
        {
            return new Vector3(-1 * doorWidth, 0, 0);
        }
        if (doorMovementAxis == movementAxis.y)
        {
            return new Vector3(0, -1 * doorWidth, 0);
        }
        if (doorMovementAxis == movementAxis.z)
        {
            return new Vector3(0, 0, -1 * doorWidth);
        }
        return new Vector3(0, 0, 0);
    }

    private Vector3 CloseDoorDirection()
    {
        if (doorMovementAxis == movementAxis.x)
        {
            return new Vector3(doorWidth, 0, 0);
        }
        if (doorMovementAxis == movementAxis.y)
        {
            return new Vector3(0, doorWidth, 0);
        }
        if (doorMovementAxis == movementAxis.z)
        {
            return new Vector3(0, 0, doorWidth);
        }
        return new Vector3(0, 0, 0);
    }

    private void OpenDoor()
    {
        if (openNow)
            return;
        if (inDoorObjectsList.Count <= 0)
            return;
        Vector3 offset = OpenDoorDirection();

        transform.localPosition += offset;
        openNow = true;


    }

    private void CloseDoor()
    {
        if (!openNow)
            return;
        if (inDoorObjectsList.Count > 0)
            return;
        Vector3 offset = CloseDoorDirection();
        transform.localPosition += offset;
        openNow = false;
    }

    /// <summary>
    /// Skips both guards of CloseDoor, so it applies the closing offset whatever openNow is.
    /// </summary>
    public void ForceCloseDoor()
    {
        Vector3 offset = CloseDoorDirection();
        transform.localPosition += offset;
        openNow = false;
    }
    void OnTriggerEnter(Collider other)
    {
        if (!canOpen)
        {
            if (other.tag == "Player")
            {
                // A temporary AudioSource is added for each locked contact and destroyed after the
                // clip's length.
                var lockedSound = gameObject.AddComponent<AudioSource>();
                lockedSound.PlayOneShot(doorIsLocked, 0.7f);
                Destroy(lockedSound, doorIsLocked.length);
            }
        }

        if (canOpen)
        {
            if (other.tag == "Player" || other.tag == "Enemy")
            {
                inDoorObjectsList.Add(other);
                OpenDoor();
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        // While the door is locked, exits are ignored; those entries stay listed until Update
        // prunes them as dead or destroyed.
        if (canOpen)
        {
            if (other.tag == "Player" || other.tag == "Enemy")
            {
                inDoorObjectsList.Remove(other);
                CloseDoor();
            }
        }
    }


    bool DetectDiedEnemy(Collider col)
    {
        // !col relies on Unity's bool conversion, which is false for a destroyed object.
        if (!col || col.tag == "DiedEnemy")
            return true;
        return false;
    }

    int CheckList()
    {
        inDoorObjectsList.RemoveAll(DetectDiedEnemy);
        return inDoorObjectsList.Count;
    }

}
