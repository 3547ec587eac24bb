/*
 * Moves the player from the joystick at each physics step: y walks along transform.forward and x
 * turns about the y axis, and both go to the Animator as Speed and Direction. Input stays zero
 * during the opening, during a damage stop or after the end, as reported by the MazeAppScript on
 * the main camera.
 */
using UnityEngine;

/// <summary>
/// ジョイスティックでユニティちゃんを動かすスクリプト
/// </summary>
public class UnityChanControlScriptWithRgidBody : MonoBehaviour
{
  public float _ForwardSpeed = 3.0f;                                // 前進速度
  public float _BackwardSpeed = 2.0f;                               // 後退速度
  public float _RotateSpeed = 1.5f;                                 // 旋回速度（FixedUpdate1回あたりの角度）
  public Color _JoystickNormalColor = new Color(0.5f, 0.5f, 0.5f, 0.5f); // ジョイスティックの通常色
  [SerializeField] TouchPadSwipe _joystick;                         // ジョイスティック
  Animator _animator;
  MazeAppScript _appScript;
  GUITexture _joystickTexture;

  void Start()
  {
    _animator = GetComponent<Animator>();
    _appScript = Camera.main.GetComponent<MazeAppScript>();
    _joystickTexture = _joystick.GetComponent<GUITexture>();
  }

  void Update()
  {
    _joystickTexture.color = _JoystickNormalColor;
  }

  /// <summary>
  /// 前後で前進後退、左右で方向転換（オープニング中、ダメージの硬直中、終了後は動かない）
  /// </summary>
  void FixedUpdate()
  {
    float h = 0;
    float v = 0;
    if (!_appScript._IsOpeningProcess && !_appScript._IsdamageStopMove && !_appScript.IsEnd()) {
      h = _joystick.position.x;
      v = _joystick.position.y;
    }
    _animator.SetFloat("Speed", v);
    _animator.SetFloat("Direction", h);

    // A move backward uses the slower speed: v = -0.5 at a 0.02 s step moves 0.5 * 2 * 0.02 = 0.02
    // back.
    float speed = v > 0 ? _ForwardSpeed : _BackwardSpeed;
    transform.position += transform.forward * v * speed * Time.fixedDeltaTime;
    transform.Rotate(new Vector3(0, h * _RotateSpeed, 0));
  }
}
