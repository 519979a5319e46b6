/*
 * Awake adds the three sources, so it must run before Init, RefreshVolume or any Play call. Each
 * clip is loaded from the audio bundle folder on first use and then cached by name. ClearAllAudio
 * stops every source, releases every cached clip and empties the cache, so the next Play loads the
 * clip again.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the clips of GameRes/audio on three sources of its own object: music (loops), effect and
/// button, at the AllMsgData volumes.
/// </summary>
public class AudioManager : MonoSingleton<AudioManager>
{
    private AudioSource bgSource;
    private AudioSource fbxSource;
    private AudioSource btnSource;

    //已加载的音效，每个只加载一次
    private Dictionary<string, AudioClip> allClipDic = new Dictionary<string, AudioClip>();

    private string AudioPath
    {
        get { return PathEditor.abStremingPath + "/GameRes/audio"; }
    }

    private void Awake()
    {
        bgSource = gameObject.AddComponent<AudioSource>();
        bgSource.loop = true;
        fbxSource = gameObject.AddComponent<AudioSource>();
        btnSource = gameObject.AddComponent<AudioSource>();
    }

    public void Init()
    {
        RefreshVolume();
    }

    /// <summary>
    /// Reads the saved volumes (0–100) and applies them at once.
    /// </summary>
    public void RefreshVolume()
    {
        AllMsgData data = AllGameMsgManager.Instance.Read();
        if (data != null)
        {
            // A saved BgValue of 40 gives a volume of 0.4. When Read returns null, all three
            // volumes stay as they were.
            bgSource.volume = data.BgValue / 100f;
            fbxSource.volume = data.FbxValue / 100f;
            btnSource.volume = data.BtnValue / 100f;
        }
    }

    public void PlayHomeBg()
    {
        Play(bgSource, "homeBg");
    }

    public void PlayBtnClickAudio()
    {
        Play(btnSource, "btnClick");
    }

    public void PlayBtnCloseAudio()
    {
        Play(btnSource, "btnClose");
    }

    public void PlayChessDownFbx()
    {
        Play(fbxSource, "chessDown");
    }

    public void PlayJinBiFbx()
    {
        Play(fbxSource, "jinBi");
    }

    private void Play(AudioSource source, string clipName)
    {
        AudioClip clip;
        if (!allClipDic.TryGetValue(clipName, out clip))
        {
            // A failed load returns without caching, so the next call tries again. The source is
            // left untouched and nothing plays.
            clip = Singleton<ResManager>.Instance.ResLoadTforAsset<AudioClip>(clipName, AudioPath, false);
            if (clip == null)
            {
                return;
            }
            allClipDic.Add(clipName, clip);
        }
        // Setting the clip and calling Play restarts the source, so a new sound on the same source
        // cuts off the one that was playing.
        source.clip = clip;
        source.Play();
    }

    /// <summary>
    /// 停止所有声音并释放音效
    /// </summary>
    public void ClearAllAudio()
    {
        bgSource.Stop();
        fbxSource.Stop();
        btnSource.Stop();
        // The clips are detached before they are released, so no source still refers to a released
        // clip.
        bgSource.clip = null;
        fbxSource.clip = null;
        btnSource.clip = null;
        foreach (AudioClip clip in allClipDic.Values)
        {
            // Each clip is released with the same path it was loaded from.
            Singleton<ResManager>.Instance.ReleaseUnInsAsset(AudioPath, clip);
        }
        allClipDic.Clear();
    }
}
