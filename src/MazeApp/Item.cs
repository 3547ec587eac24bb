/*
 * Spinning pickup that, when the object named unitychan enters its trigger, passes a recovery
 * amount and its own position to MazeAppScript and then destroys itself.
 */
using UnityEngine;

/// <summary>
/// アイテムスクリプト
/// </summary>
public class Item : MonoBehaviour
{
  public int _itemNo;
  MazeAppScript _appScript;

  void Start()
  {
    _appScript = Camera.main.GetComponent<MazeAppScript>();
  }

  void Update()
  {
    transform.Rotate( new Vector3(0, 90 * Time.deltaTime, 0) );
  }

  void OnTriggerEnter (Collider collider)
  {
    if (collider.gameObject.name == "unitychan") {
      // An unlisted _itemNo applies no effect, but the item is still destroyed.
      switch(_itemNo) {
      case 0: // バツ印
        _appScript.GetTimeRecoveryItems(10, this.transform.position);
        break;
      case 1: // ラブポーション
        _appScript.GetLifeRecoveryItems(10, this.transform.position);
        break;
      case 2: // ラビットウィング
        _appScript.GetLifeRecoveryItems(20, this.transform.position);
        break;
      }
      Destroy(gameObject);
    }
  }
}
