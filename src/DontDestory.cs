using UnityEngine;

public class DontDestory : MonoBehaviour
{
    void Awake()
    {
        // Keeps this object and its children alive across scene loads.
        DontDestroyOnLoad(this.gameObject);
    }
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
