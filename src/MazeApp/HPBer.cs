/*
 * Sizes and animates a pair of GUITexture hit-point bars. Start picks a scale factor and then
 * calls InitHPBer to set the maximum width. The changeHPBerValue coroutine then steps the bar's
 * width by changedValue every 0.01 seconds until the scaled amount is applied or the width reaches
 * zero or the maximum.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// HPバースクリプト
/// </summary>
public class HPBer : MonoBehaviour
{
  float _correctionValue = 1.8f;  // 3.5インチ用の補正値
  int _power;                     // 最大値
  public GUITexture _HPBer;       // HPバーのGUITexture
  public GUITexture _HPBerBack;   // HPの背景バーのGUITexture
  [SerializeField] MazeAppScript _appScript;

  void Start()
  {
    if (Constants.GetIosDeviceType == Constants.IosDeviceType.kIosDeviceIPhone5) {
      _correctionValue = 1.5f;
    }
    InitHPBer();
  }

  /// <summary>
  /// HPバーの初期化を行う
  /// </summary>
  public void InitHPBer()
  {
    // Example: _Power 100 at factor 1.8 gives a 180-pixel bar and a 190-pixel background.
    _power = (int)(_appScript._Power * _correctionValue);

    _HPBerBack.pixelInset = new Rect(_HPBerBack.pixelInset.x, _HPBerBack.pixelInset.y, _power + 10, _HPBerBack.pixelInset.height);
    _HPBer.pixelInset = new Rect(_HPBer.pixelInset.x, _HPBer.pixelInset.y, _power, _HPBer.pixelInset.height);
  }

  /// <summary>
  /// HPの値を変更させる処理
  /// </summary>
  /// <returns>The HP ber value.</returns>
  /// <param name="power">取得した値</param>
  /// <param name="changedValue">回復量 or ダメージ</param>
  public IEnumerator changeHPBerValue(int power, int changedValue)
  {
    int sum = 0;
    // Scaled by the same factor as the maximum so that it counts pixels: 10 at 1.8 becomes 18,
    // applied as 18 steps of -1.
    power = (int)(power * _correctionValue);
    while (true)
    {
      // 最大値になった状態で、回復したら終了する
      if (_HPBer.pixelInset.width == _power & changedValue > 0 ) yield break;

      _HPBer.pixelInset = new Rect(_HPBer.pixelInset.x, _HPBer.pixelInset.y, _HPBer.pixelInset.width + changedValue, _HPBer.pixelInset.height);
      sum += changedValue;

      if (Mathf.Abs(sum) == power || _HPBer.pixelInset.width <= 0 || _HPBer.pixelInset.width >= _power) {
        yield break;
      }
      // The wait between steps makes the change animate instead of jumping.
      yield return new WaitForSeconds(0.01f);
    }
  }

  /// <summary>
  /// HPバーを無効にする
  /// </summary>
  public void HpBerInvalidation()
  {
    _HPBer.enabled = false;
    _HPBerBack.enabled = false;
  }

  /// <summary>
  /// HPバーを有効化する
  /// </summary>
  public void HpBerActivation()
  {
    _HPBer.enabled = true;
    _HPBerBack.enabled = true;
  }
}
