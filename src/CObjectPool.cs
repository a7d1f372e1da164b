/*
 * Recycles instantiated copies of assets, keyed by the source asset and reached through the static
 * instance set in Awake. GetObject reuses an inactive copy when one exists and instantiates a new
 * one otherwise. The overload that takes a time also queues the copy in objectDisableTimer, and
 * Update counts each entry down and deactivates its copy at zero, which makes it reusable.
 */
using UnityEngine;
using System.Collections.Generic;

public class CObjectPool : MonoBehaviour 
{
	public static CObjectPool instance = null;

    Dictionary<Object, List<GameObject>> pool = new Dictionary<Object, List<GameObject>>();
    List<SObjectDisableTimer> objectDisableTimer = new List<SObjectDisableTimer>();

	void Awake () 
    {
		instance = this;
	}

	void Start () 
    {
	}
	
	void Update () 
    {
        // Iterates backwards so RemoveAt doesn't skip the next entry. An object destroyed
        // elsewhere is only dropped when its time is up.
        for (int a = objectDisableTimer.Count - 1; a > -1; a--)
        {
            // smoothDeltaTime is a smoothed frame time, so the countdown follows elapsed time only
            // roughly: a time of 2.0 expires after about two seconds of frames.
            objectDisableTimer[a].time -= Time.smoothDeltaTime;
            if (objectDisableTimer[a].time <= 0.0f)
            {
                if (objectDisableTimer[a].go != null) objectDisableTimer[a].go.SetActive(false);
                objectDisableTimer.RemoveAt(a);
            }
        }
	}

	// -----------------------------------------
	//   object pool script methods
	// -----------------------------------------
    public GameObject GetObject(Object res, Vector3 pos, Quaternion quat, float time)
    {
        GameObject obj = GetObject(res, pos, quat);

        SObjectDisableTimer newObj = new SObjectDisableTimer();
        newObj.go = obj;
        newObj.time = time;

        objectDisableTimer.Add(newObj);

        return obj;
    }

    public GameObject GetObject(Object res, Vector3 pos, Quaternion quat)
    {
        List<GameObject> list = null;
        GameObject obj = null;

        // The first request for a resource creates its list and returns the new copy without any
        // search.
        if (!pool.ContainsKey(res))
        {
            list = new List<GameObject>();
            obj = Instantiate(res, pos, quat) as GameObject;
            list.Add(obj);
            pool.Add(res, list);

            return obj;
        }

        list = pool[res];

        // Scanning backwards lets RemoveAt drop destroyed copies and returns the most recently
        // added inactive copy. Only position and rotation are reset, so parent and scale stay as
        // the copy last had them.
        for (int i = list.Count - 1; i > -1; i--)
        {
            if (list[i] == null)
            {
                list.RemoveAt(i);
                continue;
            }
            if (list[i].activeInHierarchy)
                continue;

            list[i].transform.position = pos;
            list[i].transform.rotation = quat;
            list[i].SetActive(true);
            return list[i];
        }

        // Reached when every pooled copy is active, so the list grows by one.
        obj = Instantiate(res, pos, quat) as GameObject;
        list.Add(obj);
        return obj;
    }

    public class SObjectDisableTimer
    {
        public GameObject go;
        public float time;
    }
}
