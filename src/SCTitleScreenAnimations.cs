/*
 * Plays the title flow's animations: a pan over the title art, zooms that cross-fade into the
 * welcome and login containers, a terms panel sliding in, a lift-door outro and a credits dialog.
 * Motion comes from MoveSkippable, which lerps a transform between two Transform poses, and waits
 * come from PauseSkippable; both stop early once the shared screenTapped flag is set by a press of
 * mouse button 0 in Update. Sequences clear the flag before skippable steps so an earlier tap does
 * not skip them. Several steps start a move without waiting for it and wait on a pause instead, so
 * the move overlaps a following fade.
 */
using System;
using System.Collections;
using GameCommon;
using GameCommon.Dialogs;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Unity adds a TitleScreenController automatically when this component is attached without one.
/// </summary>
[RequireComponent(typeof(TitleScreenController))]
public class SCTitleScreenAnimations : MonoBehaviour, ITitleLevelAnimations
{

    [Header("General")]
    public float containerTransitionTime = 0.5f;
    public SimpleAudioManager audioManager;

    public CanvasGroup titleContainer;
    public Transform titleStartPos;
    public Transform titlePannedPos;
    public Transform titleZoomedPos;
    [Header("Title Screen")]
    public bool doTitleIntroAnimation = true;
    public float titleWaitSeconds = 2f;
    public float titlePanTime = 5f;
    public float titleButtonFadeInTime = 1f;
    public float titleButtonFadeOutTime = 0.4f;
    public float titleZoomTime = 5f;

    [Header("Welcome Screen")]
    public Transform welcomeScreenStartPos;
    public Transform welcomeScreenZoomedPos;
    public CanvasGroup welcomeScreenContainer;
    public float welcomeZoomTime = 5f;
    public float welcomeTimeToFade = 3.5f;

    [Header("Login")]
    public CanvasGroup loginContainer;
    public CanvasGroup termsContainer;
    public Transform loginStartPos;
    public Transform loginOnscreenPos;
    public Transform loginEndPos;

    public float termsPanTime = 1f;

    [Header("Outro objects")]
    public CanvasGroup liftSceneContainer;
    public Transform leftDoor;
    public Transform rightDoor;
    public GameObject liftLightHolder;
    public GameObject liftLightPrefab;
    public AudioClip liftPingSound;
    public AudioClip liftDoorSound;

    [Header("Outro config")]
    public Transform liftSceneStartPos;
    public Transform liftSceneZoomedOutPos;
    public Transform liftSceneEnteredPos;

    public float liftDoorOpenTime;

    public Transform leftDoorStartPos;
    public Transform leftDoorOpenPos;
    public Transform rightDoorStartPos;
    public Transform rightDoorEndPos;

    public float liftEnterPauseTime = 1.3f;
    public float liftEnterTime;
    public float liftZoomOutTime;
    public float liftWaitTime;
    public float liftPingTime = 1f;

    [Header("Buttons")]
    public MessageDialog creditsDialog;
    public Button playButton;
    public Button creditsButton;
    public Button quitButton;
    public GameObject desktopButtons;
    public Button loginSubmitButton;

    /// <summary>
    /// Set by Update and read by MoveSkippable and PauseSkippable; neither helper clears it, so
    /// each sequence resets it itself.
    /// </summary>
    private bool screenTapped;


    /// <summary>
    /// Snaps the title, welcome and lift containers to their start poses when the intro is enabled,
    /// shows either the desktop button group or the mobile submit button, and hides the main menu
    /// buttons until the intro reveals them.
    /// </summary>
    public void Start()
    {
        if (doTitleIntroAnimation)
        {
            TransformState.SetLocal(titleContainer.transform, titleStartPos);
            TransformState.SetLocal(welcomeScreenContainer.transform, welcomeScreenStartPos);
            TransformState.SetLocal(liftSceneContainer.transform, liftSceneStartPos);
        }
        if (DeviceUtils.IsDesktopOS())
        {
            desktopButtons.SetActive(true);
            loginSubmitButton.gameObject.SetActive(false);
        }
        else
        {
            desktopButtons.SetActive(false);
            // On mobile the quit button stays hidden, since SetMainMenuButtonsActiveState and
            // FadeInMainMenuButtons only touch it on desktop.
            quitButton.gameObject.SetActive(false);
            loginSubmitButton.gameObject.SetActive(true);
        }

        SetMainMenuButtonsActiveState(false);
    }

