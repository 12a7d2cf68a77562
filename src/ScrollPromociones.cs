/*
 * Sizes the promotions panel from the screen's aspect ratio at startup. Every frame after that, it
 * clamps the scroll content's top offset between zero and a computed maximum, and stops the
 * ScrollRect's inertia whenever it hits either bound.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollPromociones : MonoBehaviour {

	public GameObject PanelPromociones;
	public GameObject ScrollPromocion;
	public GameObject panel;

	private int numVideos;
	private float maxScroll;


	void Start () {
		float total;

		// Long side over short side, so the ratio is the same in portrait and landscape. For
		// 1920x1080 it is about 1.778, which gives total about 2.187, anchorMin.y about -1.269 and
		// maxScroll about 1.238 × 1920 ≈ 2378.
		float aspectRatio = (float) Mathf.Max (Screen.height, Screen.width) / Mathf.Min (Screen.height, Screen.width);  

		total = 3.887877f / aspectRatio;

		Debug.Log ("TOTAL: " + total + "RAtio: " + Mathf.Max (Screen.height, Screen.width) / Mathf.Min (Screen.height, Screen.width));
		float porcentajeReal = total - 0.9484f;
		panel.GetComponent<RectTransform>().anchorMin = new Vector2 (0, (0.9184f) - (total));
		panel.GetComponent<RectTransform>().anchorMax = new Vector2 (1, 0.9184f);
		panel.GetComponent<RectTransform>().offsetMax = new Vector2(0,0);
		panel.GetComponent<RectTransform>().offsetMin = new Vector2(0 , 0);


		maxScroll =  porcentajeReal * Mathf.Max(Screen.height, Screen.width) ;
	}
			
	
	// Update is called once per frame
	void Update () {
		if (ScrollPromocion.GetComponent<RectTransform> ().offsetMax.y <= 0.0f) {
			PanelPromociones.GetComponent<ScrollRect> ().velocity = new Vector2 (0.0f, 0.0f);
			ScrollPromocion.GetComponent<RectTransform> ().offsetMax = new Vector2(0f,0f);
			ScrollPromocion.GetComponent<RectTransform> ().offsetMin = new Vector2(0f,0f);

		} else if (ScrollPromocion.GetComponent<RectTransform> ().offsetMax.y >= maxScroll) {
			PanelPromociones.GetComponent<ScrollRect> ().velocity = new Vector2 (0.0f, 0.0f);
			ScrollPromocion.GetComponent<RectTransform> ().offsetMax = new Vector2(0,maxScroll);
			ScrollPromocion.GetComponent<RectTransform> ().offsetMin = new Vector2(0,maxScroll);
		}
	}
}
