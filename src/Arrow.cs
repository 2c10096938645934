/*
 * Flies an arrow each frame with a launch velocity that shrinks linearly to zero, plus a downward
 * gravity velocity that grows with elapsed time, and turns the sprite to match the combined
 * motion. Init must run after activation, because it sets power, decay time, pierce count and
 * damage from Data. OnEnable turns the trail and particle back on. On a trigger hit, the arrow
 * sticks to "Bg" objects. On "Enemy" objects it deals damage, passes through while passNum lasts,
 * and then sticks to that enemy and stops through Die.
 */
using UnityEngine;

public class Arrow : MonoBehaviour
{
    bool isAlive;

    float power;
    const float minPower = 10;

    Vector3 oMoveSpeed;
    Vector3 curMoveSpeed;

    float dTime;
    Vector3 currentAngle;

    const float forceBackRate = 5;
    const float fluctuateMin = 0.8f;
    const float fluctuateMax = 1.2f;
    int passNum;

    float bowPowerToArrowPowerRate = 50;
    float bowPowerToReduceTimeRate = 2;
    float speedReduceTime = 1;
    float moveSpeedRate = 1;
    float gravity = -30;
    Vector3 gravitySpeed = Vector3.zero;

    float damageRate = 10;

    int arrowNum = 1;

    [SerializeField]
    GameObject particle;
    [SerializeField]
    TrailRenderer trail;

    private void OnEnable()
    {
        isAlive = true;

        trail.Clear();
        trail.gameObject.SetActive(true);
        particle.SetActive(true);
    }

    /// <summary>
    /// 根据箭的数量和弓的蓄力初始化箭
    /// </summary>
    public void Init(int arrowNum, float powerByBow)
    {
        this.arrowNum = arrowNum;
        // Example: powerByBow 0.5 gives power 10 + 0.5 * 50 = 35, and powerByBow 0 still gives
        // minPower 10.
        power = minPower + powerByBow * bowPowerToArrowPowerRate;
        // This is the time in seconds for the launch speed to fall to zero: 0.5 gives 1 second. At
        // 0 the float division in Update yields infinity, so the speed drops to zero on the first
        // frame.
        speedReduceTime = powerByBow * bowPowerToReduceTimeRate;

        // The launch direction is the arrow's own right axis at the moment Init runs.
        oMoveSpeed = transform.rotation * Vector3.right * power;
        moveSpeedRate = 1;
        dTime = 0;
        gravitySpeed = Vector3.zero;

        currentAngle = Vector3.zero;

        passNum = Data.GetCurPassNum();
        damageRate = Data.GetCurDamage();
    }

    void Update()
    {
        if (!isAlive)
        {
            return;
        }
        // The gravity velocity grows linearly with flight time: after 0.5 s it is -30 * 0.5 = -15
        // units per second.
        gravitySpeed.y = gravity * (dTime += Time.deltaTime);

        // The rate falls from 1 toward 0 over speedReduceTime seconds, and the clamp keeps it from
        // going negative.
        moveSpeedRate -= 1 / speedReduceTime * Time.deltaTime;
        moveSpeedRate = Mathf.Clamp01(moveSpeedRate);
        curMoveSpeed = oMoveSpeed * moveSpeedRate;
        transform.position += (curMoveSpeed + gravitySpeed) * Time.deltaTime;

        // The angle returned by Mgr.AngleSigned, between Vector3.right and the combined velocity,
        // becomes the z rotation.
        currentAngle.z = Mgr.AngleSigned(Vector3.right, curMoveSpeed + gravitySpeed, Vector3.forward);
        transform.eulerAngles = currentAngle;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!isAlive)
        {
            return;
        }
        // 射到了墙壁上
        if (collision.gameObject.tag == "Bg")
        {
            // Parenting to the hit object makes the stuck arrow follow it.
            transform.SetParent(collision.transform);
            Die();
        }
        // 射到了敌人身上
        else if (collision.gameObject.tag == "Enemy")
        {
            Enemy enemy = collision.GetComponent<Enemy>();
            // One random factor between 0.8 and 1.2 scales both knockback and damage.
            float randomRate = Random.Range(fluctuateMin, fluctuateMax);
            float ownForceBackPower = moveSpeedRate * forceBackRate * randomRate;
            // Example: moveSpeedRate 0.5, damageRate 10, random factor 1 and a table factor of 1
            // give 5 damage. The dictionary indexer throws if arrowNum has no entry.
            float damage = moveSpeedRate * damageRate * randomRate * Data.fixDamageByArrowNum[arrowNum];
            enemy.OnHitByArrow(transform.eulerAngles, ownForceBackPower, damage);
            // Each hit while passNum is above 0 uses up one pierce, and the arrow keeps flying.
            if (passNum > 0)
            {
                passNum--;
            }
            else
            {
                transform.SetParent(collision.transform);
                enemy.AddArrow(transform);
                Die();
            }
        }
    }

    void Die()
    {
        // Once isAlive is false, Update and trigger handling both return early, so the arrow stays
        // where it is.
        isAlive = false;

        particle.SetActive(false);
        trail.gameObject.SetActive(false);
    }
}
