/*
 * Runs the game's ads and tip prompts. Awake picks Spanish or English texts, starts the ad
 * services, subscribes to interstitial events and loads an interstitial. Each call to Anuncio
 * bumps a stored round counter and decides whether to show an interstitial, offer a rewarded video
 * through a native dialog, or count down an ad-free period. Saying yes in the dialog shows a Unity
 * Ads video, and a finished video sets that ad-free period. All of this is skipped once the
 * "pay.tip" product is owned.
 */
using UnityEngine;


public class AdsController : MonoBehaviour {

	string l; // storing the local language
	/// <summary>
	/// Set only by HandleOnInterstitialLoadFail and never cleared here. From then on, every round
	/// that would show an interstitial opens the rewarded-video dialog instead.
	/// </summary>
	bool failAdmob = false; 
	/// <summary>
	/// Guards MostrarDialog. Nothing here sets it back to false, so that method opens at most one
	/// dialog per component lifetime.
	/// </summary>
	bool Mostrado;

	string BuyTitle = "DONACIÓN";
	string TipTitle = "TU PUEDES SER MI HÉROE";
	string AdsTitle = "NO MAS PUBLICIDAD";
	string TipText = "Siempre estoy tratando de hacer su experiencia tan buena como sea posible. Pero esto cuesta tiempo y dinero. Si te gusta este juego, por favor deja una donación para el desarrollador y eliminaremos los anuncios como agradecimiento. Monto: $1 USD";
	string AdsText = "¿Quieres desactivar la publicidad durante 10 partidas?";
	string Error1 = "No se pudo conectar con la tienda";
	string Error2 = "Gracias por apoyarme";
	string Error3 = "La compra falló";

	void Awake(){


		UnityEngine.Advertisements.Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID");

		// The system language enum name is compared, so any language other than Spanish gets the
		// English strings below.
		l = Application.systemLanguage.ToString();
		if(l != "Spanish"){

			BuyTitle = "DONATION";
			TipTitle = "BE A HERO";
			AdsTitle = "NO MORE ADS";
			TipText = "I am always trying to make your experience as good as possible. But this costs time and money. If you like this game please leave a tip for the developer and we will remove ads as appreciation. Amount: $1 USD";
			AdsText = "Do you want to disable advertising for 10 rounds?";
			Error1 = "Failed to connect with the store";
			Error2 = "Thanks for your support";
			Error3 = "Purchase Failed";
		}

		UM_AdManager.Init();
		
		//subscribe for ad events
		UM_AdManager.OnInterstitialLoadFail +=HandleOnInterstitialLoadFail;
		UM_AdManager.OnInterstitialClosed += HandleOnInterstitialClosed;
		
		UM_AdManager.LoadInterstitialAd();

	}

	/// <summary>
	/// The ad manager events are static, so a destroyed controller must unsubscribe or its handlers
	/// would still be called.
	/// </summary>
	void OnDestroy(){
		UM_AdManager.OnInterstitialLoadFail -= HandleOnInterstitialLoadFail;
		UM_AdManager.OnInterstitialClosed -= HandleOnInterstitialClosed;
	}
	public void Anuncio () {
		// The counter is incremented and saved before the purchase check, so it keeps counting for
		// buyers too.
		ZDatabase.WriteEnc("ADS", ZDatabase.ReadEncInt("ADS", 0) + 1);
		int CountedAds = ZDatabase.ReadEncInt("ADS", 0);
		int Temporal = ZDatabase.ReadEncInt("ADSTemporal", 0);
		bool IsPurchased = UM_InAppPurchaseManager.Client.IsProductPurchased("pay.tip");

		// With no ad-free rounds left (Temporal 0), count 3 shows an interstitial. Count 5 resets
		// the counter and offers the video dialog. With Temporal above 0, count 5 only resets the
		// counter, and any other count uses up one ad-free round. Example: Temporal 15 at count 2
		// leaves Temporal 14.
		if(!IsPurchased){
			if (CountedAds == 3 && Temporal == 0 ) {
				if(failAdmob == false){
					UM_AdManager.ShowInterstitialAd();

				} else{
					MobileNativeDialog dialog = new MobileNativeDialog(AdsTitle, AdsText);
					dialog.OnComplete += OnDialogClose;
				}

				
			} else if(CountedAds == 5 && Temporal == 0){
				ZDatabase.WriteEnc("ADS", 0);
				MobileNativeDialog dialog = new MobileNativeDialog(AdsTitle, AdsText);
				dialog.OnComplete += OnDialogClose;
			} 
			
			if(CountedAds == 6 && Temporal == 0){
				if(failAdmob == false){
					UM_AdManager.ShowInterstitialAd();

				} else{
					MobileNativeDialog dialog = new MobileNativeDialog(AdsTitle, AdsText);
					dialog.OnComplete += OnDialogClose;
				}

				
			} else if(CountedAds == 5 && Temporal > 0){
				
				ZDatabase.WriteEnc("ADS", 0);
				
			} else if (Temporal > 0){
				
				ZDatabase.WriteEnc("ADSTemporal", ZDatabase.ReadEncInt("ADSTemporal", 0) - 1); 
				
			}
			

		}


	}

	/// <summary>
	/// If no Unity Ads video is ready, nothing is shown and the dialog's yes is dropped without
	/// feedback.
	/// </summary>
	private void MostrarADS(){
		if (UnityEngine.Advertisements.Advertisement.IsReady()) {
			UnityEngine.Advertisements.ShowOptions options = new UnityEngine.Advertisements.ShowOptions {
				resultCallback = HandleShowResult
			};
			UnityEngine.Advertisements.Advertisement.Show(options);
			return;
		}


	}

	private void MostrarDialog(string t, string m){
		if(Mostrado == false){
			Mostrado = true;
			MobileNativeDialog dialog = new MobileNativeDialog(t, m);
			dialog.OnComplete += OnDialogClose;
		}
	}

	void OnDialogClose (MNDialogResult result) {
		switch(result) {
		case MNDialogResult.YES:
			MostrarADS();

			break;
		case MNDialogResult.NO:
			Debug.Log("NO");
			break;
		}
	}

	/// <summary>
	/// Only a fully watched video grants rewards: 15 ad-free calls to Anuncio. Skipped or failed
	/// results change nothing.
	/// </summary>
	void HandleShowResult (UnityEngine.Advertisements.ShowResult result) {
		switch (result)
		{
		case UnityEngine.Advertisements.ShowResult.Finished:
			ZDatabase.WriteEnc("ADSTemporal", 15);
			break;
		case UnityEngine.Advertisements.ShowResult.Skipped:
			break;
		case UnityEngine.Advertisements.ShowResult.Failed:
			break;
		}
	}
	void HandleOnInterstitialClosed() {

		UM_AdManager.ResetActions();
	}
	void HandleOnInterstitialLoadFail() {
		failAdmob = true;
	}
}
