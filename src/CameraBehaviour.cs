using UnityEngine;

/// <summary>
/// The camera follows the player's x at speed vPos, keeping its own height and depth.
/// </summary>
public class CameraBehaviour : MonoBehaviour
{
    public float vPos;

    Transform player;

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
    }

    void Update()
    {
        transform.position = Vector3.MoveTowards(transform.position, new Vector3(player.position.x, transform.position.y, transform.position.z), vPos * Time.deltaTime);
    }
}
