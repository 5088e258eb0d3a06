/*
 * Tests the level summary and game summary scenes. They cover score item formatting, the fallback
 * shown when no game is running, upload retries after connection and server errors, removal of
 * saved login data, and the survey link. SaveLoginAndImages is shared with GameTests. Dispose
 * removes the extra aptitude level that one test adds to a static table.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GameCommon;
using UnityEngine;
using Xunit;

public class SummaryTests : IDisposable
{
    /// <summary>
    /// Writes a login file and an image into the data folders and returns both paths, so a test can
    /// check that a finished upload deletes them.
    /// </summary>
    public static (string, string) SaveLoginAndImages()
    {
        string images = DeviceUtils.GetDataDirectory("aptitude_images");
        File.WriteAllText(Path.Combine(images, "face.png"), "");
        string login = Path.Combine(DeviceUtils.GetDataDirectory(), "login.json");
        File.WriteAllText(login, "{}");
        return (login, images);
    }

    private static void WaitForContinue()
    {
        TestGame.WaitFor(() => EngineHost.FindButton("Continue") != null);
    }

    [Fact]
    public void LevelSummaryShowsWholeDecimalAndNoQuantitiesThenTheNextLevel()
    {
        using var game = new TestGame();
        SessionInfo.instance.levels = new List<string> { "focus_group", "identity" };
        SessionInfo.instance.RecordLevelCompleted("focus_group");
        // Quantities are in hundredths: 300 shows as "× 3" with no decimals, 250 as "× 2.50", and
        // an item without a quantity gets an empty line.
        SessionInfo.instance.currentLevelScoreItems = new List<SessionInfo.LevelScoreItem>
        {
            new SessionInfo.LevelScoreItem { name = "Hits", quantityHundredths = 300, score = 500 },
            new SessionInfo.LevelScoreItem { name = "Speed", quantityHundredths = 250, score = 120 },
            new SessionInfo.LevelScoreItem { name = "Bonus", score = 30 }
        };
        SCAPI.personalityInstance.CreateSession();
        EngineHost.LoadScene("LevelSummary");
        WaitForContinue();
        Assert.Equal("• Hits\n• Speed\n• Bonus\n", TestGame.Text("Labels"));
        Assert.Equal("× 3\n× 2.50\n\n", TestGame.Text("Quantities"));
        Assert.Equal("500\n120\n30\n", TestGame.Text("Scores"));
        // The total is the sum of the scores: 500 + 120 + 30 = 650.
        Assert.Equal("650", TestGame.Text("Total"));
        Assert.Equal("1/2", TestGame.Text("Progress"));
        Assert.False(TestGame.Shown("Fallback"));
        EngineHost.PressKey(KeyCode.Return);
        TestGame.WaitForScene("IdentityLevel");
    }

    [Fact]
    public void LevelSummaryWithNoGameShowsTheFallbackAndEndsTheGame()
    {
        using var game = new TestGame();
        // No game was started, so the summary shows the fallback and ignores this leftover item.
        SessionInfo.instance.currentLevelScoreItems.Add(new SessionInfo.LevelScoreItem { name = "Old", score = 9 });
        EngineHost.LoadScene("LevelSummary");
        WaitForContinue();
        Assert.True(TestGame.Shown("Fallback"));
        Assert.Equal("", TestGame.Text("Labels") + TestGame.Text("Total"));
        TestGame.Click("Continue");
        TestGame.WaitForScene("GameSummary");
        TestGame.WaitFor(() => TestGame.Shown("ThankYouDialog"));
        // Ending without a game uploads nothing: no JSON file reaches the server folder.
        Assert.Empty(Directory.GetFiles(Path.Combine(game.root, "server"), "*.json"));
    }

    [Fact]
    public void GameSummaryRetriesUploadsInOrderThenClearsLoginAndOffersTheSurvey()
    {
        using var game = new TestGame("help@example.com", "https://survey.example/s");
        var (login, images) = SaveLoginAndImages();
        SessionInfo.instance = SessionInfo.FromSettings();
        SCAPI.NewGame();
        // Registers an extra aptitude level so the game has an aptitude session to upload.
        GlobalConsts.APTITUDE_LEVEL_ID_TO_SCENE["apt"] = "Apt";
        SessionInfo.instance.levels.Add("apt");
        SessionInfo.instance.gameScore = 1234;
        string key = null;
        foreach (var api in new[] { SCAPI.personalityInstance, SCAPI.aptitudeInstance })
        {
            // Both sessions are validated and created up front; key ends as the aptitude key
            // because aptitudeInstance comes last.
            key = (string)api.ValidateSession("t").serverResponse["session_key"];
            api.CreateSession("t", key);
        }
        string aptitudeKey = Path.Combine(game.root, "server", "keys", key);

        game.StopServer();
        EngineHost.LoadScene("GameSummary");
        TestGame.WaitFor(() => TestGame.Shown("MessageDialog"));
        Assert.Equal("There was a problem sending your results. Please check your internet connection.", TestGame.Text("Message"));
        // With the aptitude key file hidden, the retry fails the aptitude upload with S002 while
        // the personality upload goes through.
        File.Move(aptitudeKey, aptitudeKey + ".gone");
        game.StartServer();
        TestGame.Click("MessageOK");
        TestGame.WaitFor(() => TestGame.Shown("MessageDialog") && TestGame.Text("Message").Contains("S002"));
        Assert.Equal("An error has occurred (code S002). Please contact support on help@example.com.", TestGame.Text("Message"));
        Assert.Single(game.StoredSessions());
        Assert.Empty(game.StoredSessions("aptitude"));
        // The login data is kept until every upload has succeeded.
        Assert.True(File.Exists(login) && Directory.Exists(images));
        File.Move(aptitudeKey + ".gone", aptitudeKey);
        TestGame.Click("MessageOK");
        TestGame.WaitFor(() => TestGame.Shown("ThankYouDialog"));
        Assert.Single(game.StoredSessions("aptitude"));
        Assert.False(File.Exists(login) || Directory.Exists(images));

        TestGame.Click("ThankYouOK");
        WaitForContinue();
        Assert.Equal("1234", TestGame.Text("Score"));
        TestGame.Click("Continue");
        TestGame.WaitFor(() => EngineHost.FindButton("Survey") != null);
        // The survey link opens only when the player clicks Survey, not on reaching the end
        // screen.
        Assert.DoesNotContain("OpenURL", game.output.ToString());
        TestGame.Click("Survey");
        Assert.Contains("Application.OpenURL: https://survey.example/s", game.output.ToString());
        TestGame.WaitForScene("TitleScreen");
    }

    /// <summary>
    /// APTITUDE_LEVEL_ID_TO_SCENE is static, so the entry added above would otherwise carry over
    /// into later tests.
    /// </summary>
    public void Dispose()
    {
        GlobalConsts.APTITUDE_LEVEL_ID_TO_SCENE.Remove("apt");
    }
}
