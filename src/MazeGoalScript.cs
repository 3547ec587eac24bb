using UnityEngine;

public class MazeGoalScript : MonoBehaviour {

	void OnTriggerEnter(Collider collider) {
		// Only an object named exactly "unitychan" reaches the goal; others pass silently.
		if (collider.gameObject.name == "unitychan") {
			Debug.Log ("ゴール");
			// The main camera must carry MazeAppScript.
			MazeAppScript appScript = Camera.main.GetComponent<MazeAppScript> ();
			appScript.GoodEnd ();
		}
	}
}
