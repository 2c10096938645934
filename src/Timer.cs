using UnityEngine;

public class Timer : MonoBehaviour
{

    float timer;

    private const int saveInterval = 1; // 1 second

    private void Awake()
    {
        timer = 0;
    }

    private void Update()
    {
        timer += Time.deltaTime;
        // The interval is taken off the counter, so the leftover fraction counts toward the next
        // second.
        if (timer > saveInterval)
        {
            timer -= saveInterval;
            Data.SetAllPlayTime(Data.GetAllPlayTime() + 1);
        }
    }

}
