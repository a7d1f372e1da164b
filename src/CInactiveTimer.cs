/*
 * Deactivates its GameObject inactiveTimer seconds after every time it is enabled.
 */
using UnityEngine;

public class CInactiveTimer : MonoBehaviour {

    public float inactiveTimer = 0.5f;
    
    void Start()
    {
        
    }

    void OnEnable()
    {
        Invoke("DoDisable", inactiveTimer);
    }

    void DoDisable()
    {
        gameObject.SetActive(false);
    }
}
