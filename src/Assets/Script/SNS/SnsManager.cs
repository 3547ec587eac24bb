/*
 * Opens a LINE message URL that carries the share text and URL, doing nothing while a fade runs.
 */
using UnityEngine;
using System;

/// <summary>SNSを管理するクラス</summary>
public class SnsManager: System.Object {

	//--------------------- public ---------------------
	public static void onPushLineButton()
	{
		if( FadeManager.Instance._IsFade ) { return; }
		
		string text = Constants.getSnsText() + "\n" + Constants.getSnsURL();
		// UTF-8 escaping keeps the newline and URL inside one query value.
		string url = "http://line.me/R/msg/text/?" +  WWW.EscapeURL(text, System.Text.Encoding.UTF8);
		Application.OpenURL(url);
	}
}
