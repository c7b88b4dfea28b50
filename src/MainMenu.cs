/*
 * Sets frame rate and fullscreen resolution, shows the saved best score and an interstitial ad;
 * its buttons load scene 1 or open the store page.
 */
using UnityEngine;
using UnityEngine.UI;
using ChartboostSDK;

public class MainMenu : MonoBehaviour {
	public Text best;
	// Use this for initialization
	void Start () {
		Application.targetFrameRate = 60;
		Screen.SetResolution(1280,800,true);
		// The "best" key is written by Stats.Reload; when it is absent this shows 0.
		best.text = " Your  best:  " + PlayerPrefs.GetInt("best").ToString();
		Chartboost.showInterstitial( CBLocation.MainMenu );
	}
	
	public void StartGame(){
		Application.LoadLevel(1);
	}

	public void Rate(){
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.PrisaTo.NecroDefence");
	}
}
