using UnityEngine;

/// <summary>
/// ランキング送信アイテムを操作するためのUtilityクラス
/// </summary>
public class RankingUtility {
	/// <summary>
	/// 認証を行う
	/// </summary>
	public static void Auth()
	{

	}

	/// <summary>
	/// 認証後の処理
	/// </summary>
	/// <param name="success">If set to <c>true</c> success.</param>
	static void ProcessAuthentication( bool success ) {

	}

	/// <summary>
	/// ランキング表示
	/// </summary>
	public static void ShowLeaderboardUI() {
	}
	
	/// <summary>
	/// ランキングの送信
	/// </summary>
	public static void ReportScore( long score ) {

	}
}
