/*
 * Drives the player's charged bow shot. Input calls ChargeBegin, then Charging with an aim
 * direction, then ChargeEnd. In between, OnUpdate, which must follow Init, raises CurPower and
 * CameraRate while charging and drains them otherwise. CurPower sets the aim guides' fade and
 * spread and the battle panel's arrow angle. CameraRate sets the target zoom and look-ahead that
 * UpdateCamera eases toward. On release above minPower, a weighted random arrow count is drawn
 * from the table ReSet builds, the arrows are fanned out from the pool and the player is pushed
 * back.
 */
using UnityEngine;
using UnityEngine.UI;

public class Shooter : MonoBehaviour
{
    [SerializeField]
    private Transform shooter;

    [SerializeField]
    private Transform shooterUp;

    [SerializeField]
    private Transform shootDown;

    [SerializeField]
    private SpriteRenderer imageUp;

    [SerializeField]
    private SpriteRenderer imageDown;

    private Player player;

    /// <summary>
    /// Half-spread of the aim guides in degrees: 60 at zero power, closing to 0 at full power.
    /// </summary>
    private const float maxAngle = 60f;
    private const float minAngle = 0f;

    private const float maxAlpha = 180 / 255f;
    private const float minAlpha = 0 / 255f;

    public bool isCharging = false;
    private float chargeTime;

    private const float resetTime = 0.3f;

    /// <summary>
    /// Weights loaded by ReSet, where index i sets the chance of firing i+1 arrows.
    /// </summary>
    private int[] moreArrowRate;

    /// <summary>
    /// Running totals of moreArrowRate, built by InitArrowNumWeightSection and searched by
    /// GetRandomArrowNum.
    /// </summary>
    private int[] weightSection;

    /// <summary>
    /// Degrees between neighbouring arrows in a multi-arrow fan.
    /// </summary>
    private const float offsetAngle = 5;

    private Vector2 targetDir;

    /// <summary>
    /// Fraction of the remaining turn covered by each UpdateShooter call.
    /// </summary>
    private const float turnSpeed = 0.04f;

    private const float selfForcebackPower = 5;

    private float cameraRate;

    public float CameraRate
    {
        get => cameraRate;
        // The value is clamped to 0..1 before the camera targets are derived, so at 0.5 both the
        // target orthographic size and the look-ahead distance come to 20.
        set
        {
            cameraRate = value;
            cameraRate = Mathf.Clamp01(cameraRate);
            lerpCameraSize = Mathf.Lerp(minCameraSize, maxCameraSize, cameraRate);
            lerpEyeDistance = Mathf.Lerp(minEyeDistance, maxEyeDistance, cameraRate);
        }
    }

    private new Camera camera;

    private const float maxCameraSize = 25f;

    private const float minCameraSize = 15f;

    private const float maxEyeDistance = 25f;

    private const float minEyeDistance = 15f;

    private float lerpCameraSize = 15f;

    private float cameraSizeSpeed = 0.02f;

    private float lerpEyeDistance = 15f;

    private float cameraMoveSpeed = 0.02f;

    private float curPower;

    private const float minPower = 0.5f;

    public float CurPower
    {
        get => curPower;
        // Clamped to 0..1, then mapped to the guides: at 0.5 the alpha is 90/255 and the angle 30,
        // so the upper guide turns to +30 degrees and the lower to -30.
        set
        {
            curPower = value;
            curPower = Mathf.Clamp01(curPower);

            var alpha = Mathf.Lerp(minAlpha, maxAlpha, curPower);
            imageUp.color = new Color(1, 1, 1, alpha);
            imageDown.color = new Color(1, 1, 1, alpha);

            var angle = Mathf.Lerp(maxAngle, minAngle, curPower);
            shooterUp.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
            shootDown.localRotation = Quaternion.AngleAxis(-angle, Vector3.forward);

            UIMgr mgr = UIMgr.instance;
            // Without a UI manager the guides still update but the battle panel is left alone;
            // GetPanel opens that panel if it does not exist yet.
            if (mgr == null)
            {
                return;
            }
            var panel = mgr.GetPanel<UIBattleMgr>(panelType.battle);
            panel.SetArrowRotate(angle);

        }
    }

    public void Init(Player player)
    {
        // The player and main camera are assigned before ReSet so later OnUpdate and UpdateCamera
        // calls have both.
        this.player = player;
        camera = Camera.main;
        ReSet();
    }

    public void ReSet()
    {
        chargeTime = Data.GetCurChargeTime();
        moreArrowRate = Data.GetCurMoreArrowRate();
        // Must follow the load of moreArrowRate, since it rebuilds the cumulative table from it.
        InitArrowNumWeightSection();

        CurPower = 0;
        CameraRate = 0;
        isCharging = false;
        shooter.gameObject.SetActive(false);
    }

    public void OnUpdate()
    {
        if (player.isDie)
        {
            return;
        }
        // Both values rise by 1/chargeTime per second while charging, so with a chargeTime of 2
        // full power takes 2 seconds. After release, power drains within resetTime (0.3 s) while
        // the camera eases back at the charge rate. The setters keep both in 0..1.
        if (isCharging)
        {
            CurPower += 1 / chargeTime * Time.deltaTime;
            CameraRate += 1 / chargeTime * Time.deltaTime;
        }
        else
        {
            CurPower -= 1f / resetTime * Time.deltaTime;
            CameraRate -= 1 / chargeTime * Time.deltaTime;
        }
        UpdateShooter();
        UpdateCamera();
    }

