/*
 * Collects device identity, OS, carrier, hardware and screen size from native helper calls and
 * logs them once, when the shared instance is first created through the deviceInfo property. The
 * constructor parses the resolution string, which must hold a label, a '|', then width '*' height.
 * The network property asks the helper again on every read instead of caching the value. Init
 * reports success to its callback at once and does no other work.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DeviceInfo
{
    private static DeviceInfo _deviceInfo;
    public float screenWidth;
    public float screenHeight;
    public bool isLowDevice;
    public string deviceid = string.Empty;

    public DeviceInfo()
    {
        deviceid = com.pelsalio.starutil.StarUtil.GetDeviceId();
        TelcomOper = com.pelsalio.starutil.StarUtil.GetTelcomOper();
        SystemHardward = com.pelsalio.starutil.StarUtil.GetSystemHardward();

        SystemSoftware = com.pelsalio.starutil.StarUtil.GetSystemSoftware();
        // Example: "X|1080*1920" gives resolution "X", screenWidth 1080 and screenHeight 1920; a
        // string without '|' or '*' throws IndexOutOfRangeException, and a non-numeric side throws
        // FormatException.
        string[] tmp = com.pelsalio.starutil.StarUtil.GetResolution().Split('|');
        resolution = tmp[0];
        screenWidth = float.Parse(tmp[1].Split('*')[0]);
        screenHeight = float.Parse(tmp[1].Split('*')[1]);
        isLowDevice = false;
        Debug.Log("deviceid:" + deviceid + "\nSystemHardward:" + SystemHardward + "\nSystemSoftware:" + SystemSoftware + "\nresolution:" + resolution + "\nnetwork:" + network
            + "\nTelcomOper:" + TelcomOper + "\nscreenWidth:" + screenWidth + "\nscreenHeight:" + screenHeight);
    }

    public string TelcomOper = "none";

    public string SystemHardward = string.Empty;

    public string SystemSoftware = string.Empty;

    public string resolution = string.Empty;

    public string network
    {
      get
      {
          return com.pelsalio.starutil.StarUtil.GetNetwork();

      }
    }

    public static DeviceInfo deviceInfo
    {
        get
        {
            if (_deviceInfo == null)
                _deviceInfo = new DeviceInfo();
            return _deviceInfo;
        }
    }

    int CpuCores;
    long CpuFrequence;
    long TotalMemory;
    string CpuModel;

    public void Init(Action<bool> callback)
    {
        if (callback != null)
            callback(true);
    }
}
