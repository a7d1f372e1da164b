/*
 * Animates a dropped coin or gem that hops from its spawn point, bounces off the side walls and
 * the spawn height, then is collected automatically after five to six seconds. SetGold must be
 * called with the amount before collection, since Get credits that amount to gold or gems.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class CCoinDrop : MonoBehaviour
{
    public enum enumCoinType
    {
        small,
        big,
        gem
    }
    public enumCoinType type;

    float curForce;
    float deltaX = 0;
    decimal gold;

    Vector3 position;
    float limitY;

    float initForce = 0.2f;

    // Use this for initialization
    void Start()
    {

    }

    void OnEnable()
    {
        initForce = 0.15f;
        // The upward step per frame starts between 0.1125 and 0.1425.
        curForce = initForce*0.75f + initForce*(Random.value / 5);
        position = transform.position;
        limitY = position.y;
        position.z = -2;

        deltaX = Random.Range(-2f, 2f);

        // Because OnEnable reruns this setup, a reused coin starts fresh; OnDisable cancels the
        // pending Get, so a coin turned off early is not collected.
        Invoke("Get", 5+Random.value);

        if (type == enumCoinType.gem)
        {
            CSoundManager.instance.Create(enumSound.drop_coin, transform.position, 0.5f);
        }

    }

    void OnDisable()
    {
        CancelInvoke();
    }

    public void SetGold(decimal value)
    {
        gold = value;
    }

    public void Get()
    {
        if (type == enumCoinType.gem)
        {
            // Gems are cast to int and saved at once; gold is only added.
            CCommon.curGem += (int)gold;
            CCommon.Save();

            CSoundManager.instance.Create(enumSound.get_ticket, transform.position, 0.5f);
        }
        else
        {
            CCommon.curGold += gold;
            CSoundManager.instance.Create(enumSound.get_gold, transform.position, 0.5f);
        }
        gameObject.SetActive(false);

        Vector3 pos = transform.position;
        CDamageNumberManager.instance.Create(gold, pos, Color.yellow);

    }

    // Update is called once per frame
    void Update()
    {
        if (Time.timeScale == 0) return;

        position.x += deltaX * Time.smoothDeltaTime;
        position.y += curForce;
        curForce -= Time.deltaTime;

        if (position.x > 2.24f || position.x < -2.24f)
        {
            deltaX = -deltaX;
        }

        if(position.y < limitY)
        {
            if (type == enumCoinType.small)
            {
                // Small coins bounce with half the previous force: 0.15 gives 0.075, 0.0375,
                // 0.01875, then 0.009375, which also stops sideways motion.
                initForce /= 2f;
                if(initForce < 0.01f)
                {
                    deltaX = 0;
                }
                curForce = initForce;
            }
            else
            {
                curForce = 0;
                deltaX = 0;
            }
            position.y = limitY;
        }

        transform.position = position;
    }
}
