/*
 * Plays the whole game twice through the test host. The first run answers both levels, checks each
 * level summary and the final upload of one session's events, and checks that the saved login data
 * is removed. The second run confirms that a new session starts at the first level.
 */
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using Xunit;

public class GameTests
{
    [Fact]
    public void WholeGameUploadsBothLevelsAndASecondLoginStartsANewGame()
    {
        using var game = new TestGame();
        var (login, images) = SummaryTests.SaveLoginAndImages();
        game.PlayToFirstLevel();
        TestGame.SkipInstructions();
        TestGame.AnswerAll("Happy");
        TestGame.WaitFor(() => EngineHost.FindButton("Continue") != null);
        // After one level answered with Happy, the summary lists a single Task Complete item worth
        // 1000 and shows one of two levels done.
        Assert.Equal(new[] { "• Task Complete\n", "\n", "1000\n", "Total Level Score:", "1000", "1/2" },
            new[] { "Labels", "Quantities", "Scores", "TotalLabel", "Total", "Progress" }.Select(TestGame.Text));
        TestGame.Click("Continue");
        TestGame.WaitForScene("IdentityLevel");
        TestGame.SkipInstructions();
        TestGame.AnswerAll("Angry");
        TestGame.WaitFor(() => EngineHost.FindButton("Continue") != null);
        Assert.Equal("2/2", TestGame.Text("Progress"));
        // Return acts as the Continue button on the last level's summary.
        EngineHost.PressKey(KeyCode.Return);
        TestGame.WaitForScene("GameSummary");

        TestGame.WaitFor(() => TestGame.Shown("ThankYouDialog"));
        Assert.Equal("Thank you for completing your tasks at DorbeNor. Your results have been saved.", TestGame.Text("Message"));
        // A successful final upload deletes the saved login file and the images folder; no
        // aptitude level was played, so no aptitude session is stored.
        Assert.False(File.Exists(login) || Directory.Exists(images));
        Assert.Empty(game.StoredSessions("aptitude"));
        var events = JsonDocument.Parse(Assert.Single(game.StoredSessions())).RootElement.GetProperty("events").EnumerateArray()
            .Select(e => e.GetProperty("event").GetString() + " " + e.GetProperty("level").GetString()).ToList();
        // Each level must have logged every one of these event kinds at least once.
        foreach (string level in new[] { "focus_group", "identity" })
        {
            foreach (string name in new[] { "level_score", "game_score", "show_instruction", "answer_pressed", "image_response" })
            {
                Assert.Contains(name + " " + level, events);
            }
        }
        TestGame.Click("ThankYouOK");
        TestGame.WaitFor(() => EngineHost.FindButton("Continue") != null);
        Assert.Equal("2000", TestGame.Text("Score"));
        TestGame.Click("Continue");
        TestGame.WaitForScene("TitleScreen");
        Assert.DoesNotContain("OpenURL", game.output.ToString());

        // The second run must validate a new session, leaving two key files on the server, and it
        // starts again from focus_group.
        game.PlayToFirstLevel();
        string keys = Path.Combine(game.root, "server", "keys");
        TestGame.WaitFor(() => Directory.GetFiles(keys).Length == 2);
        Assert.Equal("focus_group", LevelUtils.GetCurrentLevelId());
    }
}
