using UnityEngine;

public class Move : MonoBehaviour
{
    public float speed = 1.5f;
    public float spacing = 1f;
    private Vector3 pos;
    // Start is called before the first frame update
    void Start()
    {
        pos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // Each key press shifts the target by one spacing. The object then glides there at no more
        // than speed units per second, without overshooting.
        if (Input.GetKeyDown(KeyCode.D))
        {
            pos.x -= spacing;
        }
        if (Input.GetKeyDown(KeyCode.A))
        {
            pos.x += spacing;
        }
        transform.position = Vector3.MoveTowards(transform.position, pos, speed * Time.deltaTime);
    }
}
