using UnityEngine;

/// <summary>
/// Sits on each intro slide; OnHide marks that the slide is done so CIntroUI can go to the next
/// one.
/// </summary>
public class CIntroEvent : MonoBehaviour
{
    //Scene Change Check Variable
    private bool getEvent;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    //Get Scene Change Check
    public bool GetEvent()
    {
        return getEvent;
    }

    //GUI Change -> SceneChange
    public void OnHide()
    {
        // The flag is never reset, so a slide counts as done from then on.
        getEvent = true;
    }
}
