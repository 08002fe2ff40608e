using UnityEngine;

/// <summary>
/// Holds no state or behaviour; every message body is empty.
/// </summary>
public class BGMManager : MonoBehaviour
{
   

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
