/*
 * Projectile that gets its owner and velocity from Shoot and destroys itself after activeTimeLimit
 * seconds. Barriers and hives read its damage on collision.
 */
using UnityEngine;

public class BulletInfo : MonoBehaviour
{
    public float damage;
    public float activeTimeLimit;

    private float timer = 0;
    private GameObject owner;
    private Rigidbody rb;

    void Awake()
    {
        rb = gameObject.GetComponent<Rigidbody>();
    }

    public void Shoot(GameObject bulletOwner, Vector2 initalDirection)
    {
        owner = bulletOwner;
        rb.velocity = initalDirection;
    }

    private void Update()
    {
        timer += Time.deltaTime;
        if (timer >= activeTimeLimit)
            Destroy(gameObject);
    }
}
