/*
 * Builds the background from the current tower's sky prefab, plus four copies of each cloud prefab
 * at the origin, all as children. Each frame it sets its y to the camera's y times (1 -
 * moveScale), so it trails the camera. For a 10-floor tower, moveScale is 3 / 19, about 0.158.
 */
using System;
using UnityEngine;

public class CSkyManager : MonoBehaviour
{
	private void Start()
	{
		GameObject bgObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/BG/" + CCommon.curTowerData.skyPrefabName));
		bgObject.transform.parent = base.gameObject.transform;
		float towerHeight = CCommon.curTowerData.maxFloor * 1.9f;
		this.moveScale = 3f / towerHeight;
		UnityEngine.Object[] cloudPrefabs = Resources.LoadAll("Prefabs/BG/" + CCommon.curTowerData.cloudPrefabFolderName);
		for (int i = 0; i < cloudPrefabs.Length; i++)
		{
			for (int j = 0; j < 4; j++)
			{
				bgObject = (GameObject)UnityEngine.Object.Instantiate(cloudPrefabs[i], Vector3.zero, Quaternion.identity);
				bgObject.transform.parent = base.gameObject.transform;
			}
		}
	}

	private void Update()
	{
		Vector3 position = base.transform.position;
		// z is pinned at 5 every frame; the y of 0 is overwritten on the next line.
		position.z = 5f;
		position.y = 0f;
		position.y = -Camera.main.transform.position.y * this.moveScale + Camera.main.transform.position.y;
		base.transform.position = position;
	}

	private float moveScale;
}
