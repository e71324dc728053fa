using UnityEngine;
using UnityEngine.iOS;

public class AdControl : MonoBehaviour
{
	[HideInInspector]
	public ADBannerView banner;

	void Start() {
		banner = new ADBannerView(ADBannerView.Type.Banner, ADBannerView.Layout.Bottom);
	}

	//Shows the banner only while the player has ads on
	public void showAd() {
		banner.visible = PlayerPrefs.GetInt("ads") == 1;
	}

	public void hideAd() {
		banner.visible = false;
	}
}
