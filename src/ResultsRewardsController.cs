/*
 * Runs the results screen: it shows the player's token count, installs upgrades, and stores or
 * hands on the Facebook score. It also drives sharing. At Start it subscribes to token changes and
 * score updates and pushes the current count into the view at once. A share click waits for the
 * share animation, then builds a localized message with the race time. The message goes to a
 * Facebook screenshot share on TV and to the native share sheet elsewhere. m_isSharing lets either
 * the plug-in callback or an app resume finish the share, and then the in-game UI gets
 * "_call_results_after_share".
 */
using System;
using System.Collections;
using UnityEngine;
using VoxelBusters.NativePlugins;
using VoxelBusters.Utility;
using com.branevia.retroracers.model.item.game.upgrade;
using com.branevia.retroracers.model.item.player.upgrade;

public class ResultsRewardsController : BaseController
{
	/// <summary>
	/// Rolled once in Start with a 30% chance; the share balloon also needs the player to have
	/// finished first.
	/// </summary>
	private bool m_balloonVisibility;
	/// <summary>
	/// Set when a share starts and cleared by the first completion path that runs.
	/// </summary>
	private bool m_isSharing;

	protected override string m_path
	{
		get { return "ResultsAndRewards"; }
	}

	protected new ResultsRewardsView m_view
	{
		get { return base.m_view as ResultsRewardsView; }
	}

	protected override void Start()
	{
		base.Start();

		UserProfilePersistence.Instance.OnNumberOfTokensChange += HandleTokensChange;
		// A score update only asks for a token refresh, which comes back through
		// HandleTokensChange.
		m_view.RewardsComponent.OnUpdatePlayerScore += HandleUpdatePlayerScore;

		// Shows the count held now without waiting for a change event.
		HandleTokensChange(UserProfilePersistence.Instance.UserProfile.NumberOfTokens);

		// Random.value lies in [0,1], so comparing with <= 0.3 passes about 30% of the time.
		UnityEngine.Random.seed = Time.frameCount;
		m_balloonVisibility = UnityEngine.Random.value <= 0.3f;
	}

	private void HandleUpdatePlayerScore()
	{
		UserProfilePersistence.Instance.NotifyNumberOfTokensRefresh();
	}

	private void HandleTokensChange(int p_numberOfTokens)
	{
		m_view.SetNumberOfTokens(p_numberOfTokens);
	}

	internal void OnFacebookClick()
	{
		FacebookManager.Instance.LoginToFacebook();
	}

	protected void OnDestroy()
	{
		// Removes the handler added in Start so later token changes don't reach this destroyed
		// controller's view.
		UserProfilePersistence.Instance.OnNumberOfTokensChange -= HandleTokensChange;
	}

	internal void OnInstallClick(Upgrade p_upgrade)
	{
		PlayerUpgrade playerUpgrade = new PlayerUpgrade(p_upgrade);
		// The upgrade is added to the profile before telemetry and the social event are sent for
		// its item id.
		UserProfilePersistence.Instance.AddPlayerUpgradeToUserProfile(playerUpgrade, true);

		TelemetryManager.DispatchUpgradeUnlocked(playerUpgrade.ItemId);
		SocialManager.Instance.ReportEvent(EventsDataHolder.GetInstalledUpgradeEventID(p_upgrade.ItemId), 1u);
	}

	internal void StoreFacebookScore(double p_seconds)
	{
		if (FacebookManager.Instance.IsLoggedIn)
		{
			FacebookManager.Instance.SetScore(gameObject, p_seconds);
		}
		else
		{
			// Without a Facebook login the score is given to the view instead.
			m_view.StoreFacebookScore(p_seconds);
		}
	}

	public void OnShareClick(Animation p_animation)
	{
		m_view.SetShareBaloonVisibility(RRApplication.Instance.Game.EndPlayerPosition == 1 && m_balloonVisibility);

		// Cancels a share still waiting from an earlier click, so repeated clicks lead to one
		// share.
		StopAllCoroutines();
		StartCoroutine(ShareAfterAnimation(p_animation, "share_in"));
	}

	private IEnumerator ShareAfterAnimation(Animation p_animation, string p_animationName)
	{
		// wait for the animation to finish
		do
		{
			// The do-while lets one frame pass before IsPlaying is first checked.
			yield return null;
		}
		while (p_animation.IsPlaying(p_animationName));

		// One more frame passes after the animation stops before the share begins.
		yield return null;

		ShareNow();
	}

	public void ShareNow()
	{
		string message = TextLocalization.Localize("share_message");
		string raceName = TextLocalization.Localize(StaticData.Race.ItemName);

		// format the total race time
		float totalTime = RRApplication.Instance.Game.PlayerCar.LapTimes.TotalTime;
		TimeSpan time = TimeSpan.FromSeconds(totalTime);
		// For example, 83.456 s gives TotalMinutes 1.39 → "01'", Seconds 23 → "23\"" and
		// Milliseconds 456/10 → "45", so the result reads 01'23"45.
		string timeText = string.Format("{0:00}'", (int)time.TotalMinutes);
		timeText += string.Format("{0:00}\"", time.Seconds);
		timeText += string.Format("{0:00}", time.Milliseconds / 10);

		// The localized message is used as the format string: {0} takes the race name and {1} the
		// time text.
		string shareText = string.Format(message, raceName, timeText);

		// Set before either branch so OnApplicationPause can treat a return to the app as a closed
		// share.
		m_isSharing = true;

		if (PlatformUtils.IsTV)
		{
			FacebookManager.Instance.ShareScreenshotToFacebook(shareText, OnFBShareComplete);
		}
		else
		{
			ShareSheet shareSheet = new ShareSheet();
			shareSheet.Text = shareText;
			shareSheet.AttachScreenShot();

			NPBinding.Sharing.ShowView(shareSheet, OnShareComplete);
		}
	}

	private void OnFBShareComplete()
	{
		m_isSharing = false;

		// Both completion paths send the same call to the in-game UI root.
		CallManager callManager = new CallManager(RRApplication.Instance.UI.IngameUITransform.gameObject);
		callManager.Call("_call_results_after_share");
	}

	private void OnApplicationPause(bool p_paused)
	{
		// A resume while a share is still flagged counts as a closed share, and Unity is resumed
		// first.
		if (!p_paused && m_isSharing)
		{
			this.ResumeUnity();
			OnShareComplete(eShareResult.CLOSED);
		}
	}

	private void OnShareComplete(eShareResult p_result)
	{
		// The plug-in's answer after a return already counted as a closed share is not counted again.
		if (!m_isSharing)
		{
			return;
		}
		m_isSharing = false;

		CallManager callManager = new CallManager(RRApplication.Instance.UI.IngameUITransform.gameObject);
		callManager.Call("_call_results_after_share");
	}
}
