/*
 * Flies a fairy along a 20-second arc and hides it at the end. Tapping it picks a random reward
 * and opens the ad reward popup. If the fairy booster is already running when it is enabled, it
 * grants a reward at once instead of flying.
 */
using UnityEngine;

public class Fairy : MonoBehaviour 
{
    private float alpha = 0.0f;
    private ViewADReward type;
    private decimal qnty = 1;

	void Start () 
    {
	}
	
    void OnEnable()
    {
        alpha = 0;

        // 이미 요정 부스터가 실행중이라면
        if (CCommon.boostFairyTime > 0)
        {
            MakeReward();
            CGamePopManager.instance.SetAutoADReward(type, qnty);
            CGamePopManager.instance.OnGetRewardADPopBtn();
            gameObject.SetActive(false);
        }
    }

	void Update () 
    {
        alpha += Time.smoothDeltaTime * 0.05f;

        if(alpha > 1.0f)
        {
            alpha = 1.0f;
            gameObject.SetActive(false);
        }

        Vector3 pos = Vector3.zero;
        pos.x = (alpha * 4) - 2.0f;
        // x moves from -2 to 2 while y dips from 4 to 0 at the midpoint and rises back to 4.
        pos.y = -Mathf.Sin(alpha * Mathf.PI) * 4.0f + 4.0f;
        pos.z = 1;

        transform.localPosition = pos;
	}

    private void MakeReward()
    {
        type = ViewADReward.VAR_GOLD;
        qnty = 1;

        // Each branch rolls again, so the chances are gem 20%, exp 16% and speed 12.8%. Exp and
        // speed fall back to gold while that boost is already active.
        if (Random.value < 0.2f)
        {
            type = ViewADReward.VAR_GEM;
        }
        else if (Random.value < 0.2f)
        {
            if (CCommon.boostExpTime <= 0)
            {
                type = ViewADReward.VAR_EXP;
            }
        }
        else if (Random.value < 0.2f)
        {
            if (CCommon.boostSpeedTime <= 0)
            {
                type = ViewADReward.VAR_SPEED;
            }
        }
    }

	private void OnMouseDown()
	{
        Debug.Log("Touch! Fairy");
        gameObject.SetActive(false);
        MakeReward();
        CGamePopManager.instance.SetViewADReward(type, qnty);
        CGamePopManager.instance.OnViewADPopBtn();
	}
}
