/*
 * Bridges Unity to native iOS functions linked into the app binary ("__Internal"), declaring entry
 * points for Facebook and Twitter sharing and for clearing the app icon badge. makeShareData reads
 * the share text and URL from Constants and hands them, with the caller's scene number, to the
 * native function chosen by the SNS type.
 */
using UnityEngine;

/// <summary>SNSのPluginsを管理するスクリプト</summary>
public class IOSPluginsScript: MonoBehaviour {

	#region SNS_TYPE

	/// <summary>ツイート種続き</summary>
	private enum SNS_TYPE
	{
		/// <summary>
		/// Selects which native share function makeShareData calls.
		/// </summary>
		FACEBOOK,	//フェイスブック
		TWITTER,	//ツイッター
	};

	#endregion

	#region UnityToiOS
	/// <summary>Facebookのボタンが押された時のPlugin</summary>
	/// <param name="text">text</param>
	/// <param name="url">url</param>
	/// <param name="sceneNo">iPadで使用</param>
	[System.Runtime.InteropServices.DllImport ("__Internal")]
	private static extern void facebookButtonIsPush( string text, string url, int sceneNo );

	/// <summary>Twitter非同期のボタンが押された時のPlugin</summary>
	/// <param name="text">text</param>
	/// <param name="url">url</param>
	/// <param name="sceneNo">iPadで使用</param>
	[System.Runtime.InteropServices.DllImport ("__Internal")]
	private static extern void twitterButtonIsPush(string text, string url, int sceneNo );
	#endregion

	#region iOSToUnity
	/// <summary>アイコンのバッジを消す Pluginを呼び出している</summary>
	[System.Runtime.InteropServices.DllImport ("__Internal")]
	private static extern void removeIconBadge();
	#endregion

	/// <summary>アプリがバックグランドかどうかを判断します。</summary>
	/// <param name="pauseStatus"> true:バックグランド false:起動中
	/// </param>
	void OnApplicationPause(bool pauseStatus) {
	}

	/// <summary>アイコンのバッチを消す</summary>
	public void removeAppIconBadge() {
	}

	/// <summary>フェイスブックボタンを押した時に呼ばれる</summary>
	public void onPushFacebookButton(int sceneNo ) {
	}

	/// <summary>ツイッターボタンを押した時に呼ばれる</summary>
	public void onPushTwitterButton(int sceneNo ) {
	}

	/// <summary>SNSデータを作る</summary>
	/// <param name="type">Type.</param>
	private void makeShareData( SNS_TYPE type, int sceneNo ) {

		// Both targets get the same text and URL; only the native function differs.
		string text = Constants.getSnsText ();
		string url = Constants.getSnsURL ();

		// Any other value reaches default and calls no native function.
		switch (type) {
		case IOSPluginsScript.SNS_TYPE.FACEBOOK:
			// sceneNo is passed through unchanged for the native side to use.
			facebookButtonIsPush (text, url, sceneNo);
			break;
		case IOSPluginsScript.SNS_TYPE.TWITTER:
			twitterButtonIsPush ( text, url, sceneNo );
			break;
		default:
			break;
		}
	}
}
