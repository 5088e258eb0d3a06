/*
 * Runs the end-of-game summary scene. Start opens personality and aptitude sessions if neither has
 * started, then runs Sequence. Sequence uploads each relevant session and retries behind an error
 * dialog until the upload succeeds. It then deletes the saved login and the aptitude images, and
 * plays the thank-you, score and optional survey screens through IGameSummaryAnimations.
 * ContinueButton and SurveyContinueButton set flags that Sequence polls, while RotateMessages
 * cross-fades two footer messages until the scene ends. Finally the screen fades out and
 * TitleScreen loads.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.IO;
using GameCommon;
using GameMetricsApi;
using GameCommon.Dialogs;

/// <summary>
/// Start fetches the animator through GetComponent, so this component must be on the same object.
/// </summary>
[RequireComponent(typeof(IGameSummaryAnimations))]
public class GameSummaryController : MonoBehaviour
{
    [Header("Object References")]

    public ScreenFade screenFade;
    public MessageDialog messageDialog;

    public GameObject sceneElements;
    public TextWrapper scoreText;
    public GameObject savingIndicator;
    public GameObject scoreObjects;
    public GameObject continueButton;
    public GameObject SurveyDialog;
    public MessageDialog thankYouDialog;
    public GameObject loadingIndicator;
    public GameObject resultsSavedText;
    public GameObject thankYouForPlayingText;
    public GameObject thankYouScreen;
    public float receptionWaitTime;

    [Header("Sounds"), Range(0, 1)]
    public float backgroundVolume;
    public AudioClip officeSound;
    public AudioClip rooftopSound;
    public SimpleAudioManager audioManager;
    public AudioClip bgmSound;

    [Header("Settings")]
    public float surveyDialogFadeTime = 1.0f;
    public float endMessageReadTime = 2.5f;
    public float endMessageFadeTime = 2.0f;

    private IAPI apiPrs;
    private IAPI apiApt;

    /// <summary>
    /// Set in Sequence just before the survey step; SurveyContinueButton reads it to decide whether
    /// to open the survey URL.
    /// </summary>
    private bool doSurvey;

    private bool continueButtonPressed;
    private bool surveyContinueButtonPressed;
    /// <summary>
    /// Replaced through the CrossFadeLoops callback, so it always holds the loop that is currently
    /// playing.
    /// </summary>
    private SimpleAudioManager.Handle bgSoundHandle;

    private IGameSummaryAnimations levelAnimator;

    public void Start()
    {
        levelAnimator = GetComponent<IGameSummaryAnimations>();

        apiPrs = SCAPI.personalityInstance;
        apiApt = SCAPI.aptitudeInstance;

        // Sessions are created only when neither API has started one; if either has started,
        // neither is touched.
        if (!apiPrs.gameStarted && !apiApt.gameStarted)
        {
            // start the session
            apiPrs.CreateSession();
            apiApt.CreateSession();
        }

        StartCoroutine(Sequence());
    }

    public void ContinueButton()
    {
        SCAPI.LogBoth("continue_pressed");
        continueButtonPressed = true;
    }

    public void SurveyContinueButton()
    {
        if (doSurvey)
        {
            // Opens the survey link only when a survey URL exists; the flag is set in either case
            // so the wait loop ends.
            Application.OpenURL(SessionInfo.instance.surveyUrl);
        }

        surveyContinueButtonPressed = true;
    }

    IEnumerator Sequence()
    {
        yield return new WaitForSeconds(0.2f);

        savingIndicator.SetActive(true);

        apiPrs.Log("gameend");

        var sessionUploaders = new System.Collections.Generic.List<SessionUploader>();
        // Only session types the player actually had levels of are uploaded; with neither type the
        // upload loop does nothing.
        if (SessionInfo.instance.hasPersonalityLevels)
        {
            sessionUploaders.Add(LevelUtils.PersonalitySessionUploader());
        }
        if (SessionInfo.instance.hasAptitudeLevels)
        {
            sessionUploaders.Add(LevelUtils.AptitudeSessionUploader());
        }

        foreach (SessionUploader sessionUploader in sessionUploaders)
        {
            yield return StartCoroutine(sessionUploader.UploadSession());

            // The loop exits only on success, so the player stays on this step until the results
            // are sent. Connectivity failures get a connection message, and other failures show a
            // formatted error code. After each dialog, the saved sessions are uploaded again.
            while (sessionUploader.uploadSuccessful != true)
            {
                string message = null;
                if (sessionUploader.uploadResult == SessionUploader.Result.ConnectivityError)
                {
                    message = I18n._("msg", "There was a problem sending your results. Please check your internet connection.");
                }
                else if (!string.IsNullOrEmpty(SessionInfo.instance.supportEmail))
                {
                    message = I18n.FormatString(I18n._("msg", "An error has occurred (code {0}). Please contact support on {1}."),
                        MetricsApiUtils.FormatErrorCode(sessionUploader.lastFailureResponse), SessionInfo.instance.supportEmail);
                }
                else
                {
                    message = I18n.FormatString(I18n._("msg", "An error has occurred (code {0}). Please contact the support email address provided in your invitation."),
                        MetricsApiUtils.FormatErrorCode(sessionUploader.lastFailureResponse));
                }

                yield return StartCoroutine(messageDialog.DisplayMessage(message));
                yield return StartCoroutine(sessionUploader.UploadSavedSessions());
            }

            SessionInfo.instance.lastSessionUploadSuccessful = true;
        }

        // Local login and image data are removed only after every upload in the list has
        // succeeded.
        SavedLogin.Delete(DeviceUtils.GetDataDirectory());

        // clean up aptitude images
        Directory.Delete(DeviceUtils.GetDataDirectory("aptitude_images"), true);

        savingIndicator.SetActive(false);
        // Resets the scene elements' vertical position to 0 and keeps x and z.
        sceneElements.transform.localPosition = new Vector3(sceneElements.transform.localPosition.x, 0f, sceneElements.transform.localPosition.z);
        bgSoundHandle = audioManager.PlayFancy(officeSound, backgroundVolume, true /*loop*/);

        // Play reception music
        if (bgmSound != null)
        {
            audioManager.Play(bgmSound);
        }
        StartCoroutine(AudioUtils.FadeAudioIn(1.0f));

        thankYouScreen.SetActive(true);

        yield return StartCoroutine(screenFade.FadeIn());

        // thank you intro animations
        yield return StartCoroutine(levelAnimator.ThankYouIntroAnimation());

        // Show "thank you" text
        yield return StartCoroutine(thankYouDialog.DisplayMessage(I18n.FormatString(I18n._("msg",
            GlobalConsts.ENDING_GAME_TEXT), "DorbeNor")));

        // Change to rooftop music
        StartCoroutine(AudioUtils.CrossFadeLoops(bgSoundHandle, rooftopSound, audioManager, receptionWaitTime, backgroundVolume,
            newBgHandle =>
            {
                bgSoundHandle = newBgHandle;
            }));

        yield return StartCoroutine(levelAnimator.ThankYouOutroAnimation());

        // Show the user's score
        scoreText.text = I18n.FormatString("{0}", SessionInfo.instance.gameScore);
        scoreObjects.SetActive(true);

        // results intro animations
        yield return StartCoroutine(levelAnimator.ResultsIntroAnimation());

        // Rotate the two messages at the bottom of the screen...
        StartCoroutine(RotateMessages());

        // ...until the user's ready to continue.
        continueButtonPressed = false;
        continueButton.SetActive(true);
        while (!continueButtonPressed)
        {
            yield return new WaitForFixedUpdate();
        }

        // results outro animations
        yield return StartCoroutine(levelAnimator.ResultsOutroAnimation());

        // Show the survey (if any)
        doSurvey = !string.IsNullOrEmpty(SessionInfo.instance.surveyUrl);
        // The survey dialog fades in, waits for its continue button and then fades out; with no
        // survey URL this step is skipped.
        if (doSurvey)
        {
            surveyContinueButtonPressed = false;
            SurveyDialog.SetActive(true);
            SurveyDialog.GetComponent<CanvasGroup>().alpha = 0f;
            foreach (float t in LerpUtils.LerpOverTime(surveyDialogFadeTime))
            {
                SurveyDialog.GetComponent<CanvasGroup>().alpha = Mathf.Lerp(0f, 1f, t);
                yield return new WaitForFixedUpdate();
            }

            while (!surveyContinueButtonPressed)
            {
                yield return new WaitForFixedUpdate();
            }

            foreach (float t in LerpUtils.LerpOverTime(surveyDialogFadeTime))
            {
                SurveyDialog.GetComponent<CanvasGroup>().alpha = Mathf.Lerp(1f, 0f, t);
                yield return new WaitForFixedUpdate();
            }
        }

        StartCoroutine(AudioUtils.FadeAudioOut(1.0f));
        yield return StartCoroutine(screenFade.FadeOut());

        loadingIndicator.SetActive(true);
        yield return SceneManager.LoadSceneAsync("TitleScreen");
    }

    /// <summary>
    /// Alternates messages at the bottom of the results screen.
    /// </summary>
    public IEnumerator RotateMessages()
    {
        // Starts with the saved message fully visible and the thank-you message transparent. The
        // loop has no exit, so it ends only when this object is destroyed by the scene load. With
        // the defaults, one full cycle takes 2.5 + 2 + 2.5 + 2 = 9 seconds.
        TextWrapper resultsSavedComp = resultsSavedText.GetComponent<TextWrapper>();
        TextWrapper thankYouComp = thankYouForPlayingText.GetComponent<TextWrapper>();
        resultsSavedText.SetActive(true);
        thankYouForPlayingText.SetActive(true);
        resultsSavedComp.color = new Vector4(1f, 1f, 1f, 1f);
        thankYouComp.color = new Vector4(1f, 1f, 1f, 0f);

        while (true)
        {
            // Wait a bit before starting the transition.
            yield return new WaitForSeconds(endMessageReadTime);

            // Fade over to the alternate message.
            foreach (float t in LerpUtils.LerpOverTime(endMessageFadeTime))
            {
                resultsSavedComp.color = new Vector4(1f, 1f, 1f, Mathf.Lerp(1f, 0f, t));
                thankYouComp.color = new Vector4(1f, 1f, 1f, Mathf.Lerp(0f, 1f, t));
                yield return new WaitForFixedUpdate();
            }

            // Wait a bit before starting the transition.
            yield return new WaitForSeconds(endMessageReadTime);

            // Fade back to the original message.
            foreach (float t in LerpUtils.LerpOverTime(endMessageFadeTime))
            {
                resultsSavedComp.color = new Vector4(1f, 1f, 1f, Mathf.Lerp(0f, 1f, t));
                thankYouComp.color = new Vector4(1f, 1f, 1f, Mathf.Lerp(1f, 0f, t));
                yield return new WaitForFixedUpdate();
            }
        }
    }
}
