/*
 * Drives a first-person camera that callers turn with the Move methods, each clamped to configured
 * angle limits. Update raycasts along the view each frame and reports sightings of named scene
 * objects to the EnemyController or to the ObjectiveManager. GetInterractibleObjectInSight
 * resolves the aimed object when a caller asks for an interaction. Angles are tracked in
 * curUpDownAngle and curLeftRightAngle rather than read back from the transform. LookAt animates
 * toward a target angle while blocking the Move methods and Update.
 */
using UnityEngine;
using System.Collections;

public class CameraController : MonoBehaviour
{
    [SerializeField]
    private Camera cam;
    [SerializeField]
    private Light screenLight;

    [SerializeField]
    private float rotationSpeed = 50;
    [SerializeField]
    private float maxUpAngle = -30;
    [SerializeField]
    private float maxDownAngle = 30;
    [SerializeField]
    private float maxRightAngle = 30;
    [SerializeField]
    private float maxLeftAngle = -30;
    [SerializeField]
    private float lookAtDuration = 1;
    private float curUpDownAngle;
    private float curLeftRightAngle;

    [SerializeField]
    private LayerMask interractibleLayers;
    [SerializeField]
    private string plateObjectName;
    [SerializeField]
    private string glassObjectName;
    [SerializeField]
    private string paintingObjectName;
    [SerializeField]
    private string safeObjectName;
    [SerializeField]
    private string upObjectName;
    [SerializeField]
    private string downObjectName;
    [SerializeField]
    private string leftObjectName;
    [SerializeField]
    private string rightObjectName;
    [SerializeField]
    private string windowObjectName;
    /// <summary>
    /// lockCameraMouvement is set only while LookAt runs, and locked only by Lock and Unlock;
    /// either one stops the Move methods and Update.
    /// </summary>
    private bool lockCameraMouvement;
    private bool locked;

    [SerializeField]
    private EnemyController enemy;
    void Start ()
    {
        // The camera and its light stay off until StartCamera is called.
        cam.enabled = false;
        screenLight.enabled = false;
        curUpDownAngle = transform.rotation.eulerAngles.x;
        curLeftRightAngle = transform.rotation.eulerAngles.y;
        // eulerAngles reports 0 to 360, so for example 330 becomes -30 to compare with the signed
        // limits.
        if (curUpDownAngle > 180)
            curUpDownAngle -= 360;
        if (curLeftRightAngle > 180)
            curLeftRightAngle -= 360;
    }

    public void StartCamera()
    {
        cam.enabled = true;
        screenLight.enabled = true;
    }

    public void Draw(bool val)
    {
        cam.enabled = val;
    }

    public IEnumerator LookAt(Vector2 newAngles)
    {
        lockCameraMouvement = true;

        // Total rotation still to cover on each axis; for example, going from 10 to -20 gives an x
        // delta of 30.
        Vector2 anglesToDo = new Vector2(curUpDownAngle - newAngles.x, curLeftRightAngle - newAngles.y);
        Quaternion rotation = new Quaternion();
        float curTime = 0;

        while (curTime < lookAtDuration)
        {
            yield return null;
            curTime += Time.deltaTime;
            // Each frame removes the fraction deltaTime / lookAtDuration of the total delta, so
            // the steps add up to the full delta once lookAtDuration has elapsed, and the last
            // frame can overshoot slightly.
            Vector2 curAngles = new Vector2(anglesToDo.x *Time.deltaTime / lookAtDuration, anglesToDo.y * Time.deltaTime / lookAtDuration);
            curUpDownAngle -= curAngles.x;
            curLeftRightAngle -= curAngles.y;
            rotation.eulerAngles = new Vector3(curUpDownAngle, curLeftRightAngle, 0);
            transform.rotation = rotation;
        }

        // Snaps to the exact target to cancel the overshoot left by the last frame's step.
        curUpDownAngle = newAngles.x;
        curLeftRightAngle = newAngles.y;
        rotation.eulerAngles = new Vector3(curUpDownAngle, curLeftRightAngle, 0);
        transform.rotation = rotation;
        
        lockCameraMouvement = false;
    }

    public void MoveUp ()
    {
        if (lockCameraMouvement)
        {
            return;
        }

        if (locked)
        {
            return;
        }

        // Up is negative x, so each frame subtracts rotationSpeed * deltaTime and clamps at
        // maxUpAngle; at speed 50 and 0.02 s per frame, the angle moves 1 degree.
        float newAngle = curUpDownAngle - rotationSpeed * Time.deltaTime;
        if (newAngle < maxUpAngle)
        {
            newAngle = maxUpAngle;
        }
        
		// Only the x component is replaced; y and z come from the current rotation.
		var t = transform.rotation.eulerAngles;
        t.x = newAngle;
        curUpDownAngle = newAngle;

		Quaternion quat = new Quaternion();
		quat.eulerAngles = t;
		transform.rotation = quat;
    }

