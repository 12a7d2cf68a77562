/*
 * Switches a group of UI panels between an open and a collapsed layout. activatePanel shows four
 * panels and stretches PanelV3 and PanelH3 over their whole parent. desactivatePanel hides the
 * same four panels and shrinks PanelV3 and PanelH3 down to a single anchor point. Both methods
 * clear the static ControllerInterfaceAR.blockScreen flag.
 */
using UnityEngine;

public class activateObjetoInterfaz : MonoBehaviour {
    public GameObject Panel;
    public GameObject Panel2;
    public GameObject PanelH;
    public GameObject PanelH2;
    public GameObject PanelV3;
    public GameObject PanelH3;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void activatePanel()
    {
        Panel.SetActive(true);
        Panel2.SetActive(true);
        PanelH.SetActive(true);
        PanelH2.SetActive(true);

        // Anchors at (0,0) and (1,1) with zero offsets make the rect exactly fill its parent at
        // any screen size.
        PanelV3.GetComponent<RectTransform>().anchorMin = new Vector2(0,0);
        PanelV3.GetComponent<RectTransform>().anchorMax = new Vector2(1, 1);
        PanelV3.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        PanelV3.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);

        PanelH3.GetComponent<RectTransform>().anchorMin = new Vector2(0, 0);
        PanelH3.GetComponent<RectTransform>().anchorMax = new Vector2(1, 1);
        PanelH3.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        PanelH3.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);

        ControllerInterfaceAR.blockScreen = false;
    }
    public void desactivatePanel()
    {
        Panel.SetActive(false);
        Panel2.SetActive(false);
        PanelH.SetActive(false);
        PanelH2.SetActive(false);

        // Equal anchorMin and anchorMax with zero offsets collapse the rect to zero size at that
        // single point of the parent.
        PanelV3.GetComponent<RectTransform>().anchorMin = new Vector2(0.89969f, 0.034f);
        PanelV3.GetComponent<RectTransform>().anchorMax = new Vector2(0.89969f, 0.034f);
        PanelV3.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        PanelV3.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);

        PanelH3.GetComponent<RectTransform>().anchorMin = new Vector2(0.89969f,0.034f);
        PanelH3.GetComponent<RectTransform>().anchorMax = new Vector2(0.89969f, 0.034f);
        PanelH3.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        PanelH3.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);

        // The flag is cleared on both paths, so opening and collapsing leave the screen unblocked.
        ControllerInterfaceAR.blockScreen = false;
    }
}
