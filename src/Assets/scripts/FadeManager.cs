/*
 * Keeps one lazily made object, kept across scene loads, that blackens or clears the screen with a
 * full-screen overlay. FadeIn and FadeOut run a coroutine that moves _alpha toward 1 or 0. Each
 * start raises _fadeNo, so an older fade stops at its next step; cutIn raises it too and jumps
 * straight to black. OnGUI draws the overlay whenever _alpha is above zero.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 画面のフェードを管理するクラス（シーンをまたいで保持）
/// </summary>
public class FadeManager : MonoBehaviour
{
	const float FadeTime = 0.5f;	//フェードにかかる時間

	private static FadeManager _instance;
	private Texture2D _blackTexture;	//黒い幕
	private float _alpha;				//幕の不透明度
	private bool _isFade;				//フェード中ならTrue
	private int _fadeNo;				//実行中のフェードの番号

	/// <summary>タイトルシーンで表示するモード（エンディングは2）</summary>
	public int _ShowTitleMode;

	public bool _IsFade
	{
		get
		{
			return _isFade;
		}
	}

	/// <summary>
	/// FadeManagerのインスタンス
	/// </summary>
	public static FadeManager Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject fadeManager = new GameObject ("_FadeManager_");
				_instance = fadeManager.AddComponent<FadeManager>();
				DontDestroyOnLoad(fadeManager);
			}
			return _instance;
		}
	}

	/// <summary>
	/// 画面を暗くする
	/// </summary>
	public void FadeIn()
	{
		StartCoroutine(fade(1f));
	}

	/// <summary>
	/// 画面を明るくする
	/// </summary>
	public void FadeOut()
	{
		StartCoroutine(fade(0f));
	}

	/// <summary>
	/// 一瞬で画面を暗くする
	/// </summary>
	public void cutIn()
	{
		_fadeNo++;
		_isFade = false;
		_alpha = 1f;
	}

	private IEnumerator fade(float target)
	{
		int fadeNo = ++_fadeNo;
		_isFade = true;
		while (_alpha != target)
		{
			yield return null;
			if (fadeNo != _fadeNo)
			{
				yield break;
			}
			// Alpha moves 1/FadeTime per second: a 0.02 s frame changes it by 0.04, so a full fade
			// takes 0.5 s.
			_alpha = Mathf.MoveTowards(_alpha, target, Time.deltaTime / FadeTime);
		}
		_isFade = false;
	}

	private void OnGUI()
	{
		if (_alpha <= 0) return;

		if (_blackTexture == null)
		{
			_blackTexture = new Texture2D(1, 1, TextureFormat.ARGB32, false);
			_blackTexture.SetPixel(0, 0, Color.black);
			_blackTexture.Apply();
		}
		GUI.depth = -10;
		GUI.color = new Color(0, 0, 0, _alpha);
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), _blackTexture);
	}
}
