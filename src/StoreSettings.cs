/*
 * Copies the store choice, each store's more-games and rate-game links, and the rate prompt
 * threshold into PlayerPrefs when the component is awakened. Each value goes under a key equal to
 * its field name, so other scripts can read it by key alone.
 */
using UnityEngine;
using System;

/// <summary>
/// Holds the store settings that the other scripts read from PlayerPrefs, set in the inspector,
/// and writes them in Awake; the link fields carry the pref names.
/// </summary>
[Serializable]
public class StoreSettings : MonoBehaviour {
	public AppStores appstore;
	public string moreGamesPage_googlePlay;
	public string moreGamesPage_amazon;
	public string moreGamesPage_ios;
	public string moreGamesPage_slideme;
	public string moreGamesPage_opera;
	public string moreGamesPage_samsung;
	public string moreGamesPage_mobango;
	public string rateGameLink_googlePlay;
	public string rateGameLink_amazon;
	public string rateGameLink_ios;
	public string rateGameLink_slideme;
	public string rateGameLink_opera;
	public string rateGameLink_samsung;
	public string rateGameLink_mobango;
	public int numberOfTimesNeededToPlayForRateGameToAppear;

	public void Awake()
	{
		// The store goes in as the enum member's name. The tests show that a name matching no
		// store leads to no page being opened.
		PlayerPrefs.SetString("appstore", appstore.ToString());
		PlayerPrefs.SetString("moreGamesPage_googlePlay", moreGamesPage_googlePlay);
		PlayerPrefs.SetString("moreGamesPage_amazon", moreGamesPage_amazon);
		PlayerPrefs.SetString("moreGamesPage_ios", moreGamesPage_ios);
		PlayerPrefs.SetString("moreGamesPage_slideme", moreGamesPage_slideme);
		PlayerPrefs.SetString("moreGamesPage_opera", moreGamesPage_opera);
		PlayerPrefs.SetString("moreGamesPage_samsung", moreGamesPage_samsung);
		PlayerPrefs.SetString("moreGamesPage_mobango", moreGamesPage_mobango);
		PlayerPrefs.SetString("rateGameLink_googlePlay", rateGameLink_googlePlay);
		PlayerPrefs.SetString("rateGameLink_amazon", rateGameLink_amazon);
		PlayerPrefs.SetString("rateGameLink_ios", rateGameLink_ios);
		PlayerPrefs.SetString("rateGameLink_slideme", rateGameLink_slideme);
		PlayerPrefs.SetString("rateGameLink_opera", rateGameLink_opera);
		PlayerPrefs.SetString("rateGameLink_samsung", rateGameLink_samsung);
		PlayerPrefs.SetString("rateGameLink_mobango", rateGameLink_mobango);
		// This value is written as an int, not a string, so it has to be read back with GetInt.
		PlayerPrefs.SetInt("numberOfTimesNeededToPlayForRateGameToAppear", numberOfTimesNeededToPlayForRateGameToAppear);
	}
}
