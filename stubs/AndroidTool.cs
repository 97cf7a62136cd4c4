// Stand-in for the Android bridge to the ad, privacy-page and customer-service SDKs: it prints what it
// stands for, counts a rewarded video as watched and calls its callback at the next frame, as the video ends
// after the click, and quits the application.
using UnityEngine;

public enum AndroidToolEnum
{
	VideoClick
}

public class AndroidTool
{
	public static AndroidTool single = new AndroidTool();

	public delegate void AdCallBack();

	public void Ad2Func() => Debug.Log("AndroidTool: interstitial ad");

	public void CallAdEvent(AndroidToolEnum adEvent, AdCallBack callBack)
	{
		Debug.Log("AndroidTool: rewarded video " + adEvent + " watched");
		Engine.NextFrame(() => callBack());
	}

	public void YinSiButton() => Debug.Log("AndroidTool: privacy page");

	public void KeFu() => Debug.Log("AndroidTool: customer service");

	public void QuitGame()
	{
		Debug.Log("AndroidTool: quit");
		Application.Quit();
	}
}
