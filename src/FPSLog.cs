/*
 * Shows a frame-rate overlay. Update counts frames in windows of at least one second, stores each
 * window's count as fps and keeps a running mean across windows. OnGUI prints the current value,
 * the mean and the total elapsed time. All state is static, so GetStats and ResetSamples work
 * without an instance.
 */
using UnityEngine;

public class FPSLog : MonoBehaviour {
	void Start () {
	}

    private static float _count;

    private static float fps;

    private static float _duration = 0;

    private static string divider = " | ";
    private static string formatStr = "{0:F2}";

    private static double fpsSum;
    private static long nSamples = 0;
    private static double averageFPS = 0;

    private static float elapsedTime = 0;
    


	// Update is called once per frame
	void Update () {
        elapsedTime += Time.deltaTime;

       _duration += Time.deltaTime;

        // Hardcoded to 1 second at the moment
        if (_duration >= 1)
        {
            // The frame that closes a window is counted in the next one, because _count is
            // incremented after the reset.
            fps = _count;

            fpsSum += fps;
            nSamples++;

            _duration = 0f;
            _count = 0f;
        }

        if (nSamples > 0)
        {
            averageFPS = fpsSum / nSamples;
        }

        _count++;
	}

    public static void ResetSamples()
    {
        nSamples = 0;
        fpsSum = 0;
        averageFPS = 0;
    }

    void OnGUI()
    {
        GUI.color = Color.black;
        GUI.Label(new Rect(20, 10, 200, 600), GetStats());
    }

    public static string GetStats()
    {
        string avgFpsStr = string.Format(formatStr, averageFPS);
        string elapsedTimeStr = string.Format(formatStr, elapsedTime);
        string statStr = fps + divider + avgFpsStr + divider + elapsedTimeStr;

        return statStr;
    }
}
