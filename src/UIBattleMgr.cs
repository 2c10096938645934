/*
 * Turns two screen drag areas into virtual joysticks. The left one appears where a drag starts and
 * drives horizontal movement. The right one starts a charge, feeds the aim to the shooter while
 * dragging and releases the shot when the drag ends. Shooter calls SetArrowRotate to mirror its
 * guide spread in the UI.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIBattleMgr : UIBase
{
    [SerializeField]
    private Transform panelLeft;

    [SerializeField]
    private RectTransform JoyLeft;

    [SerializeField]
    private Transform JoyPointLeft;

    [SerializeField]
    private Transform panelRight;

    [SerializeField]
    private RectTransform JoyRight;

    [SerializeField]
    private Transform JoyPointRight;

    [SerializeField]
    public Transform ArrowUp;

    [SerializeField]
    public Transform ArrowDown;

    private float maxMoveDistance;

    private float maxMoveDistanceArrow;

    public override void OnCreate()
    {
        // Both sticks use a knob radius of 80% of the left stick's half-width.
        maxMoveDistance = JoyLeft.rect.width / 2 * 0.8f;

        maxMoveDistanceArrow = JoyLeft.rect.width / 2 * 0.1f;

        MyEvent.Get(panelLeft).MyDragStart = StartDragJoyLeft;
        MyEvent.Get(panelLeft).MyDrag = DragJoyLeft;
        MyEvent.Get(panelLeft).MyDragEnd = EndDragJoyLeft;

        MyEvent.Get(panelRight).MyDragStart = StartDragJoyRight;
        MyEvent.Get(panelRight).MyDrag = DragJoyRight;
        MyEvent.Get(panelRight).MyDragEnd = EndDragJoyRight;
    }

    public override void OnShow()
    {
        // The sticks stay hidden until a drag starts on their side.
        JoyLeft.gameObject.SetActive(false);
        JoyRight.gameObject.SetActive(false);
    }

    void StartDragJoyLeft(PointerEventData data)
    {
        JoyLeft.gameObject.SetActive(true);
        JoyLeft.position = data.position;
        JoyPointLeft.position = data.position;
    }

    void DragJoyLeft(PointerEventData data)
    {
        // Only the horizontal offset counts. Move receives -1 or 1, or 0 when the knob sits
        // exactly at the centre, because normalizing a zero vector gives zero.
        Vector2 vector = data.position - (Vector2)JoyLeft.position;
        vector.y = 0f;

        if (vector.magnitude > maxMoveDistance)
        {
            vector = vector.normalized * maxMoveDistance;
        }
        JoyPointLeft.position = vector + (Vector2)JoyLeft.position;

        Player.Instance.Move(vector.normalized.x);
    }

    void EndDragJoyLeft(PointerEventData data)
    {
        JoyLeft.gameObject.SetActive(false);
        Player.Instance.Move(0);
    }

    void StartDragJoyRight(PointerEventData data)
    {
        JoyRight.gameObject.SetActive(true);
        JoyRight.position = data.position;
        JoyPointRight.position = data.position;
        Player.Instance.shooter.ChargeBegin();
    }

    void DragJoyRight(PointerEventData data)
    {
        Vector2 vector = data.position - (Vector2)JoyRight.position;

        // The knob is always pushed to the full radius, whatever the drag length.
        vector = vector.normalized * maxMoveDistance;

        JoyPointRight.position = vector + (Vector2)JoyRight.position;
        // Pos -> Dir
        var dir = (JoyRight.position - JoyPointRight.position).normalized;
        // The knob faces back toward the stick centre, and the shooter gets the same opposite
        // direction, so aiming works like pulling a sling.
        var angle = Mgr.AngleSigned(Vector3.right, dir, Vector3.forward);
        JoyPointRight.rotation = Quaternion.AngleAxis(angle, Vector3.forward);

        Player.Instance.shooter.Charging(-vector.normalized);
    }

    void EndDragJoyRight(PointerEventData data)
    {
        JoyRight.gameObject.SetActive(false);
        Player.Instance.shooter.ChargeEnd();
    }


    /// <summary>
    /// ui展示箭矢和它的瞄准方向
    /// </summary>
    /// <param name="curAngle"></param>
    public void SetArrowRotate(float curAngle)
    {
        // The two arrows open symmetrically: a curAngle of 30 turns the upper one +30 and the
        // lower one -30 degrees.
        ArrowUp.localRotation = Quaternion.AngleAxis(curAngle, Vector3.forward);
        ArrowDown.localRotation = Quaternion.AngleAxis(-curAngle, Vector3.forward);
    }

}