    public void MoveDown()
    {
        if (lockCameraMouvement)
        {
            return;
        }

        if (locked)
        {
            return;
        }

       float newAngle = curUpDownAngle + rotationSpeed * Time.deltaTime;
        if (newAngle > maxDownAngle)
        {
            newAngle = maxDownAngle;
        }
        
		var t = transform.rotation.eulerAngles;
        t.x = newAngle;
        curUpDownAngle = newAngle;

		Quaternion quat = new Quaternion();
		quat.eulerAngles = t;
		transform.rotation = quat;
    }

    public void MoveRight()
    {
        if (lockCameraMouvement)
        {
            return;
        }

        if (locked)
        {
            return;
        }

        // Right adds to the yaw and clamps at maxRightAngle; only y is replaced below.
        float newAngle = curLeftRightAngle + rotationSpeed * Time.deltaTime;
        if (newAngle > maxRightAngle)
        {
            newAngle = maxRightAngle;
        }
        
		var t = transform.rotation.eulerAngles;
        t.y = newAngle;
        curLeftRightAngle = newAngle;

		Quaternion quat = new Quaternion();
		quat.eulerAngles = t;
		transform.rotation = quat;
    }

    public void MoveLeft()
    {
        if (lockCameraMouvement)
        {
            return;
        }

        if (locked)
        {
            return;
        }

        float newAngle = curLeftRightAngle - rotationSpeed * Time.deltaTime;
        if (newAngle < maxLeftAngle)
        {
            newAngle = maxLeftAngle;
        }

        var t = transform.rotation.eulerAngles;
        t.y = newAngle;
        curLeftRightAngle = newAngle;

		Quaternion quat = new Quaternion();
		quat.eulerAngles = t;
		transform.rotation = quat;
    }

    public INTERRACTIBLE GetInterractibleObjectInSight()
    {
        RaycastHit hit;
        // Ray reaches 50 units and only hits interractibleLayers; only the plate, glass and safe
        // give a result here, the painting and window are matched in Update.
        if (Physics.Raycast(transform.position, transform.forward, out hit, 50, interractibleLayers))
        {
            if (hit.collider.name == plateObjectName)
            {
                return INTERRACTIBLE.PLATE;
            }
            else if (hit.collider.name == glassObjectName)
            {
                return INTERRACTIBLE.GLASS;
            }
            else if (hit.collider.name == safeObjectName)
            {
                // Every query that hits the safe also calls StealDiamond on the enemy, in addition
                // to returning SAFE to the caller.
                enemy.StealDiamond();
                return INTERRACTIBLE.SAFE;
            }
            else
            {
                // Hits on other objects in the layers, such as the painting or window, return
                // NONE.
                return INTERRACTIBLE.NONE;
            }
        }
        return INTERRACTIBLE.NONE;
    }

    void Update ()
    {
		if (lockCameraMouvement)
        {
            return;
        }

        if (locked)
        {
            return;
        }

        RaycastHit hit;
        // Runs every frame, so Answer or SetObjectiveDone is called again on each frame the view
        // stays on an object; colliders are matched by name, so the Inspector names must equal the
        // scene object names.
        if (Physics.Raycast(transform.position, transform.forward, out hit, 50, interractibleLayers))
        {
            if (hit.collider.name == plateObjectName)
            {
                enemy.Answer(ANSWER.LOOK_PLATE);
            }
            else if (hit.collider.name == paintingObjectName)
            {
                enemy.Answer(ANSWER.LOOK_PAINTING);
            }
            else if (hit.collider.name == safeObjectName)
            {
                enemy.Answer(ANSWER.LOOK_SAFE);
            }
            else if (hit.collider.name == upObjectName || hit.collider.name == downObjectName || hit.collider.name == leftObjectName || hit.collider.name == rightObjectName)
            {
                enemy.Answer(ANSWER.LOOK_TUTO);
            }
            else if (hit.collider.name == windowObjectName)
            {
                Singleton<ObjectiveManager>.Instance.SetObjectiveDone(OBJECTIVE.LOCATE_QG);
            }
        }
    }

    /// <summary>
    /// Lock and Unlock toggle only locked and leave lockCameraMouvement alone, so they do not stop
    /// a LookAt that is already running.
    /// </summary>
    public void Lock()
    {
        locked = true;
    }

    public void Unlock()
    {
        locked = false;
    }
}
