/*
 * Runs the store screen that turns finished rewarded videos into coins. Each of three pack buttons
 * plays a Unity Ads video if one is ready, and otherwise falls back to Vungle. A finished Unity
 * video raises that pack's saved counter in Preferences, and reaching the pack's target pays its
 * coins and resets the counter to 0. A fourth button pays a flat 50 coins per finished video. On
 * the Vungle path this class pays nothing and only sets fields on InitializeVungle. Update redraws
 * the counters and balance every frame.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.Advertisements;




public class StoreSelection : MonoBehaviour {
	/// <summary>
	/// Target number of finished videos per pack, with indexes 0 to 2 for packs 1 to 3. The array
	/// needs at least three entries, or Update throws IndexOutOfRangeException.
	/// </summary>
	public int[] Videos;
	/// <summary>
	/// Coins paid when the pack at the same index reaches its target in Videos.
	/// </summary>
	public int[] Coins;
	public Text pack1;
	public Text pack2;
	public Text pack3;
	public Text coinsText;
	public GameObject StorePanel;
	public GameObject MainMenu;

	// Use this for initialization
	void Start () {
		coinsText.text = ""+ Preferences.Instance.Coins;
	}
	
	// Update is called once per frame
	void Update () {
		// Shows progress as count over target, so 2 of 5 videos reads "2/5".
		pack1.text = Preferences.Instance.FirstPack + "/" + Videos[0];
		pack2.text = Preferences.Instance.SecondPack + "/" + Videos[1];
		pack3.text = Preferences.Instance.ThirdPack + "/" + Videos[2];
		coinsText.text = ""+ Preferences.Instance.Coins;
	}


	public void BackBtn(){
		StorePanel.SetActive (false);
		MainMenu.SetActive (true);
	}


	//////////// Rewarded Videos Free Coins ///////////
	#region Rewarded Video Coins
	public void FirstPackVideo(){
		// If neither network has a video ready, the tap does nothing.
		if (Advertisement.IsReady("rewardedVideo"))
		{
			var options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show("rewardedVideo", options);
			Debug.Log("Call 1");
		}
		else if(Vungle.isAdvertAvailable()){
			Vungle.playAd(true, "TestTag",6);
			// Each button stores a different value here (5, 6, 7 or 8) next to rewardedAd. Nothing
			// in this class reads them back.
			InitializeVungle.rewardedAd = true;
			InitializeVungle.value = 5;
		}
	}
	/// <summary>
	/// Only Finished adds progress. Skipped and Failed only log, so the counter stays unchanged.
	/// </summary>
	private void HandleShowResult(ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			Debug.Log("The ad was successfully shown.");

			Debug.Log("Call 2");
			SuccessFirstPackVideo();
			break;
		case ShowResult.Skipped:
			Debug.Log("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError("The ad failed to be shown.");
			break;
		}
	}
	
	
	public void SuccessFirstPackVideo(){
		// The compound assignment runs the getter and then the setter, so the step is saved at
		// once. With Videos[0] = 3 and a stored 2, this makes 3, the test matches, Coins[0] is
		// added and the counter drops to 0, which is three saves in all.
		Preferences.Instance.FirstPack += 1;
		
		// Tests for equality, so the payout fires only on the step that lands exactly on the
		// target.
		if(Preferences.Instance.FirstPack == Videos[0]){
			Preferences.Instance.Coins += Coins[0];
			Preferences.Instance.FirstPack = 0;
		}
	}
	public void SecondPackVideo(){
		if (Advertisement.IsReady("rewardedVideo"))
		{
			var options = new ShowOptions { resultCallback = HandleShowResult2 };
			Advertisement.Show("rewardedVideo", options);
			Debug.Log("Call 1");
		}
		else if(Vungle.isAdvertAvailable()){
			Vungle.playAd(true, "TestTag",6);
			InitializeVungle.rewardedAd = true;
			InitializeVungle.value = 6;
		}
	}
	private void HandleShowResult2(ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			Debug.Log("The ad was successfully shown.");

			Debug.Log("Call 2");
			SuccessSecondPackVideo();
			break;
		case ShowResult.Skipped:
			Debug.Log("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError("The ad failed to be shown.");
			break;
		}
	}
	/// <summary>
	/// Follows the same cycle as SuccessFirstPackVideo, using index 1 of Videos and Coins and the
	/// SecondPack counter.
	/// </summary>
	public void SuccessSecondPackVideo(){
		Preferences.Instance.SecondPack += 1;

		if(Preferences.Instance.SecondPack == Videos[1]){
			Preferences.Instance.Coins += Coins[1];
			Preferences.Instance.SecondPack = 0;
		}
	}
	public void ThirdPackVideo(){
		if (Advertisement.IsReady("rewardedVideo"))
		{
			var options = new ShowOptions { resultCallback = HandleShowResult3 };
			Advertisement.Show("rewardedVideo", options);
			Debug.Log("Call 1");
		}
		else if(Vungle.isAdvertAvailable()){
			Vungle.playAd(true, "TestTag",6);
			InitializeVungle.rewardedAd = true;
			InitializeVungle.value = 7;
		}
	}
	private void HandleShowResult3(ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			Debug.Log("The ad was successfully shown.");

			Debug.Log("Call 2");
			SuccessThirdPackVideo();
			break;
		case ShowResult.Skipped:
			Debug.Log("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError("The ad failed to be shown.");
			break;
		}
	}
	/// <summary>
	/// Follows the same cycle with index 2 and the ThirdPack counter.
	/// </summary>
	public void SuccessThirdPackVideo(){
		Preferences.Instance.ThirdPack += 1;

		if(Preferences.Instance.ThirdPack == Videos[2]){
			Preferences.Instance.Coins += Coins[2];
			Preferences.Instance.ThirdPack = 0;
		}
	}
	#endregion


	//////////// Rewarded Videos Free Coins ///////////
	#region Rewarded Video
	public void BtnRewardedVideo()
	{
		if (Advertisement.IsReady("rewardedVideo"))
		{
			var options = new ShowOptions { resultCallback = HandleShowResult4 };
			Advertisement.Show("rewardedVideo", options);
			Debug.Log("Call 1");
		}else if(Vungle.isAdvertAvailable()){
			Vungle.playAd(true, "TestTag",6);
			InitializeVungle.rewardedAd = true;
			InitializeVungle.value = 8;
		}
	}
	private void HandleShowResult4(ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			Debug.Log("The ad was successfully shown.");

			Debug.Log("Call 2");
			RewardedCoinsSuccess();
			break;
		case ShowResult.Skipped:
			Debug.Log("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError("The ad failed to be shown.");
			break;
		}
	}
	
	/// <summary>
	/// Pays a fixed 50 coins, independent of the Coins array, and the setter saves it immediately.
	/// </summary>
	public void RewardedCoinsSuccess(){
		Debug.Log ("Call 3");
		Preferences.Instance.Coins = Preferences.Instance.Coins + 50;
	}
	#endregion

}
