using UnityEngine;

public class CallAds : MonoBehaviour {

	// Use this for initialization
void Start () {
// Starts AdMob and places a smart-sized banner at top centre.
AdMobAndroid.init("YOUR_ADMOB_BANNER_ID");
AdMobAndroid.createBanner(AdMobAndroidAd.SMART_BANNER, AdMobAdPlacement.TOP_CENTER);
}


  // Update is called once per frame
void Update () {

}
}
