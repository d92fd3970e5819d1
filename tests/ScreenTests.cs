using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// J1-J3, J6, J11-J14 through the example's scenes, and RSPostServer with the server down
public class ScreenTests : GameTest
{
	[Fact]
	public void LaunchLogsFirstLaunchOnceAndNewDaysWhenTheDayChanges()
	{
		Load();
		Assert.Contains("TrackCustomEvent First Time App Launched", VoodooSauce.events);
		Assert.Contains("TrackCustomEvent App Launched", VoodooSauce.events);

		VoodooSauce.events.Clear();
		// Days are counted from 2018-10-31. Setting install and last day to yesterday makes this
		// launch day 1 and not a first launch.
		int today = (int)(DateTime.Now - new DateTime(2018, 10, 31)).TotalDays;
		PlayerPrefs.SetInt("installDay", today - 1);
		PlayerPrefs.SetInt("lastDay", today - 1);
		Load();
		Assert.DoesNotContain("TrackCustomEvent First Time App Launched", VoodooSauce.events);
		Assert.Contains("TrackCustomEvent NewDay level=1 day=1", VoodooSauce.events);
		Assert.Contains("TrackCustomEvent NewDay1 level=1", VoodooSauce.events);
	}

	[Theory]
	[InlineData("AdFrequencyTest4", "120 60 15")]
	[InlineData("AdFrequencyTest5", "120 50 10")]
	[InlineData(null, "60 60 15")]
	public void AdConditionsComeFromTheCohortOrTheAppConfig(string cohort, string conditions)
	{
		// A null cohort falls back to the app config values 60 60 15.
		VoodooSauce.cohort = cohort;
		Load();
		Assert.Contains("SetInterstitialAdsDisplayConditions " + conditions, VoodooSauce.events);
	}

	[Fact]
	public void SavedAdConditionsWinAndC2Of30BecomesSixty()
	{
		// Saved values of 90, 30 and 5 win over the cohort's 120 60 15 and are sent as 60 60 5.
		PlayerPrefs.SetInt("InterstitialAds_c1", 90);
		PlayerPrefs.SetInt("InterstitialAds_c2", 30);
		PlayerPrefs.SetInt("InterstitialAds_c3", 5);
		VoodooSauce.cohort = "AdFrequencyTest4";
		Load();
		Assert.Contains("SetInterstitialAdsDisplayConditions 60 60 5", VoodooSauce.events);
	}

	[Theory]
	[InlineData("OK", 1)]
	[InlineData("Decline", 2)]
	public void GDPRIsAskedInTheEUUntilAnswered(string button, int gdpr)
	{
		// fr-FR counts as the EU. The answer is stored as 1 for OK and 2 for Decline.
		CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
		Load();
		Assert.Equal(1, GDPRView.instance.GetComponent<CanvasGroup>().alpha);
		Do("GDPRView.TOSButtonTapped");
		// The UI culture stays invariant here, so the terms link asks for English.
		Assert.Contains("OpenURL http://localhost:8377/tos.html?language=en", output.ToString());
		Assert.True(GDPRView.instance.declineButton.activeSelf);
		Do("GDPRView." + button + "ButtonTapped");
		Assert.Equal((0, gdpr), (GDPRView.instance.GetComponent<CanvasGroup>().alpha, PlayerPrefs.GetInt("GDPR")));

		// Once answered, a later launch does not ask again.
		Load();
		Assert.Equal(0, GDPRView.instance.GetComponent<CanvasGroup>().alpha);
	}

	[Fact]
	public void GDPRIsNotAskedOutsideTheEU()
	{
		CultureInfo.CurrentCulture = new CultureInfo("en-US");
		Load();
		Assert.Equal(0, GDPRView.instance.GetComponent<CanvasGroup>().alpha);
	}

