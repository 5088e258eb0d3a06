/*
 * Tests that drive the title screen through TestGame and EngineHost. One test clicks through the
 * terms prompt and waits for the first level to load. The other checks which buttons each platform
 * shows, that the credits dialog blocks the menu, and that quitting works on desktop.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TitleScreenTests
{
    [Fact]
    public void PlayLogsInAndRidesTheLiftToTheFirstLevel()
    {
        using var game = new TestGame();
        game.PlayToTerms();
        TestGame.Click("AcceptTerms");
        int liftLights = 0;
        // The lift light count is read on every poll while the title scene is active, so the value
        // kept is the last one seen before the scene changes.
        TestGame.WaitFor(() =>
        {
            if (EngineHost.activeScene == "TitleScreen")
            {
                liftLights = TestGame.Find("LiftLights").transform.childCount;
            }
            return EngineHost.activeScene == "FocusGroupLevel";
        });
        Assert.Equal(2, liftLights);
        Assert.Equal("focus_group", LevelUtils.GetCurrentLevelId());
    }

    [Theory]
    [InlineData(RuntimePlatform.LinuxPlayer, true)]
    [InlineData(RuntimePlatform.Android, false)]
    public void MenuButtonsFollowThePlatformAndCreditsBlockThem(RuntimePlatform platform, bool desktop)
    {
        using var game = new TestGame(platform: platform);
        EngineHost.LoadScene("TitleScreen");
        EngineHost.Tap();
        EngineHost.Wait(0.1f);
        Assert.NotNull(EngineHost.FindButton("Play"));
        Assert.NotNull(EngineHost.FindButton("Credits"));
        Assert.Equal(desktop, TestGame.Shown("DesktopButtons"));
        Assert.Equal(desktop, TestGame.Shown("Quit"));
        // Submit is active exactly when the desktop buttons are hidden.
        Assert.Equal(!desktop, TestGame.Find("Submit").activeSelf);

        TestGame.Click("Credits");
        // Only the text before the first blank line of the message is compared.
        Assert.Equal("DorbeNor Career Unlocked\nVersion 1.30.5", TestGame.Text("Message").Split("\n\n")[0]);
        Assert.False(TestGame.Find("Play").GetComponent<Button>().interactable);
        Assert.False(TestGame.Find("Credits").GetComponent<Button>().interactable);
        TestGame.Click("CreditsOK");
        // One step passes after closing the dialog before its visibility is checked.
        EngineHost.Step();
        Assert.False(TestGame.Shown("CreditsDialog"));
        Assert.NotNull(EngineHost.FindButton("Play"));

        if (desktop)
        {
            bool quit = false;
            System.Action onQuit = () => quit = true;
            Application.quitting += onQuit;
            TestGame.Click("Quit");
            // The handler is removed right after the click, so quit counts only if
            // Application.quitting is raised during Click.
            Application.quitting -= onQuit;
            Assert.True(quit);
        }
    }
}
