/*
 * Static facade that forwards every music and effect call to one AudioPlayer component on a game
 * object kept across scene loads. Release tears that player down and sets the released flag, so
 * the next read of Instance builds a fresh player before returning the same facade object.
 */
using UnityEngine;

public class AudioMgr
{
    private static bool _isRelease = true;
    private static AudioMgr _instance = null;
    static AudioPlayer audioPlayer;
    public static AudioMgr Instance
    {
        get
        {
            // _isRelease starts true, so the first access creates the player; Release sets it
            // again, so the next access rebuilds it.
            if (_isRelease)
            {
                Init();
            }
            if (_instance == null)
            {
                _instance = new AudioMgr();
            }
            return _instance;
        }
    }
    private AudioMgr() { }

    static void Init()
    {
        audioPlayer = new GameObject("AudioPlayer").AddComponent<AudioPlayer>();
        audioPlayer.Init();
        GameObject.DontDestroyOnLoad(audioPlayer);
        _isRelease = false;
    }
    public void SetMusciVolume(float t)
    {
        audioPlayer.SetMusciVolume(t);
    }
    public void SetEfxVolume(float t)
    {
        audioPlayer.SetEfxVolume(t);
    }
    public void PlayMusic(string resPath, bool isLoop = true, float delayTime = 0)
    {
        audioPlayer.PlayMusic(resPath, isLoop, delayTime);
    }
    public void PlayEfx(string resPath, float delayTime = 0)
    {
        audioPlayer.PlayEfx(resPath, delayTime);
    }
    public void StopMusic()
    {
        audioPlayer.StopMusic();
    }
    public void StopAllEfx()
    {
        audioPlayer.StopAllEfx();
    }
    public void Release()
    {
        audioPlayer.ReleaseAll();
        GameObject.Destroy(audioPlayer.gameObject);
        audioPlayer = null;
        _isRelease = true;
    }
}
