using UnityEngine;

public class RotateCol : MonoBehaviour
{
    public int rotateSpeed = 60;
    public Zhou zhou;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Rotates about the local axis at rotateSpeed degrees per second. Any other Zhou value
        // does nothing.
        switch (zhou)
        {
            case Zhou.x:
                transform.Rotate(Vector3.right, rotateSpeed * Time.deltaTime);
                break;
            case Zhou.y:
                transform.Rotate(Vector3.up, rotateSpeed * Time.deltaTime);
                break;
            case Zhou.z:
                transform.Rotate(Vector3.forward, rotateSpeed * Time.deltaTime);
                break;
        }
    }
}
