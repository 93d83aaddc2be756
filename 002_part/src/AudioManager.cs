/*
 * Plays looping background music on this object's own AudioSource, and plays each sound effect on
 * a temporary child AudioSource. Both public entry points read an on/off preference to pick a
 * volume, then call LoadAudio. LoadAudio tries Resources first and falls back to an asset bundle
 * through ResourcesLoader, then hands the clip to a private overload. Sound effects stay in the
 * sounds list while they play, so StopAllSound can reach them and duplicates can be limited in
 * battle. The volume fields are static, so every instance shares them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AudioManager : GeneralWnd<AudioManager>
{
    /// <summary>
    /// Holds a clip path and a callback, because the bundle loader's callback only receives the
    /// loaded Object and the clip must be looked up inside it afterwards.
    /// </summary>
    public class LoadAudioData
    {
        readonly System.Action<AudioClip> m_CallBack;
        readonly string m_pPath;

        public LoadAudioData(string pPath, System.Action<AudioClip> callBack)
        {
            m_CallBack = callBack;
            m_pPath = pPath;
        }
        public void Action(Object obj)
        {
            AssetBundle bundleObject = obj as AssetBundle;
            // Expects obj to be an AssetBundle that contains an asset named path plus ".mp3". The
            // result is cast with as, so an asset that is missing or of the wrong type reaches the
            // callback as null.
            m_CallBack(bundleObject.Load(m_pPath + ".mp3") as AudioClip);
        }
    }

    List<AudioSource> sounds = new List<AudioSource>();
    /// <summary>
    /// Both volumes start at 0.75 and are overwritten from PlayerPrefs on every PlayBGM or
    /// PlaySound call.
    /// </summary>
    static float g_fBGMValue = 0.75f;
    static float g_fSoundValue = 0.75f;

    /// <summary>
    /// 遊戲背景音樂
    /// </summary>
    /// <param name="pName">音樂名稱</param>
    public void PlayBGM(string pName)
    {
        // A stored 0, which is also what GetInt returns for an absent key, gives 0.75. Any other
        // value mutes to 0.
        g_fBGMValue = PlayerPrefs.GetInt("bOpenBGM") == 0 ? 0.75f : 0.0f;
        // The method group binds to the private AudioClip overload. For example, pName "town" is
        // first looked up in Resources as "ResDATA/BGM/town/town".
        LoadAudio("ResDATA/BGM/", pName, PlayBGM);
    }

    /// <summary>
    /// 遊戲聲音
    /// </summary>
    /// <param name="pName">聲音名稱</param>
    public void PlaySound(string pName)
    {
        // An empty name returns before any load is attempted.
        if (pName == string.Empty)
            return;
        g_fSoundValue = PlayerPrefs.GetInt("bOpenSound") == 0 ? 0.75f : 0.0f;
        LoadAudio("ResDATA/SOUND/", pName, PlaySound);
    }


    public void WeakenBGM()
    {
        // Halving compounds on repeated calls: 0.75, then 0.375, then 0.1875. The next PlayBGM
        // resets the volume, and because the volume then differs, it restarts the clip.
        audio.volume *= (0.5f);
    }


    public void StopAllSound()
    {
        foreach (AudioSource sound in sounds)
        {
            // Entries whose GameObject was destroyed compare equal to null and are skipped.
            // Stopped sources stay in the list until their coroutine sees playback end and removes
            // them.
            if (sound != null)
                sound.Stop();
        }
    }

    void PlaySound(AudioClip ac)
    {
        StartCoroutine(PlaySoundInCoroutine(ac));
    }

    private IEnumerator PlaySoundInCoroutine(AudioClip ac)
    {
        // Counts the live sources already playing a clip with this name. In battle, a third copy
        // is dropped: with two "hit" sources playing, nCount is 2 and the coroutine exits. Outside
        // battle there is no limit.
        List<string> CurrentSoundName = sounds.ConvertAll<string>(x => x.clip.name);
        int nCount = 0;
        foreach (var name in CurrentSoundName)
            if (name == ac.name)
                nCount++;

        if (BattleWnd.g_Self != null && nCount >= 2)
            yield break;

        // Each effect gets its own child object, so overlapping sounds don't cut each other off.
        GameObject go = new GameObject();
        go.transform.parent = transform;
        AudioSource ad = go.AddComponent<AudioSource>();
        ad.clip = ac;
        ad.volume = g_fSoundValue;
        ad.Play();

        sounds.Add(ad);
        // Checks once per frame, at the end of the frame, until playback stops.
        while (go == null || ad.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }

        // Destroys the child and drops it from the list, so the duplicate count and StopAllSound
        // only see sources that are still playing.
        if (go != null)
            DestroyImmediate(go);

        if (sounds.Contains(ad))
            sounds.Remove(ad);

        yield break;
    }

    void PlayBGM(AudioClip ac)
    {
        // If both the clip and the volume are unchanged, the music keeps running. For example, the
        // same clip whose volume goes from 0 to 0.75 after the preference is toggled is reassigned
        // and restarts from the beginning.
        var aNotChangeFlag = (audio.volume == g_fBGMValue);
        audio.volume = g_fBGMValue;
        audio.loop = true;
        if (audio.clip != ac || !aNotChangeFlag)
        {
            audio.clip = ac;
            audio.Play();
        }
    }

    public void LoadAudio(string pPtah, string pPrefabName, System.Action<AudioClip> callBack)
    {
        // Resources path is pPtah + name + "/" + name. When that lookup fails, the bundle at pPtah
        // + name is requested and the same combined path, plus ".mp3", is looked up inside it.
        var clip = (AudioClip)Resources.Load(pPtah + pPrefabName + "/" + pPrefabName, typeof(AudioClip));
        if (clip != null)
        {
            // On a Resources hit the callback runs synchronously. Otherwise it runs whenever
            // ResourcesLoader delivers the bundle.
            callBack(clip);
        }
        else
        {
            try
            {
                ResourcesLoader.Load(pPtah + pPrefabName, new ResourcesLoader.delLoadCallBack(new LoadAudioData(pPtah + pPrefabName + "/" + pPrefabName, callBack).Action));
            }
            catch (System.Exception ex)
            {
                // An exception while starting the bundle load is logged and swallowed, and the
                // callback is then never called.
                Debug.LogError(ex.ToString());
            }
        }
    }
}
