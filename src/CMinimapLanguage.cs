using UnityEngine;

public class CMinimapLanguage : MonoBehaviour
{
    //Tower Name UI
    public UILabel[] towerName = new UILabel[8];
    //Language PopUp Title UI
    public UILabel langPopTitleTxt;
    //option PopUp Language UI
    public UILabel optionPopLanguageTxt;
    //Free Gem Button UI
    public UIButton getFreeGemBtn;
    //Easy / Normal / Hard Button UI
    public UILabel difEasyBtn;
    public UILabel difNormalBtn;
    public UILabel difHardBtn;

    // Use this for initialization
    void Start()
    {
        SetLanguage();
    }

    // Update is called once per frame
    void Update()
    {

    }

    //Setting Language
    public void SetLanguage()
    {
        // Slots 0 to 5 use towername1 to towername6; slot 6 is the infinity tower and slot 7 the
        // boss, each with its own key. The towerName array must hold at least 8 labels.
        for (int i = 0; i < 8; i++)
        {
            if (i == 6)
            {
                towerName[i].text = CDataBase.GetText("towernameinfinity");
            }
            else if (i == 7)
            {
                towerName[i].text = CDataBase.GetText("towernameboss");
            }
            else
            {
                towerName[i].text = CDataBase.GetText("towername" + (i + 1));
            }
        }

        optionPopLanguageTxt.text = CDataBase.GetText("uilanguage");
        // The option popup and the language popup share one text key.
        langPopTitleTxt.text = CDataBase.GetText("uilanguage");

        difEasyBtn.text = CDataBase.GetText("uidifficult1");
        difNormalBtn.text = CDataBase.GetText("uidifficult2");
        difHardBtn.text = CDataBase.GetText("uidifficult3");

        // The free gem button must have a child named "Label" with a UILabel, or this line throws.
        getFreeGemBtn.transform.FindChild("Label").GetComponent<UILabel>().text = CDataBase.GetText("uishopitemname4");
    }
}
