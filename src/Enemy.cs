/*
 * Drives one pooled enemy through chasing, attacking, being knocked back and dying. EnemyBornMgr
 * calls OnUpdate each frame for every live enemy. Each call turns the enemy toward
 * Player.Instance, closes in until it is within a level-scaled distance, and starts an Attack
 * coroutine when the player is in range and no cooldown is running. Arrow hits go through
 * OnHitByArrow, which lowers hp and pushes the enemy back. When hp reaches zero, Die pays out
 * money and stats, plays the animation, then asks Mgr to recycle the enemy along with the arrows
 * collected by AddArrow.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy : MonoBehaviour
{
    private bool isAlive = false;
    private bool isAttacking = false;
    private bool isForcebacking = false;
    private bool isStopMove = false;
    private bool isInAtkCd = false;

    private const float oMoveSpeed = 5;
    private float moveSpeed;
    private Vector3 forceBackPos;
    private const float forceBackSpeed = 10f;
    private int level;
    private float maxHp = 0;
    private float curHp = 0;

    private List<Transform> arrows = new List<Transform>();

    private const float dieTime = 1;
    private const float atkTime = 1;
    private const float stunTime = 0.3f;
    private const float atkCD = 1;
    private WaitForSeconds waitDieTime = new WaitForSeconds(dieTime);
    private WaitForSeconds waitAtkTime = new WaitForSeconds(atkTime);
    private WaitForSeconds waitAtkCD = new WaitForSeconds(atkCD);
    private WaitForSeconds waitStunTime = new WaitForSeconds(stunTime);
    private Animator anim;
    private float dropMoneyRate;
    /// <summary>
    /// Resets every flag and stat because pooled enemies are reused; it must run after taking one
    /// from the pool. For example, level 2 gives 200 hp and a speed between 4 and 6.
    /// </summary>
    public void Init(int setLevel)
    {
        dropMoneyRate = Data.GetCurDropMoneyRate();

        level = setLevel;
        maxHp = level * 100;
        curHp = maxHp;
        moveSpeed = oMoveSpeed * UnityEngine.Random.Range(0.8f, 1.2f);
        if (null == anim)
        {
            anim = this.GetComponent<Animator>();
        }
        anim.Play("Idle");
        isAlive = true;
        isAttacking = false;
        isForcebacking = false;
        isStopMove = false;
        isInAtkCd = false;
    }

    public void OnUpdate()
    {
        if (null == Player.Instance)
        {
            return;
        }
        if (!isAlive)
        {
            return;
        }

        Vector3 dir = (Player.Instance.transform.position - this.transform.position).normalized;
        if (!isAttacking)
        {
            this.transform.eulerAngles = dir.x < 0 ? Vector3.up * 180 : Vector3.zero;
        }
        // Chasing stops inside 4 × level units while attacks start inside 5 × level, so a level 1
        // enemy halts at 4 units, which is already inside its attack range of 5.
        bool isTooFar = Vector3.Distance(this.transform.position, Player.Instance.transform.position) > 4.0f * level;
        if (!isStopMove && isTooFar)
        {
            this.transform.position += dir * moveSpeed * Time.deltaTime;
        }

        // The push moves at 10 units per second until the enemy is within 0.1 of the target or the
        // 0.3 second stun clears the flag, so it covers at most about 3 units.
        if (isForcebacking && Vector3.Distance(this.transform.position, forceBackPos) > 0.1f)
        {
            this.transform.position += (forceBackPos - this.transform.position).normalized * forceBackSpeed * Time.deltaTime;
        }

        // Attack sets isInAtkCd before its first yield, so only one attack cycle runs at a time;
        // each cycle blocks new attacks for atkTime plus atkCD, 2 seconds in all.
        if (!isInAtkCd && Vector3.Distance(this.transform.position, Player.Instance.transform.position) < 5.0f * level)
        {
            StartCoroutine(Attack());
        }
    }

    IEnumerator Attack()
    {
        isStopMove = true;
        isAttacking = true;
        isInAtkCd = true;

        // The int overload excludes 10, so values 0–9 come out; 0–2 pick SwordForward, a 30%
        // chance.
        int random = UnityEngine.Random.Range(0, 10);
        if (random < 3)
        {
            anim.Play("SwordForward");
        }
        else
        {
            anim.Play("SwordDown");
        }

        // For the first second the enemy neither chases nor turns to face the player.
        yield return waitAtkTime;
        isStopMove = false;
        isAttacking = false;

        yield return waitAtkCD;
        isInAtkCd = false;
    }

    public void OnHitByArrow(Vector3 angle, float forceBackPower, float damage)
    {
        if (!isAlive)
        {
            return;
        }

        // Damage still applies during a push already under way; only a new push is skipped.
        BeDamage(damage);

        if (isForcebacking)
        {
            return;
        }

        // Rotates the right axis by the hit angle, drops the vertical part and divides by level.
        // Power 4 against a level 2 enemy moves it 2 units.
        Vector3 forceBackVec = Quaternion.Euler(angle) * Vector3.right * forceBackPower;
        forceBackVec.y = 0;
        forceBackVec *= 1.0f / level;
        forceBackPos = this.transform.position + forceBackVec;

        StopCoroutine(ShortStopMove());
        StartCoroutine(ShortStopMove());


    }

    IEnumerator ShortStopMove()
    {
        isStopMove = true;
        isForcebacking = true;
        yield return waitStunTime;
        isStopMove = false;
        isForcebacking = false;
    }

    public void AddArrow(Transform arrow)
    {
        arrows.Add(arrow);
    }

    private void BeDamage(float damage)
    {
        curHp -= damage;
        // Die runs synchronously up to its first yield, so isAlive is already false when this
        // returns, and later hits stop at OnHitByArrow's check.
        if (curHp <= 0)
        {
            StartCoroutine(Die());
        }
    }

    IEnumerator Die()
    {
        RandomDropmoney();
        Data.SetKillEnemyCnt(Data.GetKillEnemyCnt() + 1);

        isAlive = false;
        anim.Play("Die");
        yield return waitDieTime;

        // Mgr forwards this to EnemyBornMgr, which recycles the stuck arrows, pools the enemy and
        // drops it from the live list.
        Mgr.instance.RecycleEnemy(this);
    }

    void RandomDropmoney()
    {
        float random = UnityEngine.Random.Range(0.0f, 1.0f);
        if (random < dropMoneyRate)
        {
            // The reward grows with the square of level: a level 2 enemy pays 4.
            int addMoney = level * level;
            Data.SetAllGetMoneyCnt(Data.GetAllGetMoneyCnt() + addMoney);
            Data.SetMoneyCount(Data.GetMoneyCount() + addMoney, "AddMoney");
        }
    }

    /// <summary>
    /// Clearing the list afterward means a reused enemy starts with no arrows attached.
    /// </summary>
    public void RecycleArrows()
    {
        for (int i = 0; i < arrows.Count; i++)
        {
            Pool.Instance.Recycle(arrows[i]);
        }
        arrows.Clear();
    }
}
