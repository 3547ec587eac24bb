/*
 * Drives a sphere enemy that rolls toward the player with a small physics force. On touching the
 * player it turns red, calls LossPower with a stage-based damage, pauses for a capped number of
 * ticks and is pushed away from the player.
 */
using UnityEngine;

public class MazeSphereScript : MonoBehaviour {
	private int _pauseCounter;
	private MazeAppScript _appScript;
	private GameObject _unityChan;
	private MeshRenderer _renderer;
	private int _damageValue;

	// Use this for initialization
	void Awake () {
		_renderer = this.gameObject.GetComponentInChildren<MeshRenderer> ();
		_appScript = Camera.main.GetComponent<MazeAppScript> ();
		_unityChan = GameObject.Find ("unitychan");
		// The tens digit of the stage data picks the damage: 52 gives 5 and 25. Any other digit
		// leaves the damage at 0.
		int stageNumber = _appScript._StageData / 10 % 10;
		// ステージに応じたダメージ設定
		switch (stageNumber) {
		case 1:
		case 2:
			_damageValue = 10;
			break;
		case 3:
			_damageValue = 15;
			break;
		case 4:
			_damageValue = 20;
			break;
		case 5:
			_damageValue = 25;
			break;
		case 6:
			_damageValue = 30;
			break;

		}
		
	}

	void FixedUpdate () {
		// 敵全停止中は処理を抜けます
		if (_appScript._IsStopEnemy) {
			return;
		}

		//ポーズ中は処理を抜けます
		if (_pauseCounter > 0) {
			// ポーズカウントの減算し　0になったら色を戻します
			_pauseCounter--;
			if (_pauseCounter == 0) {
				this.returnColor ();
			}
			return;
		}


		// 相手と自分の位置
		Vector3 unitychanPos = _unityChan.transform.position;
		Vector3 myPos = this.transform.position;
		// 移動量が設定値未満なら力を加えます
		if (this.GetComponent<Rigidbody>().velocity.magnitude < _appScript._MazeLevel) {
			Vector3 force = unitychanPos - myPos; // 敵と自分の距離ベクトル 
			force = force / force.magnitude;　//　単位ベクトルにして
			force *= 4f;
			this.GetComponent<Rigidbody>().AddForce (force); // 球がぶつかってくるから後戻りしても良いだろ！
		}
	}

	// 色を元にもどす
	void returnColor(){

		_renderer.material.color = Color.white;

	}

	//敵キャラプレイヤーキャラの衝突判定
	void OnCollisionEnter(Collision collider) {
		// end処理後と、ポーズ中とダメージ中は処理を抜けます
		if (_appScript.IsEnd ()) {
			return;
		}
		if (_pauseCounter > 0) {
			return;
		}
		if (_appScript._IsDamaging) {
			return;
		}
		if (collider.gameObject.name == "unitychan") {
			// 衝突した部分の色を変更します
			_renderer.material.color = new Color(1f, 0f, 0f, 1f);

			// ポーズカウント設定
			_pauseCounter = (int)(1000 / _appScript._MazeLevel);
			// Caps the pause at 500 ticks: a maze level of 1 would otherwise give 1000.
			if (_pauseCounter > 500) {
				_pauseCounter = 500;
			}
				
			// UnityChan側のスコアを減算させます（内部でUnityChan側に_IsDamagingを設定)
			_appScript.LossPower (_damageValue);

			// 跳ね返し処理を
			Vector3 unitychanPos = _unityChan.transform.position;
			Vector3 mypos = this.transform.position;
			// The away vector is not normalized, so the push grows with the distance between the
			// centres, 400 per unit, flattened by zeroing y.
			Vector3 force = mypos - unitychanPos;
			force *= 400;
			force.y = 0;
			this.GetComponent<Rigidbody>().AddForce (force);

		}
	}


}
