using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Detectors;

public class CAntiCheatDetectionEvent : MonoBehaviour
{
    // Use this for initialization
    void Start() { }

    // Update is called once per frame
    void Update() { }

    public void OnDetected()
    {
        //게임 종료
        Application.Quit();
    }

}
