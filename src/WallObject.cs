/*
 * Sends any Character that enters or stays in this trigger toward the child object named "Target"
 * by setting its navigation destination. The target is looked up once in Awake, so it must exist
 * before any trigger fires.
 */
using UnityEngine;

public class WallObject : MonoBehaviour
{
    public GameObject _target;
    public int _monsterTableID;

    public void SetMonsterTableID(int id)
    {
        _monsterTableID = id;
    }

    void Awake()
    {
        _target = SystemUtil.GetChildObjectByName(gameObject, "Target");
    }

    void OnTriggerEnter(Collider other)
    {
        Character character = other.GetComponent<Character>();
        if (character != null)
        {
            Vector3 targetPoint = _target.gameObject.transform.position;
            character.NavAgent.destination = targetPoint;
        }
    }

    /// <summary>
    /// Repeats the entry redirect on every physics step while the collider stays inside.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        Character character = other.GetComponent<Character>();
        if (character != null)
        {
            Vector3 targetPoint = _target.gameObject.transform.position;
            character.NavAgent.destination = targetPoint;
        }
    }
}