    public void Update()
    {
        // A press during a skippable step ends that step early, and the flag stays set until a
        // sequence clears it.
        if (Input.GetMouseButtonDown(0))
        {
            screenTapped = true;
        }
    }

    /// <summary>
    /// With the intro disabled the buttons appear and fade in at once; otherwise it waits
    /// titleWaitSeconds, pans the title, then reveals the buttons, and a tap cuts the wait or pan
    /// short.
    /// </summary>
    public IEnumerator TitleIntroAnimation()
    {
        // Show no animation
        if (!doTitleIntroAnimation)
        {
            SetMainMenuButtonsActiveState(true);
            FadeInMainMenuButtons(titleButtonFadeInTime);
            SetMainMenuButtonsInteractable(true);
            yield break;
        }

        TransformState.SetLocal(titleContainer.transform, titleStartPos);
        SetMainMenuButtonsActiveState(false);
        SetMainMenuButtonsInteractable(false);
        // Clears taps made before the intro so they do not skip the first wait.
        screenTapped = false;

        yield return StartCoroutine(PauseSkippable(titleWaitSeconds));
        // The container is activated only after the wait, so the title stays hidden until the pan
        // begins.
        titleContainer.gameObject.SetActive(true);
        yield return StartCoroutine(MoveSkippable(titleContainer, titleStartPos, titlePannedPos,
            titlePanTime, LerpUtils.QuadInOut));
        TransformState.SetLocal(titleContainer.transform, titlePannedPos);
        // Reset so the tap that skipped the pan does not carry into later steps.
        screenTapped = false;

        // Button alpha is zeroed with a zero-length cross-fade and a frame ends before the buttons
        // are shown, so the fade-in over titleButtonFadeInTime starts from transparent.
        FadeOutMainMenuButtons(0);
        yield return new WaitForEndOfFrame();
        SetMainMenuButtonsActiveState(true);
        FadeInMainMenuButtons(titleButtonFadeInTime);
        SetMainMenuButtonsInteractable(true);
    }

    /// <summary>
    /// Disables and fades out the buttons, starts the zoom without waiting on it, then after
    /// titleZoomTime minus containerTransitionTime fades in the welcome container; with 5 and 0.5
    /// the fade starts at 4.5 s and ends with the zoom at 5 s. A tap ends both the zoom and the
    /// pause, since they read the same flag.
    /// </summary>
    public IEnumerator TitleScreenOutroAnimation()
    {
        SetMainMenuButtonsInteractable(false);
        FadeOutMainMenuButtons(titleButtonFadeOutTime);
        screenTapped = false;
        StartCoroutine(MoveSkippable(titleContainer, titlePannedPos, titleZoomedPos,
            titleZoomTime, LerpUtils.QuadIn));
        yield return StartCoroutine(PauseSkippable(titleZoomTime - containerTransitionTime));
        // Clears the skipping tap; the cross-fade that follows does not read the flag.
        screenTapped = false;
        yield return StartCoroutine(TransitionContainerIn(titleContainer, welcomeScreenContainer,
            containerTransitionTime));
    }

    /// <summary>
    /// Finishes after one frame without moving anything.
    /// </summary>
    public IEnumerator WelcomeScreenIntroAnimation()
    {
        yield return null;
    }

    /// <summary>
    /// Same zoom-then-fade timing as the title outro, going from the welcome container into the
    /// login container.
    /// </summary>
    public IEnumerator WelcomeScreenOutroAnimation()
    {
        screenTapped = false;
        StartCoroutine(MoveSkippable(welcomeScreenContainer, welcomeScreenStartPos, welcomeScreenZoomedPos,
            welcomeZoomTime, LerpUtils.QuadIn));
        yield return StartCoroutine(PauseSkippable(welcomeZoomTime - containerTransitionTime));
        screenTapped = false;
        yield return StartCoroutine(TransitionContainerIn(welcomeScreenContainer, loginContainer,
            containerTransitionTime));
    }

    public IEnumerator LoginScreenIntroAnimation()
    {
        yield return null;
    }

    public IEnumerator LoginScreenOutroAnimation()
    {
        yield return null;
    }

