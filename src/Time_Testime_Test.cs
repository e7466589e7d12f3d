/*
 * Counts TotalTime down once a second in a coroutine started from Start and writes it to TimeText
 * as mm:ss, e.g. 75 shows 01:15 and 65 shows 01:05; at zero it calls PortsTest.Instance.Send_Zero
 * and resets to 30, so the countdown repeats.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
public class Time_Testime_Test : MonoBehaviour
{
    public Text TimeText;
    private int mumite; //分钟
    private int second; //秒数
    public int TotalTime = 30; //总时间

    void Start()
    {
        StartCoroutine(startTime());
    }
    public IEnumerator startTime() //协程
    {
        while (TotalTime >= 0)
        {
            yield return new WaitForSeconds(1);
            TotalTime--;
            TimeText.text = "Time:" + TotalTime;
            // LoadScene resets TotalTime to 30 before the formatting below, so the text shows
            // 00:30 rather than 00:00 and the while condition stays true.
            if (TotalTime <= 0)
            {
                LoadScene();
            }

            mumite = TotalTime / 60;
            second = TotalTime % 60;

            mumite.ToString();

            if (second >= 10) //如果秒数大于等于10
            {
                TimeText.text = "0" + mumite + ":" + second;
            }
            else //如果秒数小于10
            {
                TimeText.text = "0" + mumite + ":0" + second; //补个0
            }
        }

    }
    void LoadScene()
    {
        PortsTest.Instance.Send_Zero();
        print("=======================================");
        TotalTime = 30;
    }
    public void Time_One()
    {
        TotalTime = 30;
    }
}
