// Stand-ins for the game services, ads, billing and native dialogs of the Ultimate Mobile and
// Mobile Native packages (SA.Common.Pattern.Singleton, UM_GameServiceManager, UM_AdManager,
// UM_InAppPurchaseManager, MobileNativeDialog, MNDialogResult): plain services that print what they
// are asked. Billing answers unpaid; a dialog waits for the player's answer.
using System;
using System.Collections.Generic;

namespace SA.Common.Pattern
{
	public abstract class Singleton<T> where T : Singleton<T>, new()
	{
		static T instance;
		public static T Instance { get { return instance ?? (instance = new T()); } }
	}
}

public class UM_GameServiceManager : SA.Common.Pattern.Singleton<UM_GameServiceManager>
{
	public readonly List<string> unlockedAchievements = new List<string>();
	public readonly Dictionary<string, long> submittedScores = new Dictionary<string, long>();

	public void Connect() { Console.WriteLine("[game service] connected"); }
	public void ShowAchievementsUI() { Console.WriteLine("[game service] achievements screen"); }
	public void ShowLeaderBoardsUI() { Console.WriteLine("[game service] leaderboards screen"); }

	public void UnlockAchievement(string id)
	{
		unlockedAchievements.Add(id);
		Console.WriteLine("[game service] achievement unlocked: " + id);
	}

	public void SubmitScore(string leaderboardId, long score)
	{
		submittedScores[leaderboardId] = score;
		Console.WriteLine("[game service] score " + score + " submitted to " + leaderboardId);
	}
}

public static class UM_AdManager
{
	/// <summary>Set by a test to make the interstitial fail to load.</summary>
	public static bool interstitialLoadFails;
	public static event Action OnInterstitialLoadFail;
	public static event Action OnInterstitialClosed;

	public static void Init() { }

	public static void LoadInterstitialAd()
	{
		if (interstitialLoadFails && OnInterstitialLoadFail != null) OnInterstitialLoadFail();
	}

	public static void ShowInterstitialAd()
	{
		Console.WriteLine("[ad] interstitial shown, then closed");
		if (OnInterstitialClosed != null) OnInterstitialClosed();
	}

	public static void ResetActions()
	{
		OnInterstitialLoadFail = null;
		OnInterstitialClosed = null;
	}
}

public class UM_BillingClient
{
	readonly HashSet<string> purchased = new HashSet<string>();
	public bool IsProductPurchased(string id) { return purchased.Contains(id); }
	/// <summary>Only a test's own call marks a product bought.</summary>
	public void MarkPurchased(string id) { purchased.Add(id); }
}

public static class UM_InAppPurchaseManager
{
	public static readonly UM_BillingClient Client = new UM_BillingClient();
}

public enum MNDialogResult { YES, NO }

public class MobileNativeDialog
{
	/// <summary>The dialog on screen, waiting for the player's answer.</summary>
	public static MobileNativeDialog current;
	public event Action<MNDialogResult> OnComplete;

	public MobileNativeDialog(string title, string message)
	{
		current = this;
		Console.WriteLine("[dialog] " + title + ": " + message + " (answer yes/no)");
	}

	public void Answer(MNDialogResult result)
	{
		current = null;
		if (OnComplete != null) OnComplete(result);
	}
}
