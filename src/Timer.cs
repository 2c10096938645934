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
        // The counter is zeroed rather than reduced by the interval, so the leftover fraction of
        // each second is lost and the total runs slightly slow.
        if (timer > saveInverval)
        {
            timer = 0;
            Data.SetAllPlayTime(Data.GetAllPlayTime() + 1);
        }
    }

}
