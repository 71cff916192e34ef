using UnityEngine;

/// <summary>
/// Rocket: leaves with the turret's rotation and homes on its target tower.
/// </summary>
public class RocketBulletController : MonoBehaviour
{
    public Transform target;
    public Quaternion quaternion; // rotation when it leaves
    public Quaternion normal; // turn of the sprite, drawn pointing left
    public float speed = 12f;

    void OnEnable()
    {
        transform.rotation = quaternion;
    }

    void Update()
    {
        Vector3 direction = Vector3.Normalize(target.position - transform.position);
        transform.position = transform.position + direction * speed * Time.deltaTime;
        Quaternion heading = Quaternion.Euler(0f, 0f, Mathf.Atan2(-direction.y, -direction.x) * Mathf.Rad2Deg) * normal;
        transform.rotation = Quaternion.Slerp(transform.rotation, heading, 10f * Time.deltaTime);
    }
}
