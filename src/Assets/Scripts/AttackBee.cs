/*
 * Homing bee that re-aims at its target every physics step and flies straight at it.
 * setOwnerAndTarget makes the opposing player the target. On contact the bee lowers that player's
 * health, stuns them and removes itself.
 */
using UnityEngine;

public class AttackBee : MonoBehaviour
{

    public float speed = 5f;
    public float rotatingSpeed = 200f;
    public float damage = 10f;
    public float stunLength = 2.5f;
    public GameObject target;
    private string owner;

    private Rigidbody rb;

    void Awake()
    {
        rb = GetComponent<Rigidbody>();
    }
    private void FixedUpdate()
    {
        // Pointing transform.right at the target and setting velocity along it turns the bee fully
        // each step, so it moves at constant speed with no turn limit.
        Vector3 vectorToTarget = transform.position - target.transform.position;
        vectorToTarget.Normalize();

        transform.right = -vectorToTarget;
        rb.velocity = transform.right * speed;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // The 2D path hits any Player-tagged object; the 3D path below reacts only to the chosen
        // target.
        if (other.tag == "Player")
        {
            other.GetComponent<PlayerMovement>().health -= damage;
            other.GetComponent<PlayerMovement>().stun(stunLength);
            other.GetComponent<AudioSource>().Play();
            Destroy(gameObject, 0.02f);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        print("Collide:" + other.tag);
        if (other.gameObject.Equals(target))
        {
            Destroy(gameObject, 0.02f);
            other.GetComponent<PlayerMovement>().health -= damage;
            other.GetComponent<PlayerMovement>().stun(stunLength);
        }
    }


    public void setOwnerAndTarget(string player)
    {
        owner = player;
        // Any name other than "Player1" targets Player1.
        if (player.Equals("Player1"))
            target = GameObject.Find("Player2");
        else
            target = GameObject.Find("Player1");

    }
}
