/*
 * Fades a white image in, then after showLogoDelay seconds fades it out and loads nextLevelName.
 */
using UnityEngine;

public class ScreenFader : MonoBehaviour {
	public string nextLevelName;
	
	private UnityEngine.UI.Image image;
	private Color32 colorTransparent = new Color32(255,255,255,0);  
	private Color32 colorOpaque = new Color32(255,255,255,255);

	public float fadeSpeed = 1.5f;
	public float showLogoDelay = 5;

	bool up = true;

	// Use this for initialization
	void Awake () {
		image = GetComponent<UnityEngine.UI.Image>();

		image.color = colorTransparent;

		Invoke("ShowLogo",showLogoDelay);
	}

	void ShowLogo(){
		up = false;
	}

	// Update is called once per frame
	void Update () {
		if(up){
			// Each frame closes a fixed fraction of the remaining gap, so the color eases in and
			// never lands exactly on its target.
			image.color = Color32.Lerp(image.color, colorOpaque, fadeSpeed * Time.deltaTime);
		}else{
			image.color = Color32.Lerp (image.color, colorTransparent, fadeSpeed * Time.deltaTime);

			// That is why an alpha threshold of 0.01 is used; with an empty name the image just
			// stays faded out.
			if(image.color.a <= 0.01f && nextLevelName != null && !nextLevelName.Equals(string.Empty)){
				Application.LoadLevel(nextLevelName);
			}
		}

	
	}
}
