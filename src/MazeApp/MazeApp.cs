/*
 * Plays sound effects and chained sound sequences through singletons that are created on demand.
 * SoundManager maps fixed keys to files under Resources/Sound, loads each clip on first use and
 * caches it, and plays clips with PlayOneShot on one AudioSource added on first play.
 * PlayedSoundWithCallback also marks a sequence as playing and starts a coroutine that waits the
 * clip's length and then runs a callback. SoundPlayer uses that callback to step through an array
 * of keys. StopBGM and FadeOut cancel the pending coroutine, so no further callback fires.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs once a clip started with a callback has played for its length, or at once when the key is
/// unknown.
/// </summary>
public delegate void PlayAudioCallback();

public class SoundManager : MonoBehaviour
{
  private AudioSource _audioSource;
  private bool _isPlaying = false;
  private Dictionary<string, AudioClipInfo> _audioClips = new Dictionary<string, AudioClipInfo>();
  private static SoundManager _Instance;
  private IEnumerator _callbackCoroutine;

  public bool _IsPlaying { get { return _isPlaying; } }
  public static SoundManager Instance
  {
    get
    {
      if (_Instance == null)
      {
        // The first access creates a GameObject carrying the manager; later accesses reuse it.
        GameObject obj = new GameObject("_SoundManager_");
        _Instance = obj.AddComponent<SoundManager> ();
      }
      return _Instance;
    }
  }

  void Awake ()
  {
    // Keys are the names callers pass; the first argument is the file name under Resources/Sound.
    // Awake runs during AddComponent, so the table is filled before Instance returns.
    _audioClips.Add("SE_start_1", new AudioClipInfo("uni1491", "SE_start_1"));
    _audioClips.Add("SE_start_2", new AudioClipInfo("uni1492", "SE_start_2"));
    _audioClips.Add("SE_start_3", new AudioClipInfo("uni1494", "SE_start_3"));
    _audioClips.Add("SE_goal_1", new AudioClipInfo("uni1474", "SE_goal_1"));
    _audioClips.Add("SE_goal_2", new AudioClipInfo("uni1475", "SE_goal_2"));
    _audioClips.Add("SE_goal_3", new AudioClipInfo("tugi", "SE_goal_3"));
    _audioClips.Add("SE_lose_1", new AudioClipInfo("uni1510", "SE_lose_1"));
    _audioClips.Add("SE_lose_2", new AudioClipInfo("uni1503", "SE_lose_2"));
    _audioClips.Add("SE_go", new AudioClipInfo("bomb_drop_01", "SE_go"));
    _audioClips.Add("SE_cancel", new AudioClipInfo("clean_short_jump_01", "SE_cancel"));
    _audioClips.Add("SE_itemH", new AudioClipInfo("cute_rising_sequence_01", "SE_itemH"));
    _audioClips.Add("SE_itemT", new AudioClipInfo("magic_01", "SE_itemT"));
    _audioClips.Add("SE_damage", new AudioClipInfo("explosion_short_punchy_rnd_01", "SE_damage"));
    _audioClips.Add("SE_clear", new AudioClipInfo("rocket_whoosh_rnd_01", "SE_clear"));
    _audioClips.Add("SE_ok", new AudioClipInfo("straight_jump_01", "SE_ok"));
    _audioClips.Add("SE_ending", new AudioClipInfo("yoroshiku", "SE_ending"));
    _audioClips.Add("SE_ending0", new AudioClipInfo("otsukare", "SE_ending0"));
  }

  public bool PlayedSE (string seName) {
    // An unknown key only logs and returns false; nothing plays.
    if (!_audioClips.ContainsKey(seName)) {
      Debug.Log("audioリソース名エラー");
      return false;
    }

    AudioClipInfo audioClipInfo = _audioClips[seName];
    // The clip is loaded on first use and kept in the shared entry for later calls.
    if (audioClipInfo._Clip == null) {
      string resourcePath = string.Format("Sound/{0}", audioClipInfo._ResourceName);
      audioClipInfo._Clip = (AudioClip)Resources.Load(resourcePath);
    }

    // The source is created on the first play at volume 0.8.
    if (_audioSource == null) {
      _audioSource = gameObject.AddComponent<AudioSource>();
      _audioSource.volume = 0.8f;
    }

    _audioSource.PlayOneShot(audioClipInfo._Clip);
    return true;
  }

  public bool PlayedSoundWithCallback (string seName, PlayAudioCallback callback) {
    if (!_audioClips.ContainsKey(seName)) {
      Debug.Log("audioリソース名エラー。次の曲へスキップ。");
      // Calling back on an unknown key lets a sequence skip to its next entry.
      callback();
      return false;
    }

    AudioClipInfo audioClipInfo = _audioClips[seName];
    if (audioClipInfo._Clip == null) {
      string resourcePath = string.Format("Sound/{0}", audioClipInfo._ResourceName);
      audioClipInfo._Clip = (AudioClip)Resources.Load(resourcePath);
    }

    if (_audioSource == null) {
      _audioSource = gameObject.AddComponent<AudioSource>();
      _audioSource.volume = 0.8f;
    }

    _audioSource.PlayOneShot(audioClipInfo._Clip);
    _isPlaying = true;
    // The coroutine is kept so StopBGM and FadeOut can cancel it; each call replaces the stored
    // one.
    _callbackCoroutine = SoundPlayDidFinishedCallback(audioClipInfo._Clip.length, callback);
    StartCoroutine(_callbackCoroutine);
    return true;
  }

  IEnumerator SoundPlayDidFinishedCallback (float time, PlayAudioCallback callback) {
    yield return new WaitForSeconds(time);
    // The flag is cleared before the callback runs, so a callback that starts the next clip sets
    // it true again.
    _isPlaying = false;
    callback();
  }

  public void StopBGM()
  {
    if (_IsPlaying) {
      StopCoroutine(_callbackCoroutine);
      GetComponent<AudioSource>().Stop();
      _isPlaying = false;
    }
  }

  public void VolumeDown() {
    if (_IsPlaying) {
      // Only a playing sequence lowers the volume, and nothing in this class raises it back.
      GetComponent<AudioSource>().volume = 0.2f;
    }
  }
  public IEnumerator FadeOut()
  {
    // The volume drops by 0.1 every 0.1 s, so 0.8 reaches 0 after eight steps. AudioSource volume
    // is clamped at 0, and at 0 the sequence is stopped and its callback cancelled.
    float fadeTime = 0.1f;
    if (_IsPlaying) {
      if(gameObject.GetComponent<AudioSource>().volume > 0) {
        while (true)
        {
          gameObject.GetComponent<AudioSource>().volume -= 0.1f;
          if(gameObject.GetComponent<AudioSource>().volume == 0.0f) {
            StopCoroutine(_callbackCoroutine);
            gameObject.GetComponent<AudioSource>().Stop();
            _isPlaying = false;
            yield break;
          }
          yield return new WaitForSeconds(fadeTime);
        }
      }
    }
  }

  /// <summary>
  /// This is the cache entry for one key: its resource file name and the clip once it has been
  /// loaded.
  /// </summary>
  private class AudioClipInfo
  {
    public string _ResourceName;
    public string _Name;
    public AudioClip _Clip;

    public AudioClipInfo (string resourceName, string name) {
      _ResourceName = resourceName;
      _Name = name;
    }
  }
}


public class SoundPlayer : MonoBehaviour
{
  private static SoundPlayer _instance;
  
  string[] _soundArray;
  int _playSoundNo;

  public static SoundPlayer _Instance
  {
    get
    {
      if (_instance == null)
      {
        GameObject obj = new GameObject("_SoundPlayer_");
        _instance = obj.AddComponent<SoundPlayer> ();
      }
      return _instance;
    }
  }

  void Start ()
  {
  }

  public void PlaySeOne(string soundName)
  {
    SoundManager.Instance.PlayedSE(soundName);
  }

  public void PlaySE(string[] soundArray)
  {
    // A new sequence is refused while another is still playing.
    if (SoundManager.Instance._IsPlaying) {
      Debug.Log ("注意！再生中。");
      return;
    }
    // Playback starts at the first key; each finished clip advances through
    // soundContinuousPlaybackCallback.
    _playSoundNo = 0;
    _soundArray = soundArray;
    SoundManager.Instance.PlayedSoundWithCallback(_soundArray[_playSoundNo], soundContinuousPlaybackCallback);
  }

  void soundRepeatPlayCallback () {
    // This variant wraps back to 0, so a three-key array plays 0, 1, 2, 0, ... without end.
    _playSoundNo += 1;

    if (_playSoundNo == _soundArray.Length) {
      _playSoundNo = 0;
    }

    SoundManager.Instance.PlayedSoundWithCallback(_soundArray[_playSoundNo], soundRepeatPlayCallback);
  }

  void soundContinuousPlaybackCallback () {
    _playSoundNo += 1;

    // Each callback plays the next key until the index reaches the array length, then resets to 0.
    // For ["SE_goal_1","SE_goal_2"], the index goes 1 (play) and then 2 (stop).
    if (_playSoundNo < _soundArray.Length) {
      SoundManager.Instance.PlayedSoundWithCallback(_soundArray[_playSoundNo], soundContinuousPlaybackCallback);
    } else {
      _playSoundNo = 0;
    }
  }
}
