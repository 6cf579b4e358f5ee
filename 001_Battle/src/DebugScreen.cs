/*
 * Measures frames per second once a second and draws the latest figure in red at the top-left in
 * OnGUI.
 */
using UnityEngine;
using System;
using System.Reflection;
using Object = UnityEngine.Object;

[Obfuscation(Exclude = true)]
public class DebugScreen : MonoBehaviour
{
    static long mLastFps = 0;
    long mFrameCount;
    long mLastFrameTime;

    int size = 40;

    private void Awake()
    {
        // Scales the font with screen height, 30 px at 640 tall, so a 1280 px screen gives 60.
        size = Screen.height * 30 / 640;
    }

    // Update is called once per frame
    void Update()
    {
        UpdateTick();
    }

    void OnGUI()
    {
        DrawFps();
    }

    void DrawFps()
    {
        GUIStyle style = new GUIStyle();
        style.normal.background = null;    //这是设置背景填充的
        style.normal.textColor = new Color(1.0f, 0.0f, 0.0f);   //设置字体颜色的
        style.fontSize = size;

        GUI.Label(new Rect(0, 0, 1, 1), "fps: " + mLastFps, style);
    }
    void UpdateTick()
    {
        mFrameCount++;
        long currentTime = TickToMilliSec(DateTime.Now.Ticks);

        // The first frame sets the baseline, so the first one-second window starts here.
        if (mLastFrameTime == 0)
        {
            mLastFrameTime = TickToMilliSec(DateTime.Now.Ticks);
        }

        if (currentTime - mLastFrameTime >= 1000)
        {
            // Frames divided by elapsed milliseconds, times 1000; 75 frames in 1250 ms gives 60.
            long fps = (long)(mFrameCount * 1000.0f / (currentTime - mLastFrameTime));
            mLastFps = fps;

            mFrameCount = 0;
            mLastFrameTime = currentTime;
        }
    }
    public static long TickToMilliSec(long tick)
    {
        // DateTime ticks are 100 ns each, so 10,000 of them make a millisecond.
        return tick / 10000; 
    }
}
