/*
 * Positions the camera that follows the character each frame and scripts its moves for the opening
 * and after the goal. While MazeAppScript reports the opening, Update starts the opening coroutine
 * once and does nothing else. After that it eases the camera from wherever the opening left it to
 * the normal follow spot over about one second, then snaps to that spot every frame. The goal
 * sequences are coroutines that lerp to a point chosen from the character's position or facing and
 * then chain into zoomCamera, which starts startZoomCamera for the final close-up. A small script
 * below spins the goal marker.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// カメラスクリプト
/// </summary>
public class CameraViewScript : MonoBehaviour {

  /// <summary>
  /// Used as the camera height in the opening and the final close-up, and as the starting look-at
  /// height when the camera eases back.
  /// </summary>
  const float _unityChanHeight = 1.2f;        // 通常時のUnityちゃんのy座標
  public Transform target;                    // 追従するUnityちゃんのトランスフォーム
  /// <summary>
  /// Set when the opening coroutine is started; while it is true, Update eases toward the follow
  /// spot instead of snapping, and returnPosition clears it once the ease completes.
  /// </summary>
  bool _hasChangePosition = false;            // カメラポジションを移動させたかどうか
  public MazeAppScript _appScript;            // MazeAppスクリプト
  float _startTime = -1;                      // 戻り開始時の時間。-1は戻っているかどうかのチェックと同義
  Vector3 _startPosition;                     // 戻り開始時のポジション
  Vector3 _returnPosition;                    // 戻り終了時のポジション

  void Start () {
    // This replaces any value assigned in the inspector, so a MazeAppScript must sit on the same
    // GameObject.
    _appScript = GetComponent<MazeAppScript>();
  }

  /// <summary>
  /// 毎フレーム呼び出され、カメラの位置を確認して移動を行う
  /// </summary>
  void Update ()
  {
    // オープニング中
    if (_appScript._IsOpeningProcess) {
      // The flag keeps the opening coroutine from being started again on later frames of the
      // opening.
      if (!_hasChangePosition) {
        StartCoroutine(OpeningProcess());
        _hasChangePosition = true;
      }
      return;
    }

    // After the end, the goal coroutines drive the camera, so Update leaves it alone.
    if (_appScript.IsEnd()) return;

    Vector3 position = target.position;
    Vector3 forward = target.forward;

    // カメラポジションと距離の調整
    if (Application.platform == RuntimePlatform.OSXEditor || Screen.orientation == ScreenOrientation.LandscapeRight || Screen.orientation == ScreenOrientation.LandscapeLeft ) {
      // The camera ends up at position - forward. In landscape it sits 4 units behind the
      // character and 1 unit above the look point. For example, a character at (10,0,10) facing +z
      // gives a camera at (10,3.5,6) looking at (10,2.5,10). In portrait it sits 8 units behind,
      // at height 3.6.
      position.y = 2.5f;
      forward *= 4;
      forward.y = -1.0f;
    } else {
      position.y = 2.3f;
      forward *= 8;
      forward.y = -1.3f;
    }

    if (_hasChangePosition) {
      // The start time and position are captured only on the first frame after the opening.
      if (_startTime == -1) {
        _startTime = Time.time;
        _startPosition = transform.position;
      }
      // The end point is recomputed every frame, so the ease follows a character that is still
      // moving.
      _returnPosition = position - forward;
      returnPosition(position);
    } else {
      Camera.main.transform.position = position - forward;
      Camera.main.transform.LookAt(position);
    }
  }

  /// <summary>
  /// カメラポジションを戻す処理
  /// </summary>
  /// <param name="lookPosition"></param>
  void returnPosition(Vector3 lookPosition)
  {
    // fraction runs from 0 to 1 over one second. SmoothStep clamps it, so at 0.5 s each axis sits
    // at its midpoint, and any later frame holds the end value.
    float fraction = (Time.time - _startTime) / 1;
    transform.position = new Vector3(Mathf.SmoothStep(_startPosition.x, _returnPosition.x, fraction),
                                     Mathf.SmoothStep(_startPosition.y, _returnPosition.y, fraction),
                                     Mathf.SmoothStep(_startPosition.z, _returnPosition.z, fraction));
    // The look-at height eases from 1.2 to the follow look height of 2.5 or 2.3.
    transform.LookAt(new Vector3(lookPosition.x, Mathf.SmoothStep(_unityChanHeight, lookPosition.y, fraction), lookPosition.z));

    // Clearing both fields hands control back to the direct-follow branch in Update.
    if (fraction >= 1.0f) {
      _startTime = -1;
      _hasChangePosition = false;
    }
  }

  /// <summary>
  /// ゴール時顔アップするまでの処理
  /// </summary>
  /// <returns>The camera good end.</returns>
  public IEnumerator moveCameraGoodEnd() {
    float cameraY = 1.8f;                // ゴール後カメラのY座標
    // This is the middle of the maze on x and z; a size of 5 gives ((5*4)+2)/2 = 11.
    float mazeCenter = ((_appScript._MazeSize * 4) + 2) / 2;
    Vector3 centerPos = new Vector3(mazeCenter, 0, mazeCenter);

    // 前方移動時
    Vector3 moveVector = target.transform.position - centerPos;
    // The camera goal mirrors the maze center through the character, placing the camera on the
    // side away from the center.
    Vector3 cameraGoalPosition = target.transform.position + moveVector;
    cameraGoalPosition.y = cameraY;
    // The offset shrinks by 10% per pass (10, 9, 8.1, ...) until the goal lies within 3.5 units of
    // the character.
    while (Vector3.Distance(target.transform.position, cameraGoalPosition) >= 3.5f) {
      moveVector *= 0.9f;
      cameraGoalPosition = target.transform.position + moveVector;
      cameraGoalPosition.y = cameraY;
    }

    // From here the camera lerps from its current spot to the goal over one second, looking at the
    // character at height 1.8, then pauses 0.2 s and zooms.
    float startTime = Time.time;
    Vector3 fromPos = this.transform.position;
    float lookPosY = 1.8f;
    while (true) {
      float fraction = (Time.time - startTime) / 1;
      Vector3 cameraLookPos = target.transform.position;
      cameraLookPos.y = lookPosY;

      this.transform.position = Vector3.Lerp(fromPos, cameraGoalPosition, fraction);

      if(fraction >= 1.0f) {
        yield return new WaitForSeconds(0.2f);
        yield return StartCoroutine(zoomCamera(lookPosY));
        yield break;
      }
      this.transform.LookAt(cameraLookPos);
      yield return null;
    }
  }

  /// <summary>
  /// ゴール直後にで少しズームアップする処理
  /// </summary>
  /// <returns>The camera after goal.</returns>
  public IEnumerator moveCameraAfterGoal() {
    float distance = 2;
    const float zoomTime = 1;
    // The result is the point 2 units in front of the character along its facing, at height 1.8.
    float[] forwardPositionValue = calculateForwardPosition(distance);

    float x = forwardPositionValue[0];
    float y = forwardPositionValue[1];
    float cameraY = 1.8f;
    float lookPosY = 1.5f;

    Vector3 targetPosition = target.transform.position;
    Vector3 zoomPosition = new Vector3(targetPosition.x + x, cameraY, targetPosition.z + y);
    Vector3 cameraPosition = this.transform.position;
    targetPosition.y = lookPosY;

    // ゴール後少しカメラを移動させる
    float startTime = Time.time;
    while (true) {
      float fraction = (Time.time - startTime) / zoomTime;
      this.transform.position = Vector3.Lerp(cameraPosition, zoomPosition, fraction);
      this.transform.LookAt(targetPosition);

      // After a 0.1 s pause, zoomCamera continues with the same look height of 1.5.
      if(fraction >= 1.0f) {
        yield return new WaitForSeconds(0.1f);
        yield return StartCoroutine(zoomCamera(lookPosY));
        yield break;
      }
      yield return null;
    }
  }

  /// <summary>
  /// ゴール後さらにズームする処理
  /// </summary>
  /// <returns>The camera.</returns>
  /// <param name="lookPosY">Look position y.</param>
  IEnumerator zoomCamera(float lookPosY) {
    float distance = 1;
    const float zoomTime = 1.5f;
    float[] forwardPositionValue = calculateForwardPosition(distance);

    float x = forwardPositionValue[0];
    float y = forwardPositionValue[1];

    Vector3 targetPosition = target.transform.position;
    // The final close-up point is 1 unit in front of the character's face, at height 1.2.
    Vector3 zoomPosition = new Vector3(targetPosition.x + x, _unityChanHeight, targetPosition.z + y);

    // The zoom is started rather than awaited, so the caller resumes after 0.75 s while the zoom
    // runs for another 0.75 s.
    StartCoroutine(startZoomCamera(zoomPosition, zoomTime, Time.time, lookPosY));
    yield return new WaitForSeconds(zoomTime / 2);
  }

  /// <summary>
  /// ゴール後、カメラをズームを開始する処理
  /// </summary>
  IEnumerator startZoomCamera(Vector3 zoomPosition, float duration, float startTime, float lookPos)
  {
    Vector3 position = this.gameObject.transform.position;
    // The look target is captured once, so the close-up keeps aiming where the character stood
    // when the zoom began.
    var lookPosition = target.position;
    float lookPosY = lookPos;

    while (true) {
      float currentTime = Time.time;
      float fraction = (currentTime - startTime) / duration;

      this.transform.position = Vector3.Lerp(position, zoomPosition, fraction);
      // The look-at height eases from the caller's value down to 1.2 as the camera closes in.
      lookPosY = Mathf.SmoothStep(lookPos, _unityChanHeight, fraction);
      lookPosition.y = lookPosY;
      this.transform.LookAt(lookPosition);

      if (fraction >= 1.0f) break;
      yield return null;
    }
  }


  /// <summary>
  /// 向いている方向から移動位置を計算する
  /// </summary>
  /// <returns>The forward position.</returns>
  /// <param name="distance">Distance.</param>
  float[] calculateForwardPosition(float distance) {
    float target_degree_y = target.transform.rotation.eulerAngles.y;
    // Unity yaw turns clockwise from +z, so 450 - yaw gives the usual counter-clockwise angle from
    // +x. Yaw 0 gives 450°, which yields (0, distance) toward +z; yaw 90 gives 360°, which yields
    // (distance, 0) toward +x. The array holds the x offset, the z offset and the yaw.
    float degree = 360 - target_degree_y + 90;
    float x = Mathf.Cos(degree * (Mathf.PI / 180)) * distance;
    float y = Mathf.Sin(degree * (Mathf.PI / 180)) * distance;

    float[] forwardPositionValue = {x, y, target_degree_y};

    return forwardPositionValue;
  }

  /// <summary>
  /// オープニング時の処理
  /// </summary>
  /// <returns>The process.</returns>
  public IEnumerator OpeningProcess() {
    float distance = 1;
    float[] forwardPositionValue = calculateForwardPosition(distance);

    float x = forwardPositionValue[0];
    float z = forwardPositionValue[1];
    float face = forwardPositionValue[2];

    Vector3 targetPosition = target.transform.position;
    // The camera starts 1 unit in front of the character at height 1.2, turned 180° to face back
    // at it.
    transform.position = new Vector3(targetPosition.x + x, _unityChanHeight, targetPosition.z + z);
    transform.rotation = Quaternion.Euler(0, face + 180, 0);

    yield return new WaitForSeconds(1.5f);

    // カメラを移動させる
    while (true) {
      Vector3 position = this.transform.position;
      // It then backs away along the character's facing at 1 unit/s, since (x, z) has length 1,
      // while rising 0.2 units/s.
      position.x += x * 1.0f * Time.deltaTime;
      position.y += 0.2f * Time.deltaTime;
      position.z += z * 1.0f * Time.deltaTime;
      this.transform.position = position;
      this.transform.LookAt(new Vector3(target.position.x, _unityChanHeight, target.position.z));

      // The move stops once the camera is 2.5 units from the character; Update then eases it to
      // the follow spot when the opening ends.
      if (Vector3.Distance(transform.position, target.position) >= 2.5f) {
        yield break;
      }

      yield return null;
    }
  }
}

/// <summary>
/// ゴールマーカースクリプト
/// </summary>
public class GoalMarkerScript : MonoBehaviour {
  void Update () {
    // The marker turns 70 degrees per second about the vertical axis, scaled by frame time.
    transform.Rotate( new Vector3(0, 70 * Time.deltaTime, 0) );
  }
}
