/*
 * Panel base: UIMgr calls OnCreate once, OnShow on each Open and OnUpdate every frame.
 */
using UnityEngine;

public class UIBase : MonoBehaviour
{
    public virtual void OnCreate() { }

    public virtual void OnShow() { }

    public virtual void OnUpdate() { }

    public virtual void OnHide() { }

    public virtual void CloseSelf()
    {
        this.gameObject.SetActive(false);
    }
}
