// Stand-in for the native platform SDK, which is not rebuilt: it logs each call, and keeps the name of
// the object that the native side sends its messages to (the host's `callback` line).
using System;
using UnityEngine;

public class PlatformUtil
{
    public static PlatformUtil Instance { get; } = new PlatformUtil();
    public string CallUnityObjectName { get; private set; }

    public void callFun(string name, string param)
    {
        Debug.Log("PlatformUtil.callFun " + name + " " + param);
        if (name == "setDefaultCallUnityObjectName")
        {
            CallUnityObjectName = param;
        }
    }

    public string getDeviceId() { return Environment.MachineName; }
}
