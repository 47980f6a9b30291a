/*
 * Plays music and sound effects on pooled child game objects, each with an AudioSource. Play takes
 * a node from the matching queue or creates one, starts the clip and adds the node to the matching
 * playing list. Update and the Stop methods move nodes back from the lists into the queues. Music
 * and effects keep separate volumes, pools and lists. Init must run before any other call, because
 * it creates the four collections.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AudioPlayer : MonoBehaviour
{
    protected float _musicVolume;
    protected float _efxVolume;
    /// <summary>
    /// Idle nodes ready for reuse; a node sits either in its queue or in its playing list, never in
    /// both.
    /// </summary>
    protected Queue<GameObject> musciQueue;
    protected Queue<GameObject> efxQueue;
    protected List<GameObject> playingMusicList;
    protected List<GameObject> playingEfxList;

    public void Init()
    {
        musciQueue = new Queue<GameObject>();
        efxQueue = new Queue<GameObject>();
        playingMusicList = new List<GameObject>();
        playingEfxList = new List<GameObject>();
    }

    void Update()
    {
        if (playingMusicList.Count > 0)
        {
            // Walks backwards so RemoveAt does not shift entries still to visit; a looping music
            // source keeps playing and so stays listed until stopped.
            for (int i = playingMusicList.Count - 1; i >= 0; i--)
            {
                GameObject go = playingMusicList[i];
                if (!go.GetComponent<AudioSource>().isPlaying)
                {
                    playingMusicList.RemoveAt(i);
                    musciQueue.Enqueue(go);
                }
            }
        }
        if (playingEfxList.Count > 0)
        {
            for (int i = playingEfxList.Count - 1; i >= 0; i--)
            {
                GameObject go = playingEfxList[i];
                if (!go.GetComponent<AudioSource>().isPlaying)
                {
                    playingEfxList.RemoveAt(i);
                    efxQueue.Enqueue(go);
                }
            }
        }
    }

    public void SetMusciVolume(float t)
    {
        _musicVolume = t;
        if (playingMusicList.Count > 0)
        {
            for (int i = 0; i < playingMusicList.Count; i++)
            {
                AudioSource auido = playingMusicList[i].GetComponent<AudioSource>();
                // Only sources that are playing get the new value; an idle pooled node gets its
                // volume set again in Play when reused.
                if (auido.isPlaying)
                {
                    auido.volume = _musicVolume;
                }
            }
        }
    }
    public void SetEfxVolume(float t)
    {
        _efxVolume = t;

        // A volume of exactly 0 stops and recycles every playing effect instead of muting it;
        // effects started later still play, at volume 0.
        if (_efxVolume == 0)
        {
            StopAllEfx();
        }
        else
        {
            if (playingEfxList.Count > 0)
            {
                for (int i = 0; i < playingEfxList.Count; i++)
                {
                    AudioSource auido = playingEfxList[i].GetComponent<AudioSource>();
                    if (auido.isPlaying)
                    {
                        auido.volume = _efxVolume;
                    }
                }
            }
        }
    }
    public void PlayMusic(string resPath, bool isLoop = true, float delayTime = 0)
    {
        Play(resPath, isLoop, PlayAudioType.Music, delayTime);
    }
    public void PlayEfx(string resPath, float delayTime = 0)
    {
        Play(resPath, false, PlayAudioType.Efx, delayTime);
    }
    public void StopMusic()
    {
        StopAllMusci();
    }
    public void StopAllEfx()
    {
        for (int i = playingEfxList.Count - 1; i >= 0; i--)
        {
            GameObject go = playingEfxList[i];
            go.GetComponent<AudioSource>().Stop();
            playingEfxList.RemoveAt(i);
            efxQueue.Enqueue(go);
        }
    }
    void Play(string resPath, bool isLoop = true, PlayAudioType audioType = PlayAudioType.Music, float delayTime = 0)
    {
        // A missing clip, including DESIGN run mode where LoadAudioClip returns null, makes the
        // call return without playing.
        AudioClip clip = BundleMgr.Instance.LoadAudioClip(resPath);
        if (clip == null) return;
        bool isMusic = audioType == PlayAudioType.Music;
        Queue<GameObject> queue = isMusic ? musciQueue : efxQueue;
        GameObject go = null;
        if (queue.Count > 0)
        {
            go = queue.Dequeue();
        }
        else
        {
            go = new GameObject("AudioNode");
            // New nodes are children of this object, so they survive scene loads with it.
            go.transform.SetParent(transform);
        }
        AudioSource auido = go.AddOrGetComponent<AudioSource>();
        auido.clip = clip;
        auido.volume = isMusic ? _musicVolume : _efxVolume;
        auido.loop = isLoop;
        // PlayDelayed takes seconds; with the default 0 the clip starts at once.
        auido.PlayDelayed(delayTime);
        if (isMusic)
        {
            playingMusicList.Add(go);
        }
        else
        {
            playingEfxList.Add(go);
        }
    }


    void StopAllMusci()
    {
        for (int i = playingMusicList.Count - 1; i >= 0; i--)
        {
            GameObject go = playingMusicList[i];
            go.GetComponent<AudioSource>().Stop();
            playingMusicList.RemoveAt(i);
            musciQueue.Enqueue(go);
        }
    }
    public void StopAll()
    {
        StopAllMusci();
        StopAllEfx();
    }
    public void ReleaseAll()
    {
        // StopAll first moves every playing node into the queues, so destroying the queue contents
        // removes all nodes. Afterwards the collections are null and only Init makes this
        // component usable again.
        StopAll();

        playingMusicList.Clear();
        playingMusicList = null;

        playingEfxList.Clear();
        playingEfxList = null;

        while (musciQueue.Count > 0)
        {
            GameObject go = musciQueue.Dequeue();
            // Unity's null check also treats an already destroyed object as null.
            if (go != null) Destroy(go);
        }
        musciQueue.Clear();
        musciQueue = null;

        while (efxQueue.Count > 0)
        {
            GameObject go = efxQueue.Dequeue();
            if (go != null) Destroy(go);
        }
        efxQueue.Clear();
        efxQueue = null;
    }
}
