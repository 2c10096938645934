/*
 * The player is a lazily created singleton. Init builds the Shooter child and ReSet restores hp
 * and speed from Data. Each frame ticks the shooter and moves along x from Move input, slowed
 * while charging, and counts the distance stat. Hits arrive through ForceBack, which applies
 * damage and a short knockback stun. Die records the death, waits, hides the model and calls
 * Mgr.GameOver.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Player : MonoBehaviour
{
    private static Player instance;
    /// <summary>
    /// Init runs before the new instance is returned, so callers never see an uninitialized player.
    /// </summary>
    public static Player Instance
    {
        get
        {
            if (null == instance)
            {
                Player prefab = Resources.Load<Player>("Prefabs/Player");
                instance = Instantiate(prefab);
                instance.Init();
            }
            return instance;
        }
    }

    [SerializeField] private GameObject model;
    [SerializeField] private Transform shooterPos;

    public Shooter shooter;

    private float moveDirX = 0;

    private float moveSpeed = 10;
    private float curMoveSpeed = 10;

    private const float forceBackSpeed = 30f;
    private bool isShocking = false;
    Vector3 forceBackPos;

    private float hp;

    public bool isDie = false;
    private Animator anim;
    private Vector3 playerBornPos = new Vector3(20, 0, 0);

    private float distanceCounter;
    /// <summary>
    /// Scales world movement into the distance stat, about one point per 4.35 units. At speed 10
    /// and full input, the counter grows 2.3 per second, so one point comes every 0.43 seconds or
    /// so.
    /// </summary>
    private const float fixDistance = 0.23f;
    public void Init()
    {
        anim = this.GetComponent<Animator>();
        anim.Play("Idle");

        CreateShooter();

        ReSet();
    }

    private void CreateShooter()
    {
        Shooter shooterPrefab = Resources.Load<Shooter>("Prefabs/Shooter");
        shooter = Instantiate(shooterPrefab, shooterPos, false);
        shooter.Init(this);
    }

    public void ReSet()
    {
        isDie = false;
        hp = Data.GetCurHp();
        moveSpeed = Data.GetCurSpeed();

        isShocking = false;

        anim.Play("Idle");
        model.SetActive(true);
        this.transform.position = playerBornPos;
        shooter.ReSet();
    }

    private void Update()
    {
        if (isDie)
        {
            return;
        }

        curMoveSpeed = moveSpeed;

        if (shooter != null)
        {
            shooter.OnUpdate();
            if (shooter.isCharging)
            {
                // While charging, speed drops to a fifth: 10 becomes 2.
                curMoveSpeed = moveSpeed / 5;
            }
        }

        if (moveDirX != 0 && !isShocking)
        {
            distanceCounter += Mathf.Abs(moveDirX) * Time.deltaTime * curMoveSpeed * fixDistance;
            if (distanceCounter > 1.0f)
            {
                // Resetting to zero drops any overshoot above 1.
                distanceCounter = 0;
                Data.SetAllDistance(Data.GetAllDistance() + 1);
            }

            this.transform.position += Vector3.right * moveDirX * Time.deltaTime * curMoveSpeed;
            this.transform.eulerAngles = moveDirX < 0 ? Vector3.up * 180 : Vector3.zero;
        }

        // Knockback moves at 30 units per second until within 1 unit of the target or until the
        // 0.3 second stun ends.
        if (isShocking && Vector3.Distance(this.transform.position, forceBackPos) > 1.0f)
        {
            this.transform.position += (forceBackPos - this.transform.position).normalized * forceBackSpeed * Time.deltaTime;
        }
    }

    public void Move(float x)
    {
        moveDirX = x;
    }

    public void ForceBack(Vector3 angle, float forceBackPower, float damage)
    {
        if (isDie)
        {
            return;
        }

        // Zero damage gives a pure push.
        if (damage != 0)
        {
            BeDamage(damage);
        }

        if (isShocking)
        {
            return;
        }

        // A hit that kills skips the knockback.
        if (IsHaveNoHp())
        {
            return;
        }


        Vector3 forceBackVec = Quaternion.Euler(angle) * Vector3.right * forceBackPower;
        forceBackVec.y = 0;
        // Unlike the enemy push, this one is not divided by any level.
        forceBackPos = this.transform.position + forceBackVec;
        StartCoroutine(ShortStopMove());


    }

    private void BeDamage(float damage)
    {
        hp -= damage;
        if (hp <= 0)
        {
            StartCoroutine(Die());
        }
    }

    private bool IsHaveNoHp()
    {
        return hp <= 0;
    }

    private const float forceBackTime = 0.3f;
    IEnumerator ShortStopMove()
    {
        isShocking = true;
        yield return new WaitForSeconds(forceBackTime);
        isShocking = false;
    }

    public float GetDistance()
    {
        // Distance is the raw x coordinate, so a fresh player starts at 20.
        return this.transform.position.x;
    }

    private const float dieTime = 1;
    IEnumerator Die()
    {
        Data.SetDieCnt(Data.GetDieCnt() + 1);
        anim.Play("PlayerDie");
        isDie = true;

        yield return new WaitForSeconds(dieTime);

        model.SetActive(false);
        Mgr.instance.GameOver();
    }
}
