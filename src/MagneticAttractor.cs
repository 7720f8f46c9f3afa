using UnityEngine;

public class MagneticAttractor : MonoBehaviour
{
    public static MagneticAttractor Instanse;
    public Transform snakeHead;
    [HideInInspector]
    public bool isAttract;
    private float speed = 10f;

    private void Awake()
    {
        // The last instance to wake overwrites this shared reference.
        Instanse = this;
    }

    // Update is called once per frame
    void Update()
    {
        if (isAttract)
        {
            // Moves at most 10 units per second without overshooting the head; the Vector2 result
            // resets z to 0.
            transform.position = Vector2.MoveTowards(transform.position, snakeHead.position, speed * Time.deltaTime);
        }
        else {
            // Not attracting: the object stays where it is, wherever its parent stands.
            transform.position = transform.position;
        }
    }
}
