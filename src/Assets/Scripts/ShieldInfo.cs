/*
 * Collects direct children that carry BarrierInfo or ShieldInfo and recomputes their total every
 * frame. Once that total falls below a tenth of its peak, it deactivates itself and every listed
 * child. Nested ShieldInfo children contribute their own totals.
 */
using System.Collections.Generic;
using UnityEngine;

//Handles the health of barriers and shields by tracking the health of child elements and summing them.
public class ShieldInfo : MonoBehaviour
{
    /// <summary>
    /// This list is filled once in Awake, so children added later are not counted.
    /// </summary>
    private List<GameObject> Children = new List<GameObject>();
    private float health;
    private float maxHealth;

    void Awake()
    {
        gameObject.SetActive(true);
        AddChildren();
    }

    private void Update()
    {
        UpdateHealth();
        // maxHealth is the highest sum seen rather than a configured value. With a peak of 300,
        // the group shuts off once the sum drops under 30.
        if(health < maxHealth * .10f)
        {
            foreach(GameObject child in Children)
            {
                if (child.activeSelf)
                {
                    child.SetActive(false);
                }
            }
            gameObject.SetActive(false);
        }
    }

    private void UpdateHealth()
    {
        float healthSum = 0;
        foreach( GameObject element in Children)
        {
            if (element.GetComponent<BarrierInfo>())
            {
                healthSum += element.GetComponent<BarrierInfo>().GetCurrentHealth();
            }
            else if (element.GetComponent<ShieldInfo>())
            {
                healthSum += element.GetComponent<ShieldInfo>().GetHealth();
            }
        }
        health = healthSum;
        if (health > maxHealth)
        {
            maxHealth = health;
        }
    }

    public float GetHealth()
    {
        return health;
    }

    private void AddChildren()
    {
        foreach( Transform child in transform)
        {
            if(child.gameObject.GetComponent<BarrierInfo>() || child.gameObject.GetComponent<ShieldInfo>())
            {
                Children.Add(child.gameObject);
            }
        }
    }
}
