/*
 * Runs the opening screens as coroutines that play the attached ITitleLevelAnimations in order.
 * They go from the title intro through welcome, login and terms to the outro, then load the
 * session's next level scene asynchronously. Each handler acts only in its own stage, and each
 * sequence holds the stage at Busy while animations play, so input during a transition is dropped.
 * Login must come before the outro, since login creates the SessionInfo that the outro reads.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using GameCommon;

/// <summary>
/// The game's start: title, welcome, login and terms screens, then the lift into the first level.
/// Drives the screen's ITitleLevelAnimations.
/// </summary>
public class TitleScreenController : MonoBehaviour
{
    private enum Stage { Title, Welcome, Login, Terms, Busy }

    private ITitleLevelAnimations animations;
    /// <summary>
    /// Busy until the title intro ends, so no button acts before then.
    /// </summary>
    private Stage stage = Stage.Busy;

    public void Start()
    {
        animations = GetComponent<ITitleLevelAnimations>();
        StartCoroutine(TitleSequence());
    }

    public void Update()
    {
        // On desktop systems only, Return works like the login button, and only while the login
        // screen is waiting.
        if (stage == Stage.Login && DeviceUtils.IsDesktopOS() && Input.GetKeyDown(KeyCode.Return))
        {
            LoginPressed();
        }
    }

    public void PlayPressed()
    {
        if (stage == Stage.Title)
        {
            StartCoroutine(WelcomeSequence());
        }
    }

    public void CreditsPressed()
    {
        if (stage == Stage.Title)
        {
            // Credits leave the stage at Title, so Play can still be pressed while they show.
            StartCoroutine(animations.ShowCredits());
        }
    }

    public void QuitPressed()
    {
        Application.Quit();
    }

    /// <summary>
    /// Logging in starts a new game. No credentials are checked here.
    /// </summary>
    public void LoginPressed()
    {
        if (stage == Stage.Login)
        {
            SessionInfo.instance = SessionInfo.FromSettings();
            SCAPI.NewGame();
            StartCoroutine(TermsSequence());
        }
    }

    public void AcceptTermsPressed()
    {
        if (stage == Stage.Terms)
        {
            StartCoroutine(OutroSequence());
        }
    }

    private IEnumerator TitleSequence()
    {
        yield return StartCoroutine(animations.TitleIntroAnimation());
        stage = Stage.Title;
    }

    private IEnumerator WelcomeSequence()
    {
        stage = Stage.Busy;
        yield return StartCoroutine(animations.TitleScreenOutroAnimation());
        yield return StartCoroutine(animations.WelcomeScreenIntroAnimation());
        stage = Stage.Welcome;
        // Any left click on the welcome screen moves on; this screen has no button.
        while (!Input.GetMouseButtonDown(0))
        {
            yield return null;
        }
        stage = Stage.Busy;
        yield return StartCoroutine(animations.WelcomeScreenOutroAnimation());
        yield return StartCoroutine(animations.LoginScreenIntroAnimation());
        stage = Stage.Login;
    }

    private IEnumerator TermsSequence()
    {
        stage = Stage.Busy;
        yield return StartCoroutine(animations.LoginScreenOutroAnimation());
        yield return StartCoroutine(animations.TermsAndConditionsIntroAnimation());
        stage = Stage.Terms;
    }

    private IEnumerator OutroSequence()
    {
        stage = Stage.Busy;
        yield return StartCoroutine(animations.OutroIntroAnimation());
        yield return StartCoroutine(animations.OutroOutroAnimation());
        // The personality map gives the scene when the level's type is PERSONALITY, and the
        // aptitude map gives it for any other result.
        string levelId = SessionInfo.instance.GetNextLevelId();
        string scene = SessionInfo.instance.GetLevelTypeById(levelId) == LevelType.PERSONALITY
            ? GlobalConsts.PERSONALITY_LEVEL_ID_TO_SCENE[levelId]
            : GlobalConsts.APTITUDE_LEVEL_ID_TO_SCENE[levelId];
        yield return SceneManager.LoadSceneAsync(scene);
    }
}
