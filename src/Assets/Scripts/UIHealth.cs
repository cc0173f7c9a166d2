/*
 * Each frame, sets this bar's x scale to 1 plus its hive's health fraction, so a full hive shows 2
 * and an empty one 1. The hive is chosen by this object's name.
 */
using UnityEngine;

public class UIHealth : MonoBehaviour
{
    private HiveInfo hive;

    private void Awake()
    {
        if(name.Equals("Hive Health 1"))
        {
            hive = GameObject.Find("Hive 1").GetComponent<HiveInfo>();
        }
        else
        {
            hive = GameObject.Find("Hive 2").GetComponent<HiveInfo>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        gameObject.transform.localScale = new Vector3(1 + hive.GetHealthPercent(), gameObject.transform.localScale.y, gameObject.transform.localScale.z);
    }
}
