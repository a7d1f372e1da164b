/*
 * Counts down the shared boost and ad timers in CCommon by the smoothed frame time, once per
 * frame.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class CBoostManager : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Each timer stops once it reaches zero or less, so it can end slightly below zero by one
        // frame's step.
        if (CCommon.boostExpTime > 0)
        {
            CCommon.boostExpTime -= Time.smoothDeltaTime;
        }
        if (CCommon.boostSpeedTime > 0)
        {
            CCommon.boostSpeedTime -= Time.smoothDeltaTime;
        }
        if (CCommon.boostFairyTime > 0)
        {
            CCommon.boostFairyTime -= Time.smoothDeltaTime;
        }

        if (CCommon.showAdTime > 0)
        {
            CCommon.showAdTime -= Time.smoothDeltaTime;
        }

        //영웅 스킬 타이머
        for (int i = 0; i < CCommon.hero.Count; i++)
        {
            // Skill timers have no such check and keep falling below zero every frame.
            for (int j = 0; j < CCommon.hero[i].skillActiveTime.Length; j++)
            {
                CCommon.hero[i].skillActiveTime[j] -= Time.smoothDeltaTime;
            }
        }
    }
}
