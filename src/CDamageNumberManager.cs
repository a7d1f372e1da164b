using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Floating numbers (damage, heal, gold) over the field. Each number is a pooled copy of
/// numberPrefab (a TextMesh) that rises for showTime seconds and is then put back by the pool.
/// </summary>
public class CDamageNumberManager : MonoBehaviour
{
	public static CDamageNumberManager instance = null;

	/// <summary>
	/// The floating number: an object with a TextMesh.
	/// </summary>
	public GameObject numberPrefab;

	public float showTime = 0.8f;
	public float riseSpeed = 1.0f;

	private List<GameObject> numberList = new List<GameObject>();

	void Awake () {
		instance = this;
	}

	/// <summary>
	/// Moves the shown numbers up; the ones the pool has put back are dropped from the list.
	/// </summary>
	void Update () {
		for(int i = numberList.Count - 1; i > -1; i--){
			GameObject go = numberList[i];

			if(go.activeSelf == false){
				numberList.RemoveAt(i);
				continue;
			}

			Vector3 pos = go.transform.position;
			pos.y += riseSpeed * Time.smoothDeltaTime;
			go.transform.position = pos;
		}
	}

	public void Create(decimal value, Vector3 pos, Color color) {
		// The pool's timed variant deactivates the number after showTime, which frees it for reuse.
		GameObject go = CObjectPool.instance.GetObject(numberPrefab, pos, Quaternion.identity, showTime);

		TextMesh text = go.GetComponent<TextMesh>();
		text.text = CCommon.NumberToString(value);
		text.color = color;

		if(!numberList.Contains(go)){
			numberList.Add(go);
		}
	}
}
