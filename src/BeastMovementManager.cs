/*
 * Drives a beast's NavMeshAgent: it chases the nearest visible player while it has one, and
 * otherwise patrols the waypoint list and searches for a player every frame. SearchTarget also
 * writes its result into BeastAttackManager.target, so both components share one target. The
 * measured speed feeds the animator's RunSpeed each frame.
 */
using System;
using UnityEngine;

public class BeastMovementManager : MonoBehaviour {

    public Vector3[] waypoints;
    public float speed = 2f;
    public float searchTargetRadius = 60f;
    public Light targetIndicator;

    GameObject activeTarget; 
    Vector3 beastPosOffset;
    Animator anim;
    NavMeshAgent nav;
    Health health;
    Vector3 lastPos;
    float velocity;
    int currentWaypoint;

    void Start() {
        beastPosOffset = GetComponent<Health>().enemyPosOffset;
        anim = GetComponent<Animator>();
        nav = GetComponent<NavMeshAgent>();
        nav.speed = speed;
        health = GetComponent<Health>();
        lastPos = transform.position;
        SearchTarget();
        // Overwrites the first waypoint with the spawn position, so the patrol loop passes back
        // through where the beast started; the array needs at least one element.
        waypoints[0] = transform.position;
    }

    void Update() {

        if (activeTarget) {
            targetIndicator.color = Color.red;
            // Chasing stops once the beast's hit points reach zero, leaving the agent on its last
            // destination.
            if (health.currentHitPoints > 0) {
                nav.SetDestination(activeTarget.transform.position);
            }
        }

        else {
            targetIndicator.color = Color.green;
            // Advances only within 0.5 m of the current waypoint; NextWaypoint wraps the last
            // index back to 0. Heading for the waypoint every frame leads a beast whose target is
            // gone back to its patrol.
            if (Vector3.Distance(transform.position, waypoints[currentWaypoint]) < 0.5f) {
                currentWaypoint = NextWaypoint(currentWaypoint);
            }
            nav.SetDestination(waypoints[currentWaypoint]);
            SearchTarget();
        }

        // RunSpeed is measured speed relative to the configured speed: moving 0.04 m in a 0.02 s
        // frame is 2 m/s, which gives 1 at speed 2.
        velocity = Vector3.Distance(transform.position, lastPos) / Time.deltaTime;
        lastPos = transform.position;
        anim.SetFloat("RunSpeed", velocity/speed);
    }

    int NextWaypoint(int currentWaypoint) {
        if (currentWaypoint + 1 == waypoints.Length) {
            return 0;
        }
        else {
            return currentWaypoint + 1;
        }
    }

    /// <summary>
    /// Casts a ray from the beast's offset position toward each player's offset position and keeps
    /// the closest player whose first hit within searchTargetRadius is tagged Player; a player
    /// behind another collider is skipped, and if none is found the target stays null.
    /// </summary>
    GameObject SearchTarget() {
        float closest = searchTargetRadius;
        GameObject[] possibleTargets;

        possibleTargets = GameObject.FindGameObjectsWithTag("Player");
        activeTarget = null;
        foreach (GameObject possibleTarget in possibleTargets) {
            RaycastHit hit;
            Ray ray = new Ray(transform.position + beastPosOffset, Vector3.Normalize(possibleTarget.transform.position + possibleTarget.GetComponent<Health>().enemyPosOffset - (transform.position + beastPosOffset)));
            if (Physics.Raycast(ray, out hit, searchTargetRadius)) {
                if (hit.collider.tag != null) {
                    if (hit.distance < closest) {
                        if (hit.collider.tag == "Player") {
                            activeTarget = possibleTarget;
                            closest = hit.distance;
                        }
                    }
                }
            }
        }

        GetComponent<BeastAttackManager>().target = activeTarget;

        return activeTarget;
    }
}
