/*
 * Adds to UI objects an EventTrigger that forwards click, press, release and drag callbacks to
 * delegates that can be assigned. Get attaches the component on demand, and Remove disables it. A
 * delegate left null is simply skipped.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// UI挂载脚本
/// </summary>
public class MyEvent : EventTrigger
{
    public System.Action MyClick;
    public System.Action MyDown;
    public System.Action MyUp;
    public System.Action<PointerEventData> MyDragStart;
    public System.Action<PointerEventData> MyDrag;
    public System.Action<PointerEventData> MyDragEnd;
    public System.Action<PointerEventData> MyEnterObj;
    public System.Action<PointerEventData> MyExitObj;

    /// <summary>
    /// Repeated calls return the same component, so assigning a delegate again replaces the earlier
    /// handler.
    /// </summary>
    public static MyEvent Get<T>(T obj) where T : Component
    {
        if (null == obj)
        {
            Debug.LogError("没有找到: " + obj);
            return null;
        }

        MyEvent my = obj.GetComponent<MyEvent>();
        if (null == my)
        {
            my = obj.gameObject.AddComponent<MyEvent>();
        }

        return my;
    }

    public static void Remove(Transform obj)
    {
        MyEvent my = obj.GetComponent<MyEvent>();
        if (null == my) return;

        // The component and its delegates stay attached; Get later returns it without enabling it
        // again.
        my.enabled = false;
    }


    public override void OnPointerClick(PointerEventData eventData)
    {
        if (MyClick != null)
        {
            MyClick();
        }
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        if (MyDown != null)
        {
            MyDown();
        }
    }


    public override void OnPointerUp(PointerEventData eventData)
    {
        if (MyUp != null)
        {
            MyUp();
        }
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        if (MyDragStart != null)
        {
            MyDragStart(eventData);
        }
    }

    public override void OnDrag(PointerEventData eventData)
    {
        if (MyDrag != null)
        {
            MyDrag(eventData);
        }
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        if (MyDragEnd != null)
        {
            MyDragEnd(eventData);
        }
    }
}
