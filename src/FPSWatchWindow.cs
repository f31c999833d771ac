/*
 * Watch window that samples frame timing and memory use and shows them, with device details, as a
 * rich-text label. OnUpdate smooths the frame time on every call, but only every eleventh call
 * refreshes the derived figures: frame milliseconds, fps, running minimum and maximum, a rolling
 * average and memory totals. OnDrawWindow only formats the values last stored by OnUpdate, and the
 * title shows the latest fps string.
 */
using UnityEngine;
using System.Text;
using System;

public class FPSWatchWindow : ConsoleWatchWindow {
	float deltaTime = 0.0f;
    float msec;
    float fps;
    /// <summary>
    /// Starts high so that the first sample becomes the minimum.
    /// </summary>
    float minFps = 1000;
    float maxFps;
    float averageFps;
    uint Memory;
    uint AllocMemory;
    uint GCMemory;
    uint MonoMemory;
    string currentFps = String.Empty;
    BetterList<float> AverageSamples = new BetterList<float>();
    string minFpsColor = "FFFFFF";
    string maxFpsColor = "FFFFFF"; 
    string averageFpsColor = "FFFFFF";
    string fpsColor = "FFFFFF";
    /// <summary>
    /// Starts at 10 so the first call refreshes at once; after that, ten calls are skipped between
    /// refreshes.
    /// </summary>
    int Tick = 10;

    public FPSWatchWindow(Rect size, bool minimized)
        : base(size, minimized)
    {
        
    }

    protected override string Title
    {
        get
        {
            return currentFps;
        }
    }

    public override void OnUpdate()
    {
        // Exponential moving average: the first frame seeds the smoothed frame time, then each frame
        // moves it 10% toward the latest one. For example, 0.016 s with a new frame of 0.026 s gives 0.017 s.
        deltaTime = deltaTime == 0.0f ? Time.deltaTime : deltaTime + (Time.deltaTime - deltaTime) * 0.1f;
        
        if (Tick < 10)
        {
            Tick++;
            return;
        }

        Tick = 0;

        msec = deltaTime * 1000.0f;
        fps = 1.0f / deltaTime;
        // For example, a smoothed 0.02 s gives "20.0 ms (50 fps)".
        currentFps = String.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);

        if (fps < minFps)
        {
            minFps = fps;
            // Color.Lerp clamps its factor, so 60 fps or more is pure green, 0 is red and 30 fps
            // is halfway between them.
            minFpsColor = ColorUtility.ToHtmlStringRGB(Color.Lerp(Color.red, Color.green, minFps / 60));
        }

        if (maxFps < fps)
        {
            maxFps = fps;
            maxFpsColor = ColorUtility.ToHtmlStringRGB(Color.Lerp(Color.red, Color.green, maxFps / 60));
        }

        AverageSamples.Add(fps);

        // Keeps the last 1000 samples by dropping the oldest, which shifts the whole buffer down
        // by one.
        if (AverageSamples.size > 1000)
        {
            AverageSamples.RemoveAt(0);
        }

        averageFps = 0;
        for (int i = 0, imax = AverageSamples.size; i < imax; ++i)
        {
            averageFps += AverageSamples[i];
        }

        // The divisor is never zero, since a sample was just added.
        averageFps /= AverageSamples.size;
        averageFpsColor = ColorUtility.ToHtmlStringRGB(Color.Lerp(Color.red, Color.green, averageFps / 60));

        // Divides bytes by 1048576 (2^20) to get whole megabytes; integer division drops the
        // remainder.
        Memory = Profiler.GetTotalReservedMemory() / 1048576;
        AllocMemory = Profiler.GetTotalAllocatedMemory() / 1048576;
        GCMemory = (uint)GC.GetTotalMemory(false) / 1048576;
        MonoMemory = Profiler.GetMonoHeapSize() / 1048576;
    }

    protected override void OnDrawWindow(int ID)
    {
        StringBuilder sb = new StringBuilder();

        sb.AppendFormat("<color=#{0}><b>FPS:{1:0.} [{2:0.0} MS]</b></color>\n", fpsColor, fps, msec);
        sb.AppendFormat("<b><color=#{0}> MIN: {1:0.}</color> <color=#{2}>MAX: {3:0.}</color> <color=#{4}>AVG: {5:0.}</color></b>\n\n", 
            minFpsColor, minFps, 
            maxFpsColor, maxFps, 
            averageFpsColor, averageFps);


        sb.AppendFormat("<color=#white><b> MEM TOTAL: {0:0.0} MB</b></color>\n", Memory);
        sb.AppendFormat("<color=#white><b> MEM ALLOC: {0:0.0} MB</b></color>\n", AllocMemory);
        sb.AppendFormat("<color=#white><b> MEM MONO: {0:0.0} MB</b></color>\n", MonoMemory);
        sb.AppendFormat("<color=#white><b> MEM GC: {0:0.0} MB</b></color>\n\n", GCMemory);

        sb.AppendFormat("DeviceInfo:\n");
        sb.AppendFormat(" CPU: {0} [{1} cores]\n", SystemInfo.processorType, SystemInfo.processorCount);
        sb.AppendFormat(" GPU: {0}, API: {1}\n", SystemInfo.graphicsDeviceName, SystemInfo.graphicsDeviceVersion);
        sb.AppendFormat(" GPU: SM: {0:0.0}\n", SystemInfo.graphicsShaderLevel / 10.0f);
        sb.AppendFormat(" GPU: VRAM:  {0:0.0} MB\n", SystemInfo.graphicsMemorySize);
        sb.AppendFormat(" RAM:  {0:0.0} MB\n", SystemInfo.systemMemorySize);
        Resolution resolution = Screen.currentResolution;
        sb.AppendFormat(" SCR:  {0}x{1}@{2}Hz [window size: {3}x{4}]\n", resolution.width, resolution.height, resolution.refreshRate, Screen.width, Screen.height);
        sb.AppendFormat(" DPI:  {0}\n", Screen.dpi);


        // The label fills the drag area, and DragWindow then lets that same area move the window.
        GUI.Label(dragArea, sb.ToString());
        GUI.DragWindow(dragArea);
	}
}
