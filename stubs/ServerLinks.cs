// Stand-ins for the game's server links, which are not rebuilt: there is no server. Each logs what it
// is told and keeps the state it was given.
using UnityEngine;

public class InstructionBrideg
{
    public static InstructionBrideg Instance { get; } = new InstructionBrideg();
    public bool Focus { get; private set; } = true;

    /// <summary>The last heartbeat's round trip in milliseconds: 0, with no server.</summary>
    public long GetHeartTime() { return 0; }

    public void ChangedBackend(bool focus)
    {
        Focus = focus;
        Debug.Log("InstructionBrideg.ChangedBackend " + focus);
    }
}

public class NotifyCenter
{
    public static NotifyCenter Instance { get; } = new NotifyCenter();
    public bool IsOnline { get; private set; }

    public void Online()
    {
        IsOnline = true;
        Debug.Log("NotifyCenter.Online");
    }

    public void Offline()
    {
        IsOnline = false;
        Debug.Log("NotifyCenter.Offline");
    }
}

public class LogSender
{
    public static LogSender Instance { get; } = new LogSender();
    public int Connects { get; private set; }

    public void Init()
    {
        Connects++;
        Debug.Log("LogSender.Init");
    }

    public void Reconnect()
    {
        Connects++;
        Debug.Log("LogSender.Reconnect");
    }
}

public class CollectMgr
{
    public static CollectMgr Instance { get; } = new CollectMgr();
    public string Last { get; private set; }

    public void Collect(string category, string name, int value, string deviceId)
    {
        Last = category + "/" + name + "=" + value + " " + deviceId;
        Debug.Log("CollectMgr.Collect " + Last);
    }
}
