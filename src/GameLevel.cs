using GameCommon;
using GameCommon.Dialogs;
using GameMetricsApi;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Base class for game levels, providing some common code.
/// </summary>
public abstract class GameLevel : MonoBehaviour
{
    /// <summary>
    /// Get the IAPI instance used by this level.
    /// </summary>
    /// <returns>the IAPI instance</returns>
    protected abstract IAPI GetApi();

    /// <summary>
    /// Get the SessionUploader instance used by this level.
    /// </summary>
    /// <returns>the SessionUploader instance</returns>
    protected abstract SessionUploader GetSessionUploader();

    /// <summary>
    /// Log the event for when this level starts.
    /// </summary>
    protected abstract void LogLevelStart();

    /// <summary>
    /// Log the event for when this level ends.
    /// </summary>
    protected abstract void LogLevelEnd();

    /// <summary>
    /// Error dialog to use if there's a problem completing a level.
    /// </summary>
    public MessageDialog LevelErrorDialog;

    /// <summary>
    /// Identifier of the current level, fetched from LevelUtils.GetCurrentLevelId().
    /// </summary>
    protected string levelId;

    /// <summary>
    /// Start the game. Should be called by subclasses as part of their Start() routine.
    /// </summary>
    public virtual void Start()
    {
        levelId = LevelUtils.GetCurrentLevelId();
        SetLineheight();
    }

    /// <summary>
    /// Must be yielded on by subclasses to begin their game.
    /// </summary>
    protected IEnumerator DoLevelStart()
    {
        IAPI api = GetApi();

        // The session is validated and created only once per game; later levels reuse it. If
        // validation fails, no session is created and the level still proceeds.
        if (!api.gameStarted)
        {
            // start the session
            INetworkResponse response = api.ValidateSession("hello");
            // Polls every 0.1 s until the request completes.
            while (!response.isFinished)
            {
                yield return new WaitForSeconds(0.1f);
            }

            if (response.ok)
            {
                api.CreateSession("hello", (string)response.serverResponse["session_key"]);
            }
        }

        LogLevelStart();

        yield return null;
    }

    /// <summary>
    /// Must be yielded on by subclasses once the level has completed.
    /// </summary>
    /// <param name="loadingIndicator">GameObject to activate to indicate to the user we're waiting for something.</param>
    /// <param name="levelScoreItems">(optional) the current level's score breakdown, or null.</param>
    /// <returns></returns>
    protected IEnumerator DoLevelEnd(GameObject loadingIndicator, List<SessionInfo.LevelScoreItem> levelScoreItems)
    {
        IAPI api = GetApi();

        loadingIndicator.SetActive(true);

        LogLevelEnd();

        // The completion record and score are applied before upload, so the uploaded session
        // includes this level's result.
        SessionInfo.instance.RecordLevelCompleted(levelId);
        // A null breakdown counts as an empty one.
        levelScoreItems = levelScoreItems ?? new List<SessionInfo.LevelScoreItem>();
        SessionInfo.instance.currentLevelScoreItems = levelScoreItems;

        int levelScore = 0;
        foreach (SessionInfo.LevelScoreItem levelScoreItem in levelScoreItems)
        {
            levelScore += levelScoreItem.score;
        }

        SessionInfo.instance.gameScore += levelScore;
        api.Log("level_score", levelId, levelScore);
        api.Log("game_score", levelId, SessionInfo.instance.gameScore);

        SessionUploader sessionUploader = GetSessionUploader();
        Exception exceptionThrown = null;

        // Catch an exception, if any.
        var uploadCoroutine = CoroutineUtils.StartCoroutine(this, sessionUploader.UploadSession(), exception =>
        {
            exceptionThrown = exception;
        });
        yield return uploadCoroutine;

        // A failed upload shows error U001 and returns to the title screen before the summary
        // scene is loaded.
        if (exceptionThrown != null)
        {
            Debug.LogException(exceptionThrown);
            string errorMessage = string.IsNullOrEmpty(SessionInfo.instance.supportEmail)
                ? string.Format(I18n._("msg",
                    "An error has occurred (code {0}). Please contact the support email address provided in your invitation."),
                    "U001")
                : string.Format(I18n._("msg",
                    "An error has occurred (code {0}). Please contact support on {1}."),
                    "U001", SessionInfo.instance.supportEmail);
            yield return StartCoroutine(DisplayErrorAndReturnToTitleScreen(errorMessage));
        }

        SessionInfo.instance.lastSessionUploadSuccessful = sessionUploader.uploadSuccessful;
        yield return SceneManager.LoadSceneAsync("LevelSummary");
    }

    /// <summary>
    /// Set line height to an appropriate value for the current locale.
    /// </summary>
    protected void SetLineheight()
    {
        string currentLocale = I18n.currentLocale;

        // The default is reset first so a line height set for a previous locale does not carry
        // over.
        TMPro.TMP_Settings.defaultFontAsset.fontInfo.LineHeight = GlobalConsts.DEFAULT_LINEHEIGHT;

        // don't override text box dimensions when using negative line height
        if (levelId == "analysis" || levelId == "research")
        {
            return;
        }

        // When several entries match the locale, the last one wins.
        foreach (StringFloatInspectorPair lineheight in GlobalConsts.LINEHEIGHT)
        {
            if (lineheight.key == currentLocale)
            {
                TMPro.TMP_Settings.defaultFontAsset.fontInfo.LineHeight = lineheight.value;
            }
        }
    }

    /// <summary>
    /// Coroutine that display an error message and returns back to the title screen.
    /// </summary>
    /// <param name="errorMessage">error message</param>
    /// <returns></returns>
    protected IEnumerator DisplayErrorAndReturnToTitleScreen(string errorMessage)
    {
        // The error dialog is optional; without it the player goes straight back to the title
        // screen.
        if (LevelErrorDialog != null)
        {
            yield return StartCoroutine(LevelErrorDialog.DisplayMessage(errorMessage));
        }
        yield return StartCoroutine(LevelUtils.ReturnToTitleScreen());
    }
}
