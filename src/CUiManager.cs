/*
 * Swaps whole-screen UI prefabs under its child "Camera". SetUI destroys the current screen and
 * any loading overlay, instantiates the prefab for the requested mode and parents it at zero
 * position and unit scale. It then records the mode for GetUI. Other scripts reach it, and its
 * shared tooltip panel and labels, through the static instance.
 */
using UnityEngine;

public class CUiManager : MonoBehaviour {

    public static CUiManager instance = null;

    public GameObject introUI;
    public GameObject titleUI;
    public GameObject minimapUI;
    public GameObject gameUI;
    public GameObject LobbyUI;
    public GameObject LoadingUI;

    GameObject UiObject;
    UiMode mode;

    GameObject loadingObject;

    public GameObject toolTip;

    public UILabel title;
    public UILabel description;

    void Awake()
    {
        // Set in Awake so other scripts can use it from their Start.
        instance = this;
    }

	void Start () 
    {
        toolTip.SetActive(false);
	}

    void Update()
    {

    }

    public UiMode GetUI()
    {
        return mode;
    }

    public void SetLoadingUI()
    {
        // The overlay stays until the next SetUI call destroys it.
        loadingObject = Instantiate(LoadingUI) as GameObject;
        GameObject cameraObject = transform.FindChild("Camera").gameObject;
        loadingObject.transform.parent = cameraObject.transform;
        loadingObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        loadingObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
    }

    public void SetUI(UiMode _mode)
    {
        if (UiObject != null)
        {
            Destroy(UiObject);
        }
        if (loadingObject != null)
        {
            Destroy(loadingObject);
        }

        // Exactly one of these five cases is expected to match, because the lines below use
        // UiObject as the new screen.
        if (_mode == UiMode.UM_INTRO)
        {
            UiObject = Instantiate(introUI) as GameObject;
        }
        if (_mode == UiMode.UM_TITLE)
        {
            UiObject = Instantiate(titleUI) as GameObject;
        }
        if (_mode == UiMode.UM_MINIMAP)
        {
            UiObject = Instantiate(minimapUI) as GameObject;
        }
        if (_mode == UiMode.UM_GAME)
        {
            UiObject = Instantiate(gameUI) as GameObject;
        }
        if (_mode == UiMode.UM_LOBBY)
        {
            UiObject = Instantiate(LobbyUI) as GameObject;
        }

        GameObject cameraObject = transform.FindChild("Camera").gameObject;
        UiObject.transform.parent = cameraObject.transform;
        UiObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        UiObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        mode = _mode;
    }

}
