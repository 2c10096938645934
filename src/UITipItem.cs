using UnityEngine;
using UnityEngine.UI;

public class UITipItem : MonoBehaviour
{
    private Text tipText;

    public void ShowTip(string tip)
    {
        // The text component doubles as the pool handle that ClosePanel recycles.
        tipText = gameObject.GetComponent<Text>();
        tipText.text = tip;

        var anim = gameObject.GetComponent<Animator>();
        anim.Play("Tip");

        var clips = anim.runtimeAnimatorController.animationClips;
        for (int i = 0; i < clips.Length; i++)
        {
            if (clips[i].name == "Tip" && clips[i].events.Length == 0)
            {
                // The clip is shared by every tip, so its ClosePanel event is added only on the first
                // call.
                var eventTime = new AnimationEvent();
                eventTime.time = clips[i].length;
                eventTime.functionName = "ClosePanel";
                clips[i].AddEvent(eventTime);    // 添加函数
                break;
            }
        }
    }

    private void ClosePanel()
    {
        Pool.Instance.Recycle(tipText);
    }

}
