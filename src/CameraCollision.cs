/*
 * Keeps the camera at a fixed local offset from its parent and pulls it forward along its view
 * direction when colliders lie between a point above the parent and the camera's near-plane
 * corners. Each FixedUpdate recomputes that target point, builds clip points both for the camera's
 * current pose and for the pose it would have at cameraOffset, and casts rays from the target
 * toward them. If any ray is blocked, the nearest hit toward the default points sets
 * distToCollision. MoveToTarget then uses that value and the unobstructed distance measured once
 * in Start to place the camera. The object needs a parent transform.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class CameraCollision : MonoBehaviour
{

    /// <summary>
    /// Per-ray debug line switches read in FixedUpdate: green lines go to the adjusted points,
    /// white lines to the default points.
    /// </summary>
    [Serializable]
    public class DebugSettings
    {
        public bool drawDefaultCollisionLines = true;
        public bool drawAdjustedCollisionLines = true;


    }

    public LayerMask collisionLayer;

    /// <summary>
    /// Clip points for the camera's current, possibly pulled-in, pose.
    /// </summary>
    Vector3[] adjustedCameraClipPoints;
    /// <summary>
    /// Clip points for the pose the camera would have at cameraOffset with no collision.
    /// </summary>
    Vector3[] defaultCameraClipPoints;
    /// <summary>
    /// Origin of every ray: parent position plus playerPos. For example, a parent at (10,0,0) gives
    /// (10,1.2,0).
    /// </summary>
    Vector3 targetPosition;
    /// <summary>
    /// Cleared at the start of each collision pass and set only by CheckColliding, so a hit on
    /// either point set counts.
    /// </summary>
    bool colliding = false;

    /// <summary>
    /// Refreshed only while colliding, so it keeps its last value otherwise; MoveToTarget ignores
    /// it in that case.
    /// </summary>
    float distToCollision;
    /// <summary>
    /// Unobstructed target-to-camera distance, measured once in Start.
    /// </summary>
    float defaultDistToTarget;

    public DebugSettings debug = new DebugSettings();
    public Vector3 cameraOffset = new Vector3(0, 5f, -5f);
    private Vector3 playerPos = new Vector3(0,1.2f,0);
    void Start()
    {

        targetPosition = playerPos + transform.parent.position;
        adjustedCameraClipPoints = new Vector3[5];
        defaultCameraClipPoints = new Vector3[5];


        // The camera must sit at cameraOffset before the distance is measured on the next line.
        // With an unrotated, unscaled parent and the default offsets the distance is sqrt(3.8² +
        // 5²) ≈ 6.28.
        MoveToTarget(colliding);
        defaultDistToTarget = Vector3.Distance(transform.position, targetPosition);
        UpdateCameraClipPoints(transform.position, transform.rotation, ref defaultCameraClipPoints);
        UpdateCameraClipPoints(transform.position, transform.rotation, ref adjustedCameraClipPoints);

    }


	// Update is called once per frame
	void Update ()
	{
	    
	}

    void FixedUpdate()
    {
     
        targetPosition = playerPos + transform.parent.position;
        // Adjusted points are taken before the camera is moved below.
        UpdateCameraClipPoints(transform.position, transform.rotation, ref adjustedCameraClipPoints);
        Vector3 originalPosition = transform.localPosition;
        // The camera is placed at cameraOffset for a moment only to compute the default points,
        // then put back. MoveToTarget sets the final position at the end of the step.
        transform.localPosition = cameraOffset;
        UpdateCameraClipPoints(transform.position, transform.rotation, ref defaultCameraClipPoints);

        transform.localPosition = originalPosition;
        // The bound of 5 matches the size UpdateCameraClipPoints gives both arrays.
        for (int i = 0; i < 5; i++)
        {
            if (debug.drawAdjustedCollisionLines)
            {
                Debug.DrawLine(targetPosition, adjustedCameraClipPoints[i], Color.green);
            }
            if (debug.drawDefaultCollisionLines)
            {
                Debug.DrawLine(targetPosition, defaultCameraClipPoints[i], Color.white);
            }
        }

        colliding = false;
        CheckColliding(defaultCameraClipPoints, targetPosition);
        CheckColliding(adjustedCameraClipPoints, targetPosition);

        if(colliding)
        {
            // The distance is measured along rays toward the default points, not the adjusted
            // ones.
            distToCollision = GetAdjustedDistanceWithRayFrom(targetPosition);
        }
        MoveToTarget(colliding);
    }

    void UpdateCameraClipPoints(Vector3 cameraPosition, Quaternion atRotation, ref Vector3[] intoArray)
    {
        // Without a Camera on this object the method returns before the ref assignment, leaving
        // the caller's array as it was.
        if (!GetComponent<Camera>())
            return;

        // A fresh array replaces the caller's array through ref.
        intoArray = new Vector3[5];

        Camera cam = Camera.main;
        // Projection values come from Camera.main, while the position and rotation come from the
        // arguments.
        float z = cam.nearClipPlane;
        // Corner half-width is derived from the vertical field of view (degrees), the near plane
        // distance and the aspect ratio; height follows from the aspect ratio, for example x 0.2 at
        // aspect 2 gives y 0.1.
        float x = Mathf.Tan(cam.fieldOfView/2*Mathf.Deg2Rad)*z*cam.aspect;
        float y = x/cam.aspect;

        // Corners 0 to 3 are top-left, top-right, bottom-left and bottom-right on the near plane,
        // in camera space. They are then rotated by atRotation and offset by the position.
        intoArray[0] = (atRotation * new Vector3(-x, y, z)) + cameraPosition;
        intoArray[1] = (atRotation * new Vector3(x, y, z)) + cameraPosition;
        intoArray[2] = (atRotation * new Vector3(-x, -y, z)) + cameraPosition;
        intoArray[3] = (atRotation * new Vector3(x, -y, z)) + cameraPosition;
        // The fifth point lies one unit behind the position along the main camera's forward axis,
        // so one ray also covers the space behind the lens.
        intoArray[4] = cameraPosition - cam.transform.forward;
    }

    /// <summary>
    /// Returns at the first blocked ray. Each ray is limited to the distance to its clip point, so
    /// colliders beyond a point don't count. Only colliders in collisionLayer are tested.
    /// </summary>
    bool CollisionDetectedAtClipPoints(Vector3[] clipPoints, Vector3 fromPosition)
    {

        for (int i = 0; i < clipPoints.Length; i++)
        {

            Ray ray = new Ray(fromPosition, clipPoints[i] - fromPosition);
            float distance = Vector3.Distance(clipPoints[i], fromPosition);
            if (Physics.Raycast(ray, distance, collisionLayer))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Casts without a length limit or a layer mask, so any collider hit counts, and keeps the
    /// smallest hit distance. The value -1 marks "no hit yet"; for hits at 3.2 and 2.5 the result
    /// is 2.5.
    /// </summary>
    float GetAdjustedDistanceWithRayFrom(Vector3 from)
    {

        var distance = -1f;
        for (int i = 0; i < defaultCameraClipPoints.Length; i++)
        {
            Ray ray = new Ray(from, defaultCameraClipPoints[i] - from);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                if (distance == -1)
                    distance = hit.distance;
                else
                {
                    if (hit.distance < distance)
                    {
                        distance = hit.distance;
                    }
                }
            }
        }

        // If no ray hit, the method returns 0, and MoveToTarget then shifts the camera by the
        // whole of defaultDistToTarget.
        if (distance == -1)
            return 0;
        else
            return distance;
    }

    /// <summary>
    /// Only ever sets colliding to true; FixedUpdate clears it before the checks.
    /// </summary>
    void CheckColliding(Vector3[] clipPoints, Vector3 targetPosition)
    {
        if (CollisionDetectedAtClipPoints(clipPoints, targetPosition))
        {
           
            colliding = true;

        }
    }

    /// <summary>
    /// The parameter hides the field of the same name. The camera is first reset to cameraOffset,
    /// then moved forward by the gap: a default distance of 6.28 and a hit at 2.5 move it 3.78
    /// units along transform.forward.
    /// </summary>
    void MoveToTarget(bool colliding)
    {
        transform.localPosition = cameraOffset;

        if (colliding && distToCollision < defaultDistToTarget)
        {
            transform.position += transform.forward * (defaultDistToTarget - distToCollision);
        }

    }


}
