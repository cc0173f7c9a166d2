/*
 * Moves a player on a circle around centerOfOrbit using configurable key names and turns it to
 * face the center every frame. The shoot key toggles firing toward the center on a cooldown, and
 * two other keys spend a shared stock of three power-ups to launch attack or repair bees. stun
 * freezes orbital movement for a set time.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public GameObject centerOfOrbit;
    private Vector2 center;
    
    private float RotationSpeed = 5f;
    private static float defaultRadius = 28f;
    private float radiusRange = 1f;
    
    private float Radius = defaultRadius;
    private float angle;
    private int honeyPowerUpCount = 3;
    private bool stunned = false;
    private float stunTimer = 0;
    private float stunLength = 0;

    public static float startingHealth = 100f;

    public float health = startingHealth;


    public string clockwise;
    public string counterClockwise;
    public string closer;
    public string further;

    public GameObject bulletPrefab;
    public string shoot;
    private float shootCooldown = 0.2f;
    private float shootCooldownTimer;
    private bool shooting = false;
    private bool shootPressed = false;

    public string attackBeeControl;
    public string repairBeeControl;
    public GameObject attackBeePrefab;
    public GameObject repairBeePrefab;

    void Awake()
    {
        center = centerOfOrbit.transform.position;
        shootCooldownTimer = 0;
    }

    // Update is called once per frame
    void Update()
    {

        if (Input.GetKey(clockwise))
        {
          // The angle changes by 0.075 radians per frame, not per second, so turning speed follows
          // frame rate.
          angle -= RotationSpeed *.015f;
        }
        if (Input.GetKey(counterClockwise))
        {
          angle += RotationSpeed*.015f;
        }
        // Radius can overshoot each limit by one step: closer moves are allowed while it is at
        // least 27, so it reaches 26.9, and further moves allowed up to 29 reach about 29.1.
        if (Input.GetKey(closer) && Radius >= defaultRadius - radiusRange)
        {
          Radius -= .1f;
        }
        if (Input.GetKey(further) && Radius <= defaultRadius + radiusRange)
        {
          Radius += .1f;
        }

        if (Input.GetKeyDown(shoot.ToLower()))
        {
            shootPressed = true;
        }

        if (Input.GetKeyDown(attackBeeControl) && honeyPowerUpCount > 0)
        {
            honeyPowerUpCount--;
            GameObject tempAttackBee = Instantiate(attackBeePrefab, transform.position, transform.rotation);
            tempAttackBee.GetComponent<AttackBee>().setOwnerAndTarget(gameObject.name);
        }

        if (Input.GetKeyDown(repairBeeControl) && honeyPowerUpCount > 0)
        {
            honeyPowerUpCount--;
            GameObject tempRepairBee = Instantiate(repairBeePrefab, transform.position, transform.rotation);
            tempRepairBee.GetComponent<RepairBee>().setOwnerAndTarget(gameObject.name);
        }

        // While stunned, the position is not recomputed but angle and Radius still follow input,
        // so the player jumps to the new spot when the stun ends.
        if (stunned == false)
        {
            transform.position = new Vector2(center.x + Mathf.Cos(angle) * Radius, center.y +
                         Mathf.Sin(angle) * Radius);
        }
        else
        {
            stunTimer += Time.deltaTime;
            if (stunTimer >= stunLength)
            {
                stunned = false;
            }
        }

        transform.LookAt(centerOfOrbit.transform);
        
    }

    private void FixedUpdate()
    {
        // Each press captured in Update flips shooting on or off; clearing shootPressed here makes
        // one press toggle only once.
        if (shootPressed && !shooting)
        {
            shooting = true;      
        }
        else if(shootPressed && shooting)
        {
            shooting = false;
        }
        shootPressed = false;
        if (shooting)
        {
            handleShoot();
        }

    }

    private void handleShoot()
    {
        // The timer advances only while shooting and keeps its value when shooting stops, so a
        // bullet fires every 0.2 seconds of active shooting.
        if(shootCooldownTimer <= shootCooldown)
        {
            shootCooldownTimer += Time.deltaTime;
        }
        if (shooting == true && shootCooldownTimer >= shootCooldown)
        {
            GameObject bullet = Instantiate(bulletPrefab, transform.position, transform.rotation);
            // The direction is the unnormalized vector to the center, so bullet speed equals the
            // current radius, about 28.
            bullet.GetComponent<BulletInfo>().Shoot(gameObject, new Vector2((center.x) - transform.position.x, (center.y) - transform.position.y));
            shootCooldownTimer = 0;
        }        
    }

    public void stun(float stunLen)
    {
        stunned = true;
        stunTimer = 0;
        stunLength = stunLen;
    }

}
