/*
 * Plays one looping background track at a time from a singleton GameObject that is created on
 * first access, loading clips by name from the Resources "Sound" folder. PlayBGM creates the
 * AudioSource on its first successful load and sets the playing flag. StopBGM, VolumeDown and
 * FadeOut act only while that flag is set, and FadeOut has to run as a coroutine to step the
 * volume down.
 */
using UnityEngine;
using System.Collections;

public class BgmPlayer : MonoBehaviour {

	/// <summary>
	/// 現在のBGM保存用
	/// </summary>
	private AudioSource _audioSource;
	
	public bool _IsPlaying
	{
		get
		{
			return _isPlaying;
		}
	}

	/// <summary>
	/// The _is playing.プレイ中ならばTrue
	/// </summary>
	private bool _isPlaying;

	private static BgmPlayer _Instance;
	
	/// <summary>
	/// BGMプレイヤーインスタンスを獲得します。
	/// </summary>
	/// <value>The instance.</value>
	public static BgmPlayer Instance
	{
		get
		{		
			//インスタンスがnull--インスタンス化
			if(_Instance == null)
			{
				GameObject BGMPlayer = new GameObject ("_BgmPlayer_");
				_Instance = BGMPlayer.AddComponent<BgmPlayer>();
			}
			return _Instance;
		}
	}

	/// <summary>
	/// BGMを再生する
	/// </summary>
	/// <returns>The BG.</returns>
	/// <param name="BgmName">Bgm name.BGM名を指定してください</param>
	public	bool PlayBGM(string BgmName)
	{
		// A second call while a track is playing is refused and returns false without switching
		// tracks, so StopBGM or a finished FadeOut must come first.
		if(_isPlaying)
		{
			Debug.Log ("プレイ中");
			return false;
		}
		//BGMを指定
		string assetPath = string.Format("Sound/{0}",BgmName);
		AudioClip clip = (AudioClip)Resources.Load (assetPath);

		if(clip)
		{
			//初めてBGM再生
			if(_audioSource == null )
			{
				//audioソースにBgmのclip代入,ループ指定
				_audioSource = gameObject.AddComponent<AudioSource> ();
				_audioSource.volume = Constants.BgmVolume;
				_audioSource.loop = true;
			}
			//BGMを再生する
			_audioSource.clip = clip;
			_audioSource.Play();
			_isPlaying = true;
			return _isPlaying;
		}
		else
		{
			Debug.Log ("BGMクリップエラー");
			// A failed load returns the flag, which is false here because the earlier check
			// already returned while playing.
			return _isPlaying;
		}

	}

	/// <summary>
	/// BGMを止める
	/// </summary>
	public void StopBGM()
	{
		if(_IsPlaying)
		{
			GetComponent<AudioSource> ().Stop ();
			_isPlaying = false;
		}
	}
	
	public void VolumeDown()
	{
		if(_IsPlaying)
		{
			GetComponent<AudioSource> ().volume = 0.2f;
		}
	}
	
	public IEnumerator FadeOut(float fadeTime)
	{
		if(_IsPlaying)
		{
			if(GetComponent<AudioSource> ().volume > 0)
			{
				while(true)
				{
					// Each step lowers the volume by 0.1 and then waits fadeTime seconds, so from
					// 0.7 the fade takes about seven steps.
					GetComponent<AudioSource> ().volume -= 0.1f;
					
					if(GetComponent<AudioSource> ().volume == 0)
					{
						GetComponent<AudioSource> ().Stop ();
						_isPlaying = false;
						yield break;
					}
					
					yield return new WaitForSeconds (fadeTime);
					
				}
			}
		}
	}
}
