using UnityEngine;
using System.Collections;

public class GameDataLog : MonoBehaviour 
{
    private string game = "dothero2";

    public static GameDataLog instance = null;
	void Awake()
	{
		instance = this;
	}

	void Start () 
    {
	}

    private IEnumerator Push_co(string code, int value)
    {
        string url = "http://datalog.example/game_datalog/log_push.php?game=" + game + "&code=" + code + "&value=" + value;
		url = url.Replace(" ", "_");

#if UNITY_EDITOR
        yield break;
#endif

		WWW www = new WWW(url);
		yield return www;
    }

    public void Push(string code, int value)
    {
        StartCoroutine(Push_co(code, value));
    }
}
