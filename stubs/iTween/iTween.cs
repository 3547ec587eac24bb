// Stand-in for the iTween package, written from MazeAppScript.LossPower's call: Hash and ShakePosition only.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	const float DefaultTime = 1f;
	Vector3 _amount;
	string _oncomplete;
	float _elapsed;
	Vector3 _offset;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	/// <summary>Shakes the target's position within "amount" for 1 s, puts it back, then sends "oncomplete" to the target.</summary>
	public static void ShakePosition(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween._amount = args.ContainsKey("amount") ? (Vector3)args["amount"] : Vector3.zero;
		tween._oncomplete = args["oncomplete"] as string;
	}

	void Update()
	{
		transform.position -= _offset;
		_elapsed += Time.deltaTime;
		if (_elapsed >= DefaultTime) {
			_offset = Vector3.zero;
			Destroy(this);
			if (_oncomplete != null) gameObject.SendMessage(_oncomplete);
			return;
		}
		_offset = new Vector3(Random.Range(-_amount.x, _amount.x), Random.Range(-_amount.y, _amount.y), Random.Range(-_amount.z, _amount.z));
		transform.position += _offset;
	}
}
