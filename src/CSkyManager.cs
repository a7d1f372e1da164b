using System;
using UnityEngine;

// Token: 0x02000255 RID: 597
public class CSkyManager : MonoBehaviour
{
	// Token: 0x06001C27 RID: 7719
	private void Start()
	{
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/BG/" + CCommon.curTowerData.skyPrefabName));
		gameObject.transform.parent = base.gameObject.transform;
		// moveScale makes the sky move 3 units over the whole tower height, at 1.9 units per
		// floor.
		float num = (float)CCommon.curTowerData.maxFloor * 1.9f;
		this.moveScale = 3f / num;
		UnityEngine.Object[] array = Resources.LoadAll("Prefabs/BG/" + CCommon.curTowerData.cloudPrefabFolderName);
		for (int i = 0; i < array.Length; i++)
		{
			// Four copies of each cloud prefab are spawned at the origin.
			for (int j = 0; j < 4; j++)
			{
				gameObject = (GameObject)UnityEngine.Object.Instantiate(array[i], Vector3.zero, Quaternion.identity);
				gameObject.transform.parent = base.gameObject.transform;
			}
		}
	}

	// Token: 0x06001C28 RID: 7720
	private void Update()
	{
		Vector3 position = base.transform.position;
		position.z = 5f;
		position.y = 0f;
		// The sky follows the camera but lags by moveScale, giving parallax; z 5 keeps it behind
		// the scene.
		position.y = -Camera.main.transform.position.y * this.moveScale + Camera.main.transform.position.y;
		base.transform.position = position;
	}

	// Token: 0x0400232F RID: 9007
	private float moveScale;
}
