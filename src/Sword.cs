/*
 * Knocks the player back with 1 damage when the sword's trigger touches an object tagged Player,
 * at most once each time the sword is enabled.
 */
using UnityEngine;

public class Sword : MonoBehaviour
{
    private const float forceBack = 5;

    private const float damage = 1;

    bool isDamaged;

    void OnEnable()
    {
        isDamaged = false;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            OnSwordTouchPlayer();
        }
    }

    void OnSwordTouchPlayer()
    {

        if (isDamaged)
        {
            return;
        }

        isDamaged = true;

        Vector3 dir = Player.Instance.transform.position - transform.position;
        // The push faces 180 degrees when the player is left of the sword, and 0 otherwise.
        var rotation = dir.x < 0 ? new Vector3(0, 0, 180) : Vector3.zero;
        rotation.y = 0;

        Player.Instance.ForceBack(rotation, forceBack, damage);
    }
}
