/*
 * Plays the focus group and identity levels through the test host. The tests check answers, logged
 * events, scores, session sharing and upload, the help panel and the error dialogs. StartLevel
 * sets up a fresh game at a given level. Events reads the one session the server stored.
 * AssertRounds compares the rounds played with the level's sequence file and with the expected
 * answer values.
 */
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
    private static readonly string[] Emotions = { "Neutral", "Angry", "Disgusted", "Fearful", "Happy", "Sad", "Surprised" };

    /// <summary>
    /// A new game started at that level's scene (identity: after a completed focus group).
    /// </summary>
    internal static void StartLevel(string scene)
    {
        SessionInfo.instance = SessionInfo.FromSettings();
        SCAPI.NewGame();
        // Marking focus_group done makes identity the next level, as it would be after a real
        // first level.
        if (scene == "IdentityLevel")
        {
            SessionInfo.instance.RecordLevelCompleted("focus_group");
        }
        EngineHost.LoadScene(scene);
    }

    /// <summary>
    /// The events of the one stored session, as "event level value".
    /// </summary>
    internal static string[] Events(TestGame game)
    {
        // Single throws unless exactly one session was stored. An empty value leaves a trailing
        // space, which TrimEnd drops, so "level_start focus_group " becomes "level_start
        // focus_group".
        return JsonDocument.Parse(game.StoredSessions().Single()).RootElement.GetProperty("events").EnumerateArray()
            .Select(e => $"{e.GetProperty("event").GetString()} {e.GetProperty("level").GetString()} {e.GetProperty("value")}".TrimEnd()).ToArray();
    }

    private static void AssertRounds(TestGame game, string level, string sequences, string[] faces, params int[] values)
    {
        // The sequences file is a list of integer arrays; the face sprite names, joined with
        // commas, must equal one of them, so the faces shown came from one listed sequence.
        var file = JsonSerializer.Deserialize<int[][]>(File.ReadAllText(Path.Combine(game.resources, sequences + "Sequences.json")));
        Assert.Contains(string.Join(",", faces), file.Select(s => string.Join(",", s)));
        // For round i the events must be new_round with number i + 1, then image with that face,
        // then answer_pressed and image_response with the value; the "image" prefix filter also
        // picks up image_response.
        Assert.Equal(values.SelectMany((v, i) => new[] { $"new_round {level} {i + 1}", $"image {level} {faces[i]}",
            $"answer_pressed {level} {v}", $"image_response {level} {v}" }),
            Events(game).Where(e => e.StartsWith("new_round") || e.StartsWith("image") || e.StartsWith("answer")));
        // The level's score is a single Task Complete item of 1000, whatever was answered in these
        // tests.
        Assert.Equal("Task Complete 1000", string.Join(",", SessionInfo.instance.currentLevelScoreItems.Select(s => s.name + " " + s.score)));
    }

    [Fact]
    public void FocusGroupShowsEachFaceAndTakesTheFirstPressOfEachRound()
    {
        using var game = new TestGame();
        game.PlayToFirstLevel();
        TestGame.SkipInstructions();
        var faces = new string[3];
        for (int i = 0; i < 3; i++)
        {
            // Each face appears after half a second; the counter shows the rounds left before the
            // answer and one fewer after it.
            EngineHost.Wait(0.5f);
            faces[i] = TestGame.Find("Face").GetComponent<Image>().sprite.name;
            Assert.Equal("Remaining: " + (3 - i), TestGame.Text("Remaining"));
            if (i == 0)
            {
                // Two buttons are invoked in the same frame, and only the first, Surprised, counts
                // for this round.
                TestGame.Find("Surprised").GetComponent<Button>().onClick.Invoke();
                TestGame.Find("Angry").GetComponent<Button>().onClick.Invoke();
                EngineHost.Step();
            }
            else
            {
                TestGame.Click(i == 1 ? "Neutral" : "Angry");
            }
            Assert.Equal("Remaining: " + (2 - i), TestGame.Text("Remaining"));
        }
        TestGame.WaitForScene("LevelSummary");
        // The expected values follow the buttons that counted: Surprised 5, Neutral -1, Angry 0.
        AssertRounds(game, "focus_group", "FocusGroup", faces, 5, -1, 0);
    }

    [Fact]
    public void FocusGroupShufflesOnlyTheEmotionsThatHaveButtons()
    {
        using var game = new TestGame();
        StartLevel("FocusGroupLevel");
        var controller = TestGame.Find("FocusGroupLevel").GetComponent<FocusGroupLevelController>();
        // keys and values are parallel lists, so the Neutral entry is removed from both at the
        // same index.
        int neutral = controller.emotionButtons.keys.IndexOf(FocusGroupLevelController.Emotion.Neutral);
        controller.emotionButtons.keys.RemoveAt(neutral);
        controller.emotionButtons.values.RemoveAt(neutral);
        EngineHost.Step();
        // There is no assertion: the test passes if shuffling twenty times with one button missing
        // throws nothing.
        for (int i = 0; i < 20; i++)
        {
            controller.ShuffleButtonPositions();
        }
    }

    [Fact]
    public void IdentityAnswersOnReleaseOfThePressedButtonOnly()
    {
        using var game = new TestGame();
        StartLevel("IdentityLevel");
        TestGame.SkipInstructions();
        var controller = TestGame.Find("IdentityLevel").GetComponent<IdentityLevelController>();
        IdentityEmotionButton Button(string name) => TestGame.Find(name).GetComponent<IdentityEmotionButton>();
        var faces = new string[3];
        for (int i = 0; i < 3; i++)
        {
            EngineHost.Wait(0.5f);
            faces[i] = TestGame.Find("Face").GetComponent<Image>().sprite.name;
            if (i == 0)
            {
                // A release on a button other than the one pressed is ignored: the face stays and
                // Fearful keeps its down sprite until its own release answers.
                controller.OnEmotionButtonPress(Button("Fearful"));
                controller.OnEmotionButtonRelease(Button("Happy"));
                EngineHost.Wait(0.5f);
                Assert.Equal(faces[0], TestGame.Find("Face").GetComponent<Image>().sprite.name);
                Assert.Equal("ButtonDown", TestGame.Find("Fearful").GetComponent<Image>().sprite.name);
                controller.OnEmotionButtonRelease(Button("Fearful"));
                Assert.Equal("ButtonUp", TestGame.Find("Fearful").GetComponent<Image>().sprite.name);
            }
            else
            {
                TestGame.Click(i == 1 ? "Surprised" : "Neutral");
            }
        }
        TestGame.WaitForScene("LevelSummary");
        // Fearful gives 2, Surprised 5 and Neutral -1.
        AssertRounds(game, "identity", "Identity", faces, 2, 5, -1);
    }

    [Fact]
    public void LevelsShareOneValidatedSessionAndUploadScores()
    {
        using var game = new TestGame();
        StartLevel("FocusGroupLevel");
        TestGame.SkipInstructions();
        TestGame.AnswerAll("Happy");
        Assert.Contains("game_score focus_group 1000", Events(game));
        TestGame.WaitFor(() => EngineHost.FindButton("Continue") != null);
        TestGame.Click("Continue");
        TestGame.WaitForScene("IdentityLevel");
        TestGame.SkipInstructions();
        TestGame.AnswerAll("Happy");
        // Both levels reuse one validated session: the server holds a single key, and it matches
        // the key in the stored session.
        string key = Path.GetFileName(Directory.GetFiles(Path.Combine(game.root, "server", "keys")).Single());
        Assert.Equal(key, JsonDocument.Parse(game.StoredSessions().Single()).RootElement.GetProperty("session_key").GetString());
        string[] ends = Events(game).Where(e => e.StartsWith("level_") || e.StartsWith("game_")).ToArray();
        // game_score adds up across levels, 1000 then 2000, while level_score counts each level
        // alone.
        Assert.Equal(new[] { "level_start focus_group", "level_end focus_group", "level_score focus_group 1000", "game_score focus_group 1000",
            "level_start identity", "level_end identity", "level_score identity 1000", "game_score identity 2000" }, ends);
        Assert.Equal(2, SessionInfo.instance.numCompletedLevels);
        Assert.Equal(2000, SessionInfo.instance.gameScore);
        Assert.True(SessionInfo.instance.lastSessionUploadSuccessful);
    }

    [Fact]
    public void ALevelRunsWhenValidationFails()
    {
        using var game = new TestGame();
        // With the server stopped, validation fails, yet the level still plays and scores; only
        // the upload is marked as failed.
        game.StopServer();
        StartLevel("FocusGroupLevel");
        TestGame.SkipInstructions();
        TestGame.AnswerAll("Happy");
        Assert.Equal(1000, SessionInfo.instance.gameScore);
        Assert.False(SessionInfo.instance.lastSessionUploadSuccessful);
    }

    [Theory]
    [InlineData("FocusGroupLevel")]
    [InlineData("IdentityLevel")]
    public void HelpDisablesTheAnswersUntilDismissed(string scene)
    {
        using var game = new TestGame();
        StartLevel(scene);
        TestGame.SkipInstructions();
        EngineHost.Wait(0.5f);
        TestGame.Click("Help");
        Assert.True(TestGame.Shown("HelpPanel"));
        // While help is open, none of the seven emotion buttons can be found as clickable.
        Assert.All(Emotions, e => Assert.Null(EngineHost.FindButton(e)));
        TestGame.Click("HelpOK");
        Assert.All(Emotions, e => Assert.NotNull(EngineHost.FindButton(e)));
    }

    [Theory]
    [InlineData("U001", "")]
    [InlineData("U001", "help@example.com")]
    [InlineData("L100", "")]
    [InlineData("L100", "help@example.com")]
    [InlineData("100", "")]
    [InlineData("100", "help@example.com")]
    public void ErrorsShowTheirCodeAndReturnToTheTitle(string code, string email)
    {
        using var game = new TestGame(supportEmail: email);
        if (code != "U001")
        {
            // Deleting the focus-group face images makes the focus group level report L100 and the
            // identity level report 100.
            Directory.Delete(Path.Combine(game.resources, "Common", "FocusGroupLevel", "Faces"), true);
        }
        StartLevel(code == "100" ? "IdentityLevel" : "FocusGroupLevel");
        if (code == "U001")
        {
            // A plain file at the data path means no game data can be written beneath it, which
            // must show as U001; the loop keeps answering Happy until the error dialog appears.
            Application.persistentDataPath = Path.Combine(game.root, "blocker");
            File.WriteAllText(Application.persistentDataPath, "");
            TestGame.SkipInstructions();
            TestGame.WaitFor(() =>
            {
                if (EngineHost.FindButton("Happy") != null)
                {
                    EngineHost.Click("Happy");
                }
                return TestGame.Shown("ErrorDialog");
            });
        }
        TestGame.WaitFor(() => TestGame.Shown("ErrorDialog"));
        // Without a support email, the message points to the invitation instead of naming an
        // address.
        Assert.Equal($"An error has occurred (code {code}). Please contact " +
            (email == "" ? "the support email address provided in your invitation." : "support on " + email + "."), TestGame.Text("Message"));
        TestGame.Click("DialogOK");
        TestGame.WaitForScene("TitleScreen");
    }
}
