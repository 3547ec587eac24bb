/*
 * Drives a maze enemy that turns toward the player object found by name and then sweeps its
 * heading. It is pushed toward the player with physics. On touching the player it turns red,
 * bounces back, pauses, and calls LossPower on the MazeAppScript taken from the main camera. Awake
 * caches these references before FixedUpdate uses them.
 */
using UnityEngine;

public class MazeEnemy2DScript : MonoBehaviour {
	private int _pauseCounter;
	private MazeAppScript _appScript;
	private GameObject _unityChan;
	private int _walkCount;
	private float _correctionValues;
	private int _damageValue;
	private float _rotateAngleY = 2f;
	private float _rotateAngleX = 0.1f;

	// Use this for initialization
	void Awake () {
		_appScript = Camera.main.GetComponent<MazeAppScript> ();
		_unityChan = GameObject.Find ("unitychan");
		// Multiplies the chase force by 0.9 to 1.1, so enemies on the same stage push slightly
		// differently.
		_correctionValues = Random.Range (0.9f, 1.1f);

		// The tens digit picks the damage: 34 gives 3 and a damage of 25. A digit outside 1 to 6
		// leaves the damage at 0.
		int stageNumber = _appScript._StageData / 10 % 10;
		// ステージに応じたダメージ設定
		switch (stageNumber) {
		case 1:
		case 2:
			_damageValue = 20;
			break;
		case 3:
			_damageValue = 25;
			break;
		case 4:
			_damageValue = 30;
			break;
		case 5:
			_damageValue = 35;
			break;
		case 6:
			_damageValue = 40;
			break;

		}




	}


	//定期処理
	void FixedUpdate () {
		Vector3 unitychanPos = _unityChan.transform.position;
		Vector3 myPos = this.transform.position;
		unitychanPos.y = myPos.y;

		// The turning runs before the stop check, so the heading still changes while all enemies
		// are stopped.
		if (_pauseCounter == 0) {
			// 徘徊を指定
			if (_walkCount <= 20) {
				// 初回のみ相手方向に向く
				if (_walkCount == 0) {
					this.transform.LookAt (unitychanPos);
				} else {
					// 徘徊の殻に用いる角度の計算
					Vector3 angle = this.transform.eulerAngles;
					angle.y += _rotateAngleY;
					angle.x += _rotateAngleX;
					this.transform.rotation = Quaternion.Euler (angle);
				}
				_walkCount++;

			} else {

				// 21 becomes -21, and turning continues until the counter climbs back to 0, where
				// the enemy faces the player again. The flipped signs reverse each sweep.
				_walkCount = 0 - _walkCount;
				_rotateAngleY *= -1f;
				_rotateAngleX *= -1f;
			}
		}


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


		// 移動量が設定値未満なら力を加えます
		if (this.GetComponent<Rigidbody>().velocity.magnitude < _appScript._MazeLevel) {
			Vector3 force = unitychanPos - myPos; // 敵と自分の距離ベクトル 
			force = force / force.magnitude;　//　単位ベクトルにして
			force *= 14f;
			force *= _correctionValues; // 補正値をかける 
			this.GetComponent<Rigidbody>().AddForce (force); // 前進


		}
	}

	// 色を元にもどす
	void returnColor(){
		SpriteRenderer[] renderers = this.gameObject.GetComponentsInChildren<SpriteRenderer> ();
		foreach(SpriteRenderer r	 in renderers ){
			r.material.color = Color.white;
		}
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
			SpriteRenderer[] renderers = this.gameObject.GetComponentsInChildren<SpriteRenderer> ();
			foreach(SpriteRenderer r	 in renderers ){
				r.material.color = new Color(1f, 0f, 0f, 1f);
			}
				
			// 跳ね返し処理を
			Vector3 force = this.transform.forward;
			force *= -700;
			force.y = 0;
			// Resetting the walk count makes the enemy face the player on resuming. The pause
			// lasts 1000 divided by the maze level in ticks: 4 gives 250.
			this.GetComponent<Rigidbody>().AddForce (force);

			// 跳ね返し時は徘徊カウントを0に
			_walkCount = 0;
			// ポーズカウント設定
			_pauseCounter = (int)(1000 / _appScript._MazeLevel);

			// UnityChan側のスコアを減算させます（内部でUnityChan側に_IsDamagingを設定)
			_appScript.LossPower (_damageValue);

		}
	}


}
