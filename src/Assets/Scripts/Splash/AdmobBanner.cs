/*
 * Splash screen that tries to show a child-directed interstitial ad before loading the Lobby
 * scene. Start judges reachability from the network type, rejecting carrier data, then starts a
 * ping. Update polls that ping for up to 2 seconds and, once internet is confirmed, requests the
 * ad once. A loaded ad is shown at once; failure to load or closing the ad destroys it and moves
 * on. Update also moves on after maxWaitTime, or after the noInternetWaitPercentage fraction of it
 * while internet is unconfirmed.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using GoogleMobileAds.Api;

public class AdmobBanner : MonoBehaviour
{
	[System.Serializable]
	public struct Platforms
	{
		public string android;
		public string ios;
	};

	private string myAdUnitId
	{
		get{return adUnitId.android;}
	}

	[SerializeField]
	private Platforms adUnitId;

	public float maxWaitTime = 8f;

	public float noInternetWaitPercentage = 0.5f;

	[SerializeField]
	private Image splash;

	private bool isInternetAvailable;

	private float skipTime = 8f;

	private float timer;

	private const bool allowCarrierDataNetwork = false;

	private const string pingAddress = "8.8.8.8";

	private const float waitingTime = 2.0f;

	private Ping ping;

	private float pingStartTime;

	private bool bannerCalled;

	private InterstitialAd ad;

	public void Start()
	{
		CheckInternetStart();
	}

	public void Update()
	{
		CheckInternetUpdate();

		// Wait For Timer or Ready Input
		timer+=Time.deltaTime;
		if(timer >= maxWaitTime)
		{
			MoveOn();
		}

		// With the defaults 8 and 0.5, the scene changes after 4 seconds unless internet is
		// confirmed; since isInternetAvailable starts false, this also covers a ping still
		// pending.
		if(!isInternetAvailable && timer >= maxWaitTime*noInternetWaitPercentage)
		{
			MoveOn();
		}

		// bannerCalled is set first in CreateAndLoadBanner, so the ad is requested only once.
		if(isInternetAvailable && !bannerCalled)
		{
			CreateAndLoadBanner();
		}
	}

	public void CheckInternetStart()
	{
		bool reachable;
		switch(Application.internetReachability)
		{
			case NetworkReachability.ReachableViaLocalAreaNetwork:
				reachable = true;
			break;

			case NetworkReachability.ReachableViaCarrierDataNetwork:

				reachable = allowCarrierDataNetwork;

			break;

			default:
			{
				reachable = false;
			}
			break;
		}
		
		if(!reachable)
		{
			Debug.Log("No Internet :(");
			isInternetAvailable = false;
		}
		else
		{
			ping = new Ping(pingAddress);
			pingStartTime = Time.time;
		}
	}

	public void CheckInternetUpdate()
	{
		if(ping != null)
		{
			// The ping is dropped unless it is still pending inside the 2-second window; a
			// finished ping with a negative time counts as no internet.
			bool stopCheck = true;
			
			if(ping.isDone)
			{
				if(ping.time >= 0)
				{
					Debug.Log("Internet is available! ;)");
					isInternetAvailable = true;					
				}
				else
				{
					Debug.Log("No Internet :(");
					isInternetAvailable = false;
				}
			}
			else if(Time.time - pingStartTime < waitingTime)
			{
				stopCheck = false;
			}
			else
			{
				Debug.Log("No Internet :(");
				isInternetAvailable = false;
			}
			
			if(stopCheck)
			{
				ping = null;
			}
		}
	}

	private void CreateAndLoadBanner()
	{
		bannerCalled = true;
		// Create an interstitial.
		ad = new InterstitialAd(myAdUnitId);
		// Register for ad events.
		ad.OnAdLoaded += this.OnAdLoaded;
		ad.OnAdFailedToLoad += this.OnAdFailedToLoad;
		ad.OnAdOpening += this.OnAdOpened;
		ad.OnAdLeavingApplication += this.OnAdLeftApplication;
		ad.OnAdClosed += this.OnAdClosed;
		// Load an interstitial ad.
		
		AdRequest.Builder  requestBuilder = new AdRequest.Builder();
		
		AdRequest request = requestBuilder
			.TagForChildDirectedTreatment(true)
				.Build ();
		
		
		ad.LoadAd(request);
	}

	/// <summary>
	/// Expects ad to exist; here it is reached only from the ad's own event handlers.
	/// </summary>
	public void DestroyAndMove()
	{
		ad.Destroy();
		MoveOn();
	}

	public void MoveOn()
	{
		Application.LoadLevel ("Lobby");
	}

	public void OnAdLoaded(object sender, EventArgs args)
	{
		ad.Show();
	}
	
	public void OnAdFailedToLoad(object sender, EventArgs args)
	{
		DestroyAndMove();
	}
	
	public void OnAdOpened(object sender, EventArgs args)
	{
		splash.enabled = false;
	}
	
	public void OnAdLeftApplication(object sender, EventArgs args)
	{
	}
	
	public void OnAdClosed(object sender, EventArgs args)
	{
		DestroyAndMove();
	}
}
