using UnityEngine;

public class CIntroUI : MonoBehaviour
{
    //Intro Number
    public int introNum = 0;
    //Intro Objects Array
    public GameObject[] intro = new GameObject[3];
    //Intro Text UI Array
    public UILabel[] introText;

    // Use this for initialization
    void Start()
    {
        // Exactly three slides are expected; introNum must be 0 to 2 here or the index throws.
        for (int i = 0; i < 3; i++) 
		{
			intro[i].SetActive(false);
		}
		intro[introNum].SetActive(true);
		for (int i = 0; i < introText.Length; i++) 
		{
			introText[i].text = CDataBase.GetText("introtext" + (i + 1));
		}
    }

    // Update is called once per frame
    void Update()
    {
        // Polled every frame; once the current slide reports its event, it hides and the next one
        // shows.
        if (intro[introNum].GetComponent<CIntroEvent>().GetEvent() == true)
        {
            intro[introNum].SetActive(false);
            introNum++;
            // After the third slide, go to the title screen, as the skip button does.
            if (introNum == 3)
            {
                OnSkipBtn();
            }
            else
            {
                intro[introNum].SetActive(true);
            }
        }
    }


    //Skip Intro Button Event
    public void OnSkipBtn()
    {
        CUiManager.instance.SetUI(UiMode.UM_TITLE);
    }
}
