using UnityEngine;

public class WallHealth : MonoBehaviour
{
    public static int defaultHealth = 50;
    /// <summary>
    /// The value is copied from the static defaultHealth when the component is created.
    /// </summary>
    private int health = defaultHealth;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
