/*
 * Tracks hit points for one barrier segment. Colliding bullets subtract their BulletInfo damage
 * unless the segment is immune, and Update counts down immunity and deactivates the segment once
 * health reaches zero. repairAndActivateImmunity restores full health, reactivates the segment and
 * starts an immunity window of the given length.
 */
using UnityEngine;

public class BarrierInfo : MonoBehaviour
{

    public float maxHealth;
    
    private float health;
    private BoxCollider2D collide;
    private BoxCollider collide3d;
    private bool immune = false;
    private float immuneTimer = 0;
    private float immuneLength = 0;

    void Awake()
    {
        gameObject.SetActive(true);
        // Health starts at the inspector-set maxHealth; a maxHealth of zero deactivates the
        // segment on its first Update.
        health = maxHealth;
        collide = GetComponent<BoxCollider2D>();
        collide3d = GetComponent<BoxCollider>();
    }

    private void Update()
    {
        if(immune == true)
        {
            immuneTimer += Time.deltaTime;
            if(immuneTimer >= immuneLength)
            {
                immune = false;
            }
        }
        // Deactivation stops Update, so the segment stays off until repairAndActivateImmunity
        // turns it back on.
        if( health <= 0)
        {
            gameObject.SetActive(false);
            Debug.Log("Barrier portion deactivated");
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        Debug.Log("Collided with an object");

        if (collision.transform.CompareTag("BULLET") && !immune)
        {
            health -= collision.collider.gameObject.GetComponent<BulletInfo>().damage;
            gameObject.GetComponent<AudioSource>().Play();
            Debug.Log("damage dealt to barrier portion");
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        Debug.Log("Collided with an object");

        if (collision.transform.CompareTag("BULLET") && !immune)
        {
            health -= collision.collider.gameObject.GetComponent<BulletInfo>().damage;
            gameObject.GetComponent<AudioSource>().Play();
            Debug.Log("damage dealt to barrier portion");
        }
    }

    public bool getImmuneStatus()
    {
        return immune;
    }

    public void repairAndActivateImmunity(float immuneTime)
    {

        // Reactivation comes first because an inactive object runs no Update, so its immunity
        // timer would never advance.
        if (!isActiveAndEnabled)
        {
            gameObject.SetActive(true);
        }
        health = maxHealth;
        immune = true;
        immuneTimer = 0;
        immuneLength = immuneTime;
    }

    public float GetCurrentHealth()
    {
        return health;
    }
}