    /// <summary>
    /// Slides the login panel toward loginEndPos while the terms panel moves from loginStartPos
    /// into the login panel's onscreen pose; both use termsPanTime so they finish together, and a
    /// tap snaps both to their end poses.
    /// </summary>
    public IEnumerator TermsAndConditionsIntroAnimation()
    {
        // Both panels are snapped to their start poses first so the slide begins from a known
        // layout.
        TransformState.SetLocal(loginContainer.transform, loginOnscreenPos);
        TransformState.SetLocal(termsContainer.transform, loginStartPos);
        screenTapped = false;
        termsContainer.gameObject.SetActive(true);
        StartCoroutine(MoveSkippable(loginContainer, loginOnscreenPos, loginEndPos, termsPanTime,
            LerpUtils.QuadInOut));
        yield return StartCoroutine(MoveSkippable(termsContainer, loginStartPos, loginOnscreenPos, termsPanTime,
            LerpUtils.QuadInOut));
        screenTapped = false;
    }

    public IEnumerator OutroIntroAnimation()
    {
        yield return null;
    }

    /// <summary>
    /// Resets the lift scene and doors, adds one light per session level, then zooms out, waits,
    /// pings, opens both doors together and moves into the lift; nothing plays when SessionInfo has
    /// no level list.
    /// </summary>
    public IEnumerator OutroOutroAnimation()
    {
        TransformState.SetLocal(liftSceneContainer.transform, liftSceneStartPos);
        TransformState.SetLocal(leftDoor.transform, leftDoorStartPos);
        TransformState.SetLocal(rightDoor.transform, rightDoorStartPos);

        if (SessionInfo.instance.levels != null)
        {
            for (int i = 0; i < SessionInfo.instance.levels.Count; i++)
            {
                // Each light is parented to the holder, placed at local z 10 and given unit scale;
                // three session levels give three lights.
                var liftLight = Instantiate(liftLightPrefab, liftLightHolder.transform);
                liftLight.transform.localPosition = new Vector3(liftLight.transform.localPosition.x,
                    liftLight.transform.localPosition.y, 10);
                liftLight.transform.localScale = new Vector3(1f, 1f, 1f);
            }

            liftSceneContainer.gameObject.SetActive(true);

            screenTapped = false;

            // screenTapped is not cleared again in this sequence, so after one tap each remaining
            // move snaps to its end pose and each pause returns at once, while both sounds still
            // play.
            yield return StartCoroutine(MoveSkippable(liftSceneContainer, liftSceneStartPos, liftSceneZoomedOutPos, liftZoomOutTime, LerpUtils.QuadOut));

            yield return StartCoroutine(PauseSkippable(liftWaitTime));
            
            audioManager.Play(liftPingSound);
            yield return StartCoroutine(PauseSkippable(liftPingTime));
            audioManager.Play(liftDoorSound);

            StartCoroutine(MoveSkippable(leftDoor, leftDoorStartPos, leftDoorOpenPos, liftDoorOpenTime, LerpUtils.QuadInOut));
            yield return StartCoroutine(MoveSkippable(rightDoor, rightDoorStartPos, rightDoorEndPos, liftDoorOpenTime, LerpUtils.QuadInOut));

            yield return StartCoroutine(PauseSkippable(liftEnterPauseTime));

            // The enter move runs unawaited; the coroutine ends after half of liftEnterTime, e.g.
            // 1 s of a 2 s move, and the move finishes on its own.
            StartCoroutine(MoveSkippable(liftSceneContainer, liftSceneZoomedOutPos, liftSceneEnteredPos, liftEnterTime, LerpUtils.QuadIn));
            yield return StartCoroutine(PauseSkippable(liftEnterTime / 2));
        }
    }
    
    /// <summary>
    /// Blocks the play and credits buttons while the credits dialog's DisplayMessage coroutine
    /// runs, and re-enables them when it returns.
    /// </summary>
    public IEnumerator ShowCredits()
    {
        SetMainMenuButtonsInteractable(false);

        creditsDialog.gameObject.SetActive(true);
	    // The credits text is looked up through I18n and formatted with two arguments.
	    yield return StartCoroutine(creditsDialog.DisplayMessage(I18n.FormatString(I18n._("msg",GlobalConsts.CREDITS_TEXT),
			    new object[]{"DorbeNor Career Unlocked", "1.30.5"})));

        SetMainMenuButtonsInteractable(true);
    }

    /// <summary>
    /// On desktop the quit button is also activated before it fades in; on mobile it stays hidden.
    /// </summary>
    private void FadeInMainMenuButtons(float time)
    {
        FadeInButton(creditsButton, time);
        FadeInButton(playButton, time);
        if (DeviceUtils.IsDesktopOS())
        {
            quitButton.gameObject.SetActive(true);
            FadeInButton(quitButton, time);
        }
    }

