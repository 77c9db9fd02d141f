/*
 * Test-scene controller. A left click raycasts from the mouse and sends this object's NavMeshAgent
 * to the hit point, and F7/F8 turn MotionBlur off or set it to 0.8. Every LateUpdate places the
 * main camera from yaw _x, pitch _y and distance _zoom around the object. A right-button drag
 * changes the angles, and the wheel changes the distance.
 */
using UnityEngine;

public class MapTestSceneMain : MonoBehaviour
{
    //싱글턴
    public static MapTestSceneMain Instance = null;

    float _x = 0.0f;
    float _y = 30.0f;

    /// <summary>
    /// A negative distance along the camera's local z axis, clamped to −30…−2; it changes by 1 per
    /// frame while the wheel turns.
    /// </summary>
    float _zoom = -8.0f;

    bool onRightButtonDown = false;

    NavMeshAgent _navMeshAgent;
    void Awake()
    {
        Instance = this;

        _navMeshAgent = this.gameObject.GetComponent<NavMeshAgent>();
    }
    void Start()
    {
    }

    void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit = new RaycastHit();
            if (Physics.Raycast(ray, out hit))
            {
                _navMeshAgent.destination = hit.point;
            }
        }

        if (Input.GetMouseButtonDown(1))
        {
            onRightButtonDown = true;
        }

        if (Input.GetMouseButtonUp(1))
        {
            onRightButtonDown = false;
        }

        if (Input.GetKeyUp(KeyCode.F7))
        {
            MotionBlur.Instance.blurAmount = 0.0f;
        }
        if (Input.GetKeyUp(KeyCode.F8))
        {
            MotionBlur.Instance.blurAmount = 0.8f;
        }
    }

    //camera System call
    void LateUpdate()
    {
        if (Input.GetAxis("Mouse ScrollWheel") < 0.0f)
        {
            _zoom -= 1.0f;
            if (_zoom < -30.0f)
            {
                _zoom = -30.0f;
            }
        }

        if (Input.GetAxis("Mouse ScrollWheel") > 0.0f)
        {
            _zoom += 1.0f;
            if (_zoom > -2.0f)
            {
                _zoom = -2.0f;
            }
        }

        {
            if (onRightButtonDown == true)
            {
                // Yaw moves by 5° per unit of Mouse X (250·0.02) and pitch by 2.4° per unit of
                // Mouse Y, with pitch clamped to 5°–50°.
                _x += Input.GetAxis("Mouse X") * 250.0f * 0.02f;
                _y -= Input.GetAxis("Mouse Y") * 120.0f * 0.02f;
                if (_y > 50.0f)
                {
                    _y = 50.0f;
                }
                if (_y < 5.0f)
                {
                    _y = 5.0f;
                }
                Quaternion rotation = Quaternion.Euler(_y, _x, 0);
                // With _y 30, _x 0 and _zoom −8, the offset is about (0, 4, −6.93). The extra 1
                // then puts the camera 5 units above the object.
                Vector3 position = rotation * new Vector3(0.0f, 0.0f, _zoom) + this.gameObject.transform.position;
                position.y = position.y + 1.0f;
                Camera.mainCamera.transform.rotation = rotation;
                Camera.mainCamera.transform.position = position;
            }
            else
            {
                // The camera is placed again without a drag too, so zoom and the object's movement
                // still update it.
                Quaternion rotation = Quaternion.Euler(_y, _x, 0);
                Vector3 position = rotation * new Vector3(0.0f, 0.0f, _zoom) + this.gameObject.transform.position;
                position.y = position.y + 1.0f;
                Camera.mainCamera.transform.rotation = rotation;
                Camera.mainCamera.transform.position = position;
            }
        }
    }
}