    void UpdateShooter()
    {
        if (isCharging)
        {
            // Turns the shooter toward the signed angle of targetDir from the x axis, covering 4%
            // of the remaining rotation per call; when not charging it keeps its last rotation.
            float currentAngle = Mgr.AngleSigned(Vector3.right, targetDir, Vector3.forward);
            shooter.rotation = Quaternion.Slerp(shooter.rotation, Quaternion.AngleAxis(currentAngle, Vector3.forward), turnSpeed);
        }
    }

    void UpdateCamera()
    {
        // Zoom eases 2% of the way toward the CameraRate-derived size on each call.
        if (camera.orthographicSize != lerpCameraSize)
        {
            camera.orthographicSize = Mathf.Lerp(camera.orthographicSize, lerpCameraSize, cameraSizeSpeed);
        }

        // The camera looks ahead on the side the aim points to, and a zero aim counts as right.
        // The result is clamped to x 40..90, and only x changes.
        bool isLeft = targetDir.x < 0;
        float targetX;
        if (isLeft)
        {
            targetX = shooter.position.x - lerpEyeDistance;
        }
        else
        {
            targetX = shooter.position.x + lerpEyeDistance;
        }
        Vector3 targetPos = camera.transform.position;
        targetPos.x = Mathf.Lerp(camera.transform.position.x, targetX, cameraMoveSpeed);
        targetPos.x = Mathf.Clamp(targetPos.x, 40f, 90f);
        camera.transform.position = targetPos;
    }

    public void ChargeBegin()
    {
        if (player.isDie)
        {
            return;
        }
        isCharging = true;
        // Every charge starts from zero power, whatever was left from the previous release.
        CurPower = 0;
        shooter.gameObject.SetActive(true);
    }

    public void Charging(Vector2 dir)
    {
        if (player.isDie)
        {
            return;
        }
        targetDir = dir;
    }

    public void ChargeEnd()
    {
        if (player.isDie)
        {
            return;
        }
        isCharging = false;
        shooter.gameObject.SetActive(false);
        // A shot needs power above 0.5, which means more than half of chargeTime spent charging;
        // shorter presses only hide the shooter. The shooter is hidden first, but ShootArrow still
        // reads its position and rotation.
        if (CurPower > minPower)
        {
            ShootArrow();
        }
    }

    private void ShootArrow()
    {
        var arrowNum = GetRandomArrowNum();
        // The lifetime arrow statistic grows by the number of arrows fired.
        Data.SetAllArrowCnt(Data.GetAllArrowCnt() + arrowNum);
        CreateArrow(arrowNum);
        // Knockback uses the shooter's rotation with a negative force of up to 5 scaled by power,
        // and 0 damage.
        player.ForceBack(this.shooter.rotation.eulerAngles, CurPower * -(selfForcebackPower), 0);
    }

    int GetRandomArrowNum()
    {
        // With weights {60, 30, 10} the sections are {60, 90, 100}. Random.Range with ints
        // excludes the maximum, so a draw of 75 from 0..99 first falls below a section at index 1
        // and fires 2 arrows. If no section exceeds the draw, one arrow is fired.
        var maxNum = weightSection[weightSection.Length - 1];
        var curNum = Random.Range(0, maxNum);
        for (int i = 0; i < weightSection.Length; i++)
        {
            if (weightSection[i] > curNum)
            {
                return i + 1;
            }
        }
        return 1;
    }

    void InitArrowNumWeightSection()
    {
        // Builds a running sum, so {60, 30, 10} becomes {60, 90, 100}.
        weightSection = new int[moreArrowRate.Length];
        for (int i = 0; i < moreArrowRate.Length; i++)
        {
            var num = moreArrowRate[i];
            if (i == 0)
            {
                weightSection[i] = num;
            }
            else
            {
                weightSection[i] = weightSection[i - 1] + num;
            }
        }
    }

    void CreateArrow(int num)
    {
        var curAngle = this.shooter.rotation.eulerAngles.z;
        if (num == 1)
        {
            InstantiateArrow(num, curAngle);
        }
        else
        {
            // An odd count gets a centre arrow plus pairs at ±5 and ±10 degrees. An even count has
            // no centre and pairs at ±2.5 and ±7.5; for 4 arrows halfNum is 2 and offset is 2.5,
            // giving 2.5 and 7.5.
            if (num % 2 != 0)
            {
                InstantiateArrow(num, curAngle);
            }
            var halfNum = num / 2;
            for (int i = 0; i < halfNum; i++)
            {
                float offset;
                if (num % 2 != 0)
                {
                    offset = 0;
                }
                else
                {
                    offset = offsetAngle / 2;
                }
                var newAngle = (i + 1) * offsetAngle - offset;
                InstantiateArrow(num, curAngle + newAngle);
                InstantiateArrow(num, curAngle - newAngle);
            }
        }
    }

    void InstantiateArrow(int arrowNum, float angle)
    {
        var rotation = Quaternion.Euler(Vector3.forward * angle);
        // Each arrow comes from the pool at the shooter's position, is added to Mgr's arrow list
        // and receives the volley size and the current power.
        var arrow = Pool.Instance.GetGo<Arrow>("Arrow", this.shooter.position, rotation);
        Mgr.instance.allArrows.Add(arrow);
        arrow.Init(arrowNum, CurPower);
    }
}
