/*
 * Bee that flies straight at the weakest child of its owner's hive and, on contact, restores
 * barrier health with a timed immunity window. setOwnerAndTarget picks the target once by
 * comparing each child's ShieldInfo health, and FixedUpdate then steers at it every physics step.
 */
using UnityEngine;

public class RepairBee : MonoBehaviour
{
    public float speed = 5f;
    public float rotatingSpeed = 200f;
    public float barrierImmuneTime = 4f;
    private GameObject target;

    private string owner;
    private Rigidbody rb;

    void Awake()
    {
        rb = GetComponent<Rigidbody>();
    }
    private void FixedUpdate()
    {
        Vector3 vectorToTarget = transform.position - target.transform.position;
        vectorToTarget.Normalize();

        transform.right = -vectorToTarget;
        rb.velocity = transform.right * speed;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        Debug.Log("Collide:" + other.tag);
        if (other.gameObject.Equals(target))
        {
            Destroy(gameObject, 0.02f);
            // In the 2D path the target itself must carry BarrierInfo; the 3D path below instead
            // repairs each direct child of the target.
            other.GetComponent<BarrierInfo>().repairAndActivateImmunity(barrierImmuneTime);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        Debug.Log("Collide:" + other.tag);
        if (other.gameObject.Equals(target))
        {
            Destroy(gameObject, 0.02f);
            foreach (Transform portion in other.transform)
            {
                portion.GetComponent<BarrierInfo>().repairAndActivateImmunity(barrierImmuneTime);
            }
        }
    }

    public void setOwnerAndTarget(string player)
    {
        owner = player;
        GameObject targetBarrier = null;
        // A minHealth of -1 means nothing is chosen yet, so the first child always wins. Later
        // children replace it at equal or lower health, so ties go to the later child: with
        // children at 40, 20 and 20, the third is chosen.
        float minHealth = -1;
        if (player.Equals("Player1"))
        {
            Transform PlayerBarrier = GameObject.Find("Hive 1").transform;
            foreach(Transform child in PlayerBarrier)
            {
                float childHealth = child.GetComponent<ShieldInfo>().GetHealth();
                if((childHealth <= minHealth || minHealth < 0))
                {
                    targetBarrier = child.gameObject;
                    minHealth = childHealth;
                }
            }
        }
        else
        {
            Transform PlayerBarrier = GameObject.Find("Hive 2").transform;
            foreach (Transform child in PlayerBarrier)
            {
                float childHealth = child.GetComponent<ShieldInfo>().GetHealth();
                if ((childHealth <= minHealth || minHealth < 0))
                {
                    targetBarrier = child.gameObject;
                    minHealth = childHealth;
                }
            }
        }
        target = targetBarrier;

    }
}
