/*
 * Keeps per-frame lookup caches keyed by tag or floor, so repeated searches within a frame cost
 * one scene scan. Each static getter fills its dictionary on the first request. The floor overload
 * builds on the tag overload, which builds on FindGameObjectsWithTag, and this component's Update
 * empties all three. Callers get the cached array itself, so a change to it is seen by every later
 * caller until the clear.
 */
using UnityEngine;
using System.Collections.Generic;

public class CContainerUtil : MonoBehaviour 
{
    public static Dictionary<string, GameObject[]> container = new Dictionary<string, GameObject[]>();
    public static Dictionary<string, CUnitBase[]> unitBaseList = new Dictionary<string, CUnitBase[]>();
    public static Dictionary<int, CUnitBase[]> unitBaseFloorList = new Dictionary<int, CUnitBase[]>();

    void Update()
    {
        // Results stay valid only until the next Update of this component, so objects spawned or
        // destroyed in between are not reflected.
        container.Clear();
        unitBaseList.Clear();
        unitBaseFloorList.Clear();
    }

    public static GameObject[] FindGameObjectsWithTag(string tag)
    {
        if (container.ContainsKey(tag))
            return container[tag];

        GameObject[] arr = GameObject.FindGameObjectsWithTag(tag);
        container[tag] = arr;

        return container[tag];
    }

    public static CUnitBase[] GetUnitBaseWithTag(string tag)
    {
        if (unitBaseList.ContainsKey(tag))
            return unitBaseList[tag];

        GameObject[] gameObjectArr = FindGameObjectsWithTag(tag);
        List<CUnitBase> unitBaseArr = new List<CUnitBase>();
        for(int a = 0; a < gameObjectArr.Length; a++)
        {
            // An object that has the tag but no CUnitBase adds a null entry here.
            unitBaseArr.Add(gameObjectArr[a].GetComponent<CUnitBase>());
        }

        unitBaseList[tag] = unitBaseArr.ToArray();

        return unitBaseList[tag];
    }

    public static CUnitBase[] GetUnitBaseWithTag(int floor)
    {
        if (unitBaseFloorList.ContainsKey(floor))
            return unitBaseFloorList[floor];

        // Only objects tagged "Player" are considered. Null entries, dead units and units on other
        // floors are skipped.
        CUnitBase[] arr = GetUnitBaseWithTag("Player");
        List<CUnitBase> unitList = new List<CUnitBase>();
        for (int i = 0; i < arr.Length; i++)
        {
            if (arr[i] == null)
                continue;
            if (arr[i].IsDead())
                continue;
            if (arr[i].GetFloor() != floor)
                continue;
            unitList.Add(arr[i]);
        }
        unitBaseFloorList[floor] = unitList.ToArray();

        return unitBaseFloorList[floor];
    }
}
