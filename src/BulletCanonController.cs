using UnityEngine;

/// <summary>
/// Canon ball: thrown on an arc that comes down on its target tower.
/// </summary>
public class BulletCanonController : MonoBehaviour
{
    public GameObject target;
    public float timeFly = 1f; // seconds to the target

    void OnEnable()
    {
        Rigidbody2D body = GetComponent<Rigidbody2D>();
        Vector3 distance = target.transform.position - transform.position;
        // The upward speed also makes up for what gravity takes on the way.
        body.velocity = new Vector2(distance.x / timeFly, distance.y / timeFly + 0.5f * 9.81f * body.gravityScale * timeFly);
    }
}
