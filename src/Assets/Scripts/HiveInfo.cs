/*
 * Hit points and bee spawning for one hive. Awake binds the hive to Player1 or Player2 by its name
 * and borrows that player's attack bee prefab. Bullet collisions lower currentHealth, FixedUpdate
 * spawns attack bees aimed at the opposing player, and UIHealth reads GetHealthPercent to size the
 * health bar.
 */
using UnityEngine;

public class HiveInfo : MonoBehaviour
{

    public float MaxHealth;
    public int maxNumAttackBees;
    private int numAttackBees;
    private GameObject attackBeePrefab;

    private GameObject UIHealthAttachment;
    private float currentHealth;
    private string owner;

    void Awake()
    {
        currentHealth = MaxHealth;
        if(name.Equals("Hive 1"))
        {
            owner = GameObject.Find("Player1").name;
            UIHealthAttachment = GameObject.Find("Hive Health 1");
        }
        else
        {
            owner = GameObject.Find("Player2").name;
            UIHealthAttachment = GameObject.Find("Hive Health 2");
        }

        attackBeePrefab = GameObject.Find(owner).GetComponent<PlayerMovement>().attackBeePrefab;
    }

    void FixedUpdate()
    {
        // Spawns when max over current health leaves remainder 1 modulo maxNumAttackBees. With
        // MaxHealth 100 and maxNumAttackBees 3, that holds at 100 health (1 % 3) and at 25 (4 %
        // 3), but not at 50 (2 % 3).
        if(MaxHealth / currentHealth % maxNumAttackBees == 1 && numAttackBees < maxNumAttackBees)
        {
            SpawnAttackBee();
        }
    }

    private void SpawnAttackBee()
    {
        GameObject tempAttackBee = Instantiate(attackBeePrefab, transform.position, transform.rotation);
        tempAttackBee.GetComponent<AttackBee>().setOwnerAndTarget(owner);
        // The count is only ever raised, so a hive spawns at most maxNumAttackBees bees.
        numAttackBees++;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        Debug.Log("Collided with an object");

        if (collision.transform.CompareTag("BULLET"))
        {
            currentHealth -= collision.collider.gameObject.GetComponent<BulletInfo>().damage;
            gameObject.GetComponent<AudioSource>().Play();
            Debug.Log("damage dealt to barrier portion");
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        Debug.Log("Collided with an object");

        if (collision.transform.CompareTag("BULLET"))
        {
            currentHealth -= collision.collider.gameObject.GetComponent<BulletInfo>().damage;
            gameObject.GetComponent<AudioSource>().Play();
            Debug.Log("damage dealt to barrier portion");
        }
    }

    public float GetHealthPercent()
    {
        return currentHealth / MaxHealth;
    }
}