	[Fact]
	public void LocalizationSyncsAndFallsBackToEnglishThenTheDefault()
	{
		CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
		Load();
		Assert.Equal("2026-12-01", DB.GetVersion("localization"));
		Assert.Equal("Spielen", Host.Find<LocalizedText>().GetComponent<Text>().text);
		// A key missing in German falls back to English. Without that, it falls back to the given
		// default, then to the key inside exclamation marks; an empty key gives an empty string.
		Assert.Equal("Your privacy", LocalizationManager.GetLocalizedValue("gdpr_title"));
		Assert.Equal("Hi", LocalizationManager.GetLocalizedValue("missing", "Hi"));
		Assert.Equal("!missing!", LocalizationManager.GetLocalizedValue("missing"));
		Assert.Equal("", LocalizationManager.GetLocalizedValue(""));

		Do("LocalizationManager.RestartAppWithLanguage fr");
		// Restarting with a language stores it and resets GDPR to 0. The default of 1 in the
		// lookup shows that the key was actually written.
		Assert.Equal(("fr", 0), (PlayerPrefs.GetString("language_test"), PlayerPrefs.GetInt("GDPR", 1)));

		CultureInfo.CurrentUICulture = new CultureInfo("zh-CN");
		Load();
		// zh-CN is reduced to its language code.
		Assert.Equal("zh", LocalizationManager.instance.language);
	}

	[Fact]
	public void LevelPickerStoresTheLevelAndMainStartsThere()
	{
		Load("LevelPicker");
		Assert.Equal("Dig it v1.0", Host.Find<LevelPicker>().versionLabel.text);
		PlayerPrefs.SetInt("stageIndex", 2);
		// Picking level 1 resets a stored stageIndex of 2 back to 0.
		Do("LevelPicker.slider 1", "LevelPicker.SetLevel");
		Assert.Equal(0, PlayerPrefs.GetInt("stageIndex"));

		Do("LevelPicker.slider 3", "LevelPicker.SetLevel", "LevelPicker.VideoButtonTapped", "GameManager.PlayButtonTapped");
		Assert.Equal((3, 1), (PlayerPrefs.GetInt("level"), PlayerPrefs.GetInt("videoRecording")));
		Assert.Equal("Level 3", GameView.instance.levelPlate.levelLabel.text);
	}

	[Fact]
	public void RatingRoundTripsThroughTheServer()
	{
		Load();
		LevelRatingRequest request = LevelCompleteView.instance.levelRatingRequest;
		// A level with no stored rating starts at 0.
		request.Setup(2);
		Assert.Equal(0, request.rating);
		Do("LevelRatingRequest.DidTapStarButton 4");
		// Stars up to the tapped one show image1, and later stars show image0.
		Assert.Equal(request.image1, request.star4.image.sprite);
		Assert.Equal(request.image0, request.star5.image.sprite);
		Assert.Equal(4, DB.GetLevelStats(2).rating);

		request.rating = 1;
		// Setup reloads the stored rating and overwrites the local value of 1.
		request.Setup(2);
		Assert.Equal(4, request.rating);
	}

	[Fact]
	public void AdminWrapsRoundTakesValidHexAndUnlocksAll()
	{
		Load();
		AdminSettingsView admin = AdminSettingsView.instance;
		// Going back from the first entry wraps to the last one and turns the override on.
		Do("AdminSettingsView.Show", "AdminSettingsView.PreviousSandButtonTapped", "AdminSettingsView.PreviousBallButtonTapped");
		Assert.Equal(("Glacier", "Gold", true), (admin.sandLabel.text, admin.ballLabel.text, admin.overrideOn));
		Do("AdminSettingsView.NextSandButtonTapped", "AdminSettingsView.NextBallButtonTapped");
		Assert.Equal(("Desert", "Steel"), (admin.sandLabel.text, admin.ballLabel.text));
		// Four taps cycle the hand setting round to Tutorial Off.
		Do("AdminSettingsView.HandButtonTapped", "AdminSettingsView.HandButtonTapped", "AdminSettingsView.HandButtonTapped", "AdminSettingsView.HandButtonTapped");
		Assert.Equal("Tutorial Off", admin.handLabel.text);

		Do("AdminSettingsView.sandField 3366FF", "AdminSettingsView.InputFieldChanged sandField");
		Assert.Equal(("3366FF", "3366FF"), (ColorUtility.ToHtmlStringRGB(admin.sandColor), ColorUtility.ToHtmlStringRGB(admin.sandTip.color)));
		// Text that is not valid hex leaves the previous colour in place.
		Do("AdminSettingsView.sandField 33GG", "AdminSettingsView.InputFieldChanged sandField");
		Assert.Equal("3366FF", ColorUtility.ToHtmlStringRGB(admin.sandColor));

		Do("AdminSettingsView.UnlockAllButtonTapped");
		Assert.All(DB.levels, level => Assert.Equal(1, DB.GetLevelStats(level.level_id).unlocked));
		// Unlock all also removes ads, turns on solutions and hides the banner.
		Assert.True(Game.playerData.no_ads && admin.solutionsOn);
		Assert.Contains("HideBanner", VoodooSauce.events);
	}

