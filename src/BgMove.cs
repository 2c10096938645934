/*
 * Scrolls this object horizontally in proportion to the player's travelled distance.
 */
using UnityEngine;

public class BgMove : MonoBehaviour
{
    private Vector3 pos;
    public float moveSpeed;
    void Update()
    {
        if (Player.Instance)
        {
            // Only x changes; pos keeps y and z at zero.
            pos.x = Player.Instance.GetDistance() * moveSpeed;
            transform.position = pos;
        }
    }
}
