using UnityEngine;

public class Timer : MonoBehaviour
{

    float timer;

    private const int saveInverval = 1; // 1 second

    private void Awake()
    {
        timer = 0;
    }

    private void Update()
    {
        timer += Time.deltaTime;
        // The interval is taken off the counter, so the leftover fraction counts toward the next
        // second.
        if (timer > saveInverval)
        {
            timer -= saveInverval;
            Data.SetAllPlayTime(Data.GetAllPlayTime() + 1);
        }
    }

}