	[Fact]
	public void AlertShowsItsButtonsAndRunsTheirActions()
	{
		Load();
		string tapped = null;
		AlertView alert = AlertView.instance;
		alert.Setup("Title", "Body", "OK", "Cancel", () => tapped = "ok", () => tapped = "cancel");
		Assert.Equal(("Title", "Body", true, 1f), (alert.title.text, alert.body.text, alert.cancelButton.gameObject.activeSelf, alert.GetComponent<CanvasGroup>().alpha));
		// Showing an alert hides the cross-promo.
		Assert.Contains("HideCrossPromo", VoodooSauce.events);
		Do("AlertView.CancelButtonTapped");
		Assert.Equal(("cancel", 0f), (tapped, alert.GetComponent<CanvasGroup>().alpha));

		// A null cancel label hides the cancel button.
		alert.Setup("Title", "Body", "OK", null, () => tapped = "ok", null);
		Assert.False(alert.cancelButton.gameObject.activeSelf);
		Do("AlertView.OKButtonTapped");
		Assert.Equal("ok", tapped);
	}

	[Fact]
	public void AnalyticsCountsAdsAndRefusesLevelEventsOutOfOrder()
	{
		Load();
		// Level events sent before LevelStart are refused with a message. A second LevelStart is
		// refused too.
		Do("AnalyticsManager.LevelCompleted", "AnalyticsManager.LevelRestart 1", "AnalyticsManager.LevelSkipped");
		Assert.Contains("LevelCompleted – but level not started?!?", output.ToString());
		Assert.Contains("LevelRestart – but level not started?!?", output.ToString());
		Assert.Contains("LevelSkipped – but level not started?!?", output.ToString());
		Do("AnalyticsManager.LevelStart", "AnalyticsManager.LevelStart");
		Assert.Contains("level already started?!?", output.ToString());

		Do("AnalyticsManager.didShowInterstitialAd", "AnalyticsManager.didShowRewardedVideo skip", "AnalyticsManager.AllLevelsCompleted 6 600");
		Assert.Equal((1, 1), (PlayerPrefs.GetInt("adNumber"), PlayerPrefs.GetInt("rvNumber")));
		// The space in the event name is sent URL-encoded.
		Assert.Contains("event=FS%20Shown", output.ToString());
		Assert.Contains("TrackCustomEvent AllLevelsCompleted day=0 levels=6 total_time_spent=18", VoodooSauce.events);
		Assert.True(AnalyticsManager.instance.TestDefaultSkipButton());
	}

	[Fact]
	public void APostToAServerThatIsDownCallsNothingBack()
	{
		bool called = false;
		// Nothing is expected to listen on this port. A failed post only prints a line and never
		// runs the callback.
		RSPostServer.Post("http://localhost:9/log_event.php", new WWWFormWithChecksum(), (json, www, form) => called = true);
		Assert.False(called);
		Assert.Contains("RSPostServer: post to http://localhost:9/log_event.php failed", output.ToString());
	}
}
