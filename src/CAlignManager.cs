/*
 * Places this object's local position at the centre or an edge of an orthographic camera's view,
 * chosen separately for each axis. Start reads the camera's orthographicSize and the screen size,
 * then SetAlign turns the two enums into an x and y offset. Update repeats that each frame only
 * when realTimeUpdate is on.
 */
using UnityEngine;

public class CAlignManager : MonoBehaviour {

    public Camera cam;
    float camSize;

    public AlignHor alignHorizontal;
    public AlignVer alignVertical;
    public bool realTimeUpdate;

    float height;
    float width;
    /// <summary>
    /// Screen size is read once in Start. Update rereads it only when realTimeUpdate is set.
    /// </summary>
    float screenWidth;
    float screenHeight;
	
	void Start () 
    {
        if (cam == null)
        {
            // Runs only when no camera was assigned in the Inspector, and looks up a GameObject
            // named "Main Camera".
            cam = GameObject.Find("Main Camera").GetComponent<Camera>();
        }

        camSize = cam.orthographicSize;
        screenWidth = Screen.width;
        screenHeight = Screen.height;
        SetAlign();
	}

    void Update()
    {
        if (realTimeUpdate == true)
        {
            screenWidth = Screen.width;
            screenHeight = Screen.height;
            SetAlign();
        }
    }

    void SetAlign()
    {
        // Horizontal
        if (alignHorizontal == AlignHor.AH_CENTER)
            width = 0.0f;
        if (alignHorizontal == AlignHor.AH_LEFT)
            width = -(camSize / screenHeight * screenWidth);
        if (alignHorizontal == AlignHor.AH_RIGHT)
            width = (camSize / screenHeight * screenWidth);

        // Vertical
        if (alignVertical == AlignVer.AV_CENTER)
            height = 0.0f;
        if(alignVertical == AlignVer.AV_TOP)
            height = camSize;
        if(alignVertical == AlignVer.AV_BOTTOM)
            height = -camSize;


        Vector3 targetVec = new Vector3(width, height, 0.0f);
        gameObject.transform.localPosition = targetVec;        
    }
}
