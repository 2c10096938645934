/*
 * Shows one statistic's title and number, formatting id 1 as hours, minutes and seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStatisticsItem : MonoBehaviour
{
    [SerializeField]
    Text textTitle;

    [SerializeField]
    Text textNum;

    public void SetData(StatisticsData data)
    {
        textTitle.text = data.title;
        textNum.text = data.getNum().ToString();

        // 特殊处理
        if (data.id == 1)
        {
            textNum.text = GetTimeText(data.getNum());
        }
    }


    /// <summary>
    /// For 3725 seconds there is 1 hour with 125 seconds left, which is 2 minutes and 5 seconds,
    /// giving 01:02:05. Hours over 99 simply widen the field.
    /// </summary>
    public string GetTimeText(int num)
    {
        // 计算小时数和剩余秒数
        int hours = num / 3600;
        int remainingSeconds = num % 3600;

        // 计算分钟数和剩余秒数
        int minutes = remainingSeconds / 60;
        int seconds = remainingSeconds % 60;

        // 使用字符串格式化为 HH:mm:ss
        string formattedTime = string.Format("{0:D2}:{1:D2}:{2:D2}", hours, minutes, seconds);
        return formattedTime;
    }
}