    /// <summary>
    /// Shows toContainer first, fades fromContainer's alpha from 1 toward 0 one step per physics
    /// tick, then deactivates fromContainer.
    /// </summary>
    private IEnumerator TransitionContainerOut(CanvasGroup fromContainer, CanvasGroup toContainer, float seconds)
    {
        toContainer.gameObject.SetActive(true);

        foreach (float t in LerpUtils.LerpOverTime(seconds))
        {
            fromContainer.alpha = 1 - t;
            yield return new WaitForFixedUpdate();
        }

        fromContainer.gameObject.SetActive(false);
    }

    /// <summary>
    /// Activates toContainer and raises its alpha along the LerpUtils values, one step per physics
    /// tick, then deactivates fromContainer without changing fromContainer's alpha.
    /// </summary>
    private IEnumerator TransitionContainerIn(CanvasGroup fromContainer, CanvasGroup toContainer, float seconds)
    {
        toContainer.gameObject.SetActive(true);

        foreach (float t in LerpUtils.LerpOverTime(seconds))
        {
            toContainer.alpha = t;
            yield return new WaitForFixedUpdate();
        }

        fromContainer.gameObject.SetActive(false);
    }

    /// <summary>
    /// Only play and credits are toggled; the quit button's interactable state is left alone.
    /// </summary>
    private void SetMainMenuButtonsInteractable(bool interactable)
    {
        playButton.interactable = interactable;
        creditsButton.interactable = interactable;
    }

    /// <summary>
    /// The quit button is shown or hidden only on desktop, so on mobile it keeps the hidden state
    /// set in Start.
    /// </summary>
    private void SetMainMenuButtonsActiveState(bool state)
    {
        playButton.gameObject.SetActive(state);
        creditsButton.gameObject.SetActive(state);
        if (DeviceUtils.IsDesktopOS())
        {
            quitButton.gameObject.SetActive(state);
        }
    }

    private void FadeOutMainMenuButtons(float time)
    {
        FadeOutButton(playButton, time);
        FadeOutButton(creditsButton, time);
        if (DeviceUtils.IsDesktopOS())
        {
            FadeOutButton(quitButton, time);
        }
    }

    /// <summary>
    /// Fades both the button image and its child TextWrapper label; CrossFadeAlpha tweens the
    /// rendered alpha over the given seconds, not the Graphic's color.
    /// </summary>
    private void FadeOutButton(Button btn, float time)
    {
        btn.image.CrossFadeAlpha(0f, time, false);
        btn.GetComponentInChildren<TextWrapper>().CrossFadeAlpha(0f,
            time, false);
    }

    private void FadeInButton(Button btn, float time)
    {
        btn.image.CrossFadeAlpha(1f, time, false);
        btn.GetComponentInChildren<TextWrapper>().CrossFadeAlpha(1f,
            time, false);
    }

    /// <summary>
    /// Snaps scene to fromPos, then on each physics tick sets its local pose to the blend of the
    /// two poses at interp(v), with v from LerpUtils.LerpOverTime; a tap breaks the loop, and
    /// either way the pose ends exactly at toPos.
    /// </summary>
    private IEnumerator MoveSkippable(Component scene, Transform fromPos, Transform toPos, 
            float seconds, Func<float, float> interp)
    {
        TransformState.SetLocal(scene.transform, fromPos);

        foreach (float v in LerpUtils.LerpOverTime(seconds))
        {
            if (screenTapped)
            {
                // Leaving the loop still runs the final snap to toPos below.
                break;
            }
            TransformState.LerpLocal(fromPos, toPos, interp(v)).SetOn(scene.transform);
            yield return new WaitForFixedUpdate();
        }

        // Ensures the final pose even when the last lerp step stopped short of the end or the move
        // was skipped.
        TransformState.SetLocal(scene.transform, toPos);
    }

    /// <summary>
    /// Waits until the given seconds pass by Time.time or screenTapped is set, checking once per
    /// frame; a flag that is already set ends the wait without waiting out the time, and Time.time
    /// follows timeScale.
    /// </summary>
    private IEnumerator PauseSkippable(float seconds)
    {
        var startTime = Time.time;
        yield return new WaitWhile(() => !screenTapped && Time.time - startTime < seconds);
    }

}
