// Stand-ins for the outside ad and billing plug-ins, which are services this project cannot have.
// The host puts Ads on ChartboostPersistentObject and Billing on IAPPersistentObject; the scripts
// reach them by BroadcastMessage.
using UnityEngine;

public class Ads : MonoBehaviour
{
	public void ShowChartboostAd_invoked()
	{
		Debug.Log("ad shown");
	}
}

/// <summary>Answers unpaid: no purchase goes through unless a test's own call sets approves.</summary>
public class Billing : MonoBehaviour
{
	public bool approves;

	public void TryToPurchaseProduct(string product)
	{
		if (!approves)
		{
			Debug.Log("purchase of " + product + " refused");
			return;
		}
		Debug.Log("purchase of " + product + " approved");
		PlayerPrefs.SetInt("playerMadeAPurchase", 1);
	}
}
