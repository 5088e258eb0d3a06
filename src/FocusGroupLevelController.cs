/*
 * Runs an emotion-recognition level. Start records where each emotion button sits and launches the
 * GameSequence coroutine. GameSequence picks one face-image sequence at random from JSON, loads
 * each face as a sprite and shows the faces one per round. In each round the buttons shrink, move
 * to shuffled slots with a random offset and grow back, and then the coroutine polls until
 * EmotionSelected sets emotionConfirmed. It then logs the answer and clears the selection. If any
 * image fails to load, the level shows an error and returns to the title screen; the help handlers
 * toggle button interactivity.
 */
using GameCommon;
using GameCommon.Dialogs;
using GameMetricsApi;
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FocusGroupLevelController : PersonalityGameLevel
{
    /// <summary>
    /// Neutral is -1, so the six named emotions take the values 0 to 5, and those int values are
    /// what the log calls record.
    /// </summary>
    public enum Emotion { Neutral = -1, Angry, Disgusted, Fearful, Happy, Sad, Surprised };

    [Serializable]
    public class EmotionButtonDict : InspectorDict<Emotion, UIButton> {}

    [Header("Object References")]

    [Dict]
    public EmotionButtonDict emotionButtons;

    public GameObject pleaseWaitText;
    public GameObject mainObjects;
    public Image faceDisplay;
    public InstructionController instructionController;
    public InstructionController desktopInstructionController;
    public ScreenFade screenFade;
    public GameObject intro;
    public GameObject outro;
    public GameObject helpButton;
    public MessageDialog errorDialog;
    public TextWrapper remainingText;

    [Header("List of sequences")]
    public TextAsset sequencesJson;

    public float buttonScaleSpeed = 0.1f;
    public float betweenTrialsWait = 0.05f;
    public float fadeInSeconds = 2f;
    public float fadeOutSeconds = 2f;
    public float introWaitTime = 4.5f;
    public string faceImageDirectory = "Common/FocusGroupLevel/Faces";

    [Header("Configuration")]
    public RectTransform buttonShiftBounds;

    [Header("Sounds"), Range(0, 1)]
    public float backgroundVolume;
    public AudioClip backgroundSound;
    public AudioClip confirmSound;
    public SimpleAudioManager audioManager;

    private struct Trial
    {
        public int imageId;
        public Sprite sprite;
    }

    private GameMetricsApi.IAPI api;

    /// <summary>
    /// Null until a press; GameSequence reads .Value only after emotionConfirmed has become true.
    /// </summary>
    private Emotion? selectedEmotion;
    /// <summary>
    /// Gate shared by EmotionSelected and the round loop: a press sets it, and later presses are
    /// ignored until the loop clears it for the next face.
    /// </summary>
    private bool emotionConfirmed;

    private List<Trial> trials;

    /// <summary>
    /// Slot positions, indexed in the iteration order of emotionButtons as it was in Start.
    /// </summary>
    private List<Vector3> emotionButtonBasePositions;
    /// <summary>
    /// Maps each emotion to the slot it held in Start, so ShuffleButtonPositions(true) can rebuild
    /// the initial layout.
    /// </summary>
    private Dictionary<Emotion, int> emotionButtonOrigPositions;

    public override void Start()
    {
        base.Start();
        helpButton.GetComponent<Button>().interactable = false;
        
        emotionButtonBasePositions = new List<Vector3>();
        emotionButtonOrigPositions = new Dictionary<Emotion, int>();
        // Must run before GameSequence starts, because ShuffleButtonPositions indexes both
        // collections built here.
        foreach (var pair in emotionButtons)
        {
            emotionButtonBasePositions.Add(pair.Value.transform.localPosition);
            emotionButtonOrigPositions[pair.Key] = emotionButtonBasePositions.Count - 1;
        }

        if (intro != null)
        {
            intro.SetActive(true);
        }

        StartCoroutine(GameSequence());
    }
    
    public void EmotionSelected(string emotionName)
    {
        if (emotionConfirmed)
        {
            return;
        }

        audioManager.Play(confirmSound);
        // The button passes the enum member's name, for example "Happy" parses to 3; Enum.Parse
        // throws on a string that names no Emotion member.
        Emotion emotion = (Emotion)Enum.Parse(typeof(Emotion), emotionName);
        api.Log("answer_pressed", levelId, (int)emotion);
        selectedEmotion = emotion;
        emotionConfirmed = true;
    }

    private void ResetSelection()
    {
        emotionConfirmed = false;
        selectedEmotion = null;
    }

    /// <summary>
    /// Each emotion is given a slot index and is placed at that slot's base position plus an offset
    /// on an ellipse. The half-axes of the ellipse are half the free space inside
    /// buttonShiftBounds. Example: bounds of 400x300 and a button of 100x50 give limits of 300x250,
    /// so the offset is (150·cos θ, 125·sin θ).
    /// </summary>
    public void ShuffleButtonPositions(bool originalLocation=false)
    {
        Dictionary<Emotion, int> emotionButtonIndicesMap = new Dictionary<Emotion, int>();
        if (originalLocation)
        {
            emotionButtonIndicesMap = new Dictionary<Emotion, int>(emotionButtonOrigPositions);
        }
        else
        {
            // Only emotions that have a button are dealt slots, so emotionButtons[emotion] below
            // finds every chosen emotion.
            List<Emotion> emotionVals = new List<Emotion>(emotionButtons.keys);
            RandomUtils.ShuffleList(emotionVals);

            emotionButtonIndicesMap = new Dictionary<Emotion, int> { };
            for (int i = 0; i < emotionButtons.Count; ++i)
            {
                // The shuffled list pairs emotions with slot indices 0 to Count-1, so each button
                // lands in a distinct slot.
                emotionButtonIndicesMap[emotionVals[i]] = i;
            }
        }
        
        // Every button is treated as the size of the first one when the free space is computed.
        Vector2 buttonSize = emotionButtons.values[0].gameObject.GetComponent<RectTransform>().rect.size;
        Vector2 buttonShiftLimits = buttonShiftBounds.rect.size - buttonSize;
        foreach (var emotion in emotionButtonIndicesMap.Keys)
        {
            int buttonIndex = emotionButtonIndicesMap[emotion];
            Vector3 basePosition = emotionButtonBasePositions[buttonIndex];
            // The int overload of Random.Range returns whole degrees from 0 to 359; rotating the
            // right vector about the forward axis gives (cos θ, sin θ, 0).
            Vector3 randomDirection = Quaternion.AngleAxis(UnityEngine.Random.Range(0, 360), Vector3.forward) * Vector3.right;
            Vector3 shift = Matrix4x4.Scale(buttonShiftLimits / 2) * randomDirection;
            emotionButtons[emotion].gameObject.transform.localPosition = basePosition + shift;
        }
    }

    private void UpdateRemainingText(int remaining)
    {
        remainingText.text = I18n.FormatString(I18n._("lbl", "Remaining: {0}"), remaining);
    }

    private IEnumerator GameSequence()
    {
        // Randomly pick a sequence and load all the face images.
        IList sequenceList = JsonMapper.ToObject(sequencesJson.text);
        // The index is 0 to Count-1. An empty sequence list leaves no valid index.
        int seqNum = UnityEngine.Random.Range(0, sequenceList.Count);
        IList sequence = (JsonData) sequenceList[seqNum];
        int[] imageIds = new int[sequence.Count];
        for (int i = 0; i < sequence.Count; i++)
        {
            imageIds[i] = (int) (JsonData) sequence[i];
        }

        trials = new List<Trial>();
        List<string> failedImages = new List<string>();
        // Each id loads from "{faceImageDirectory}/{id}"; with the default directory, id 12 maps
        // to "Common/FocusGroupLevel/Faces/12". A missing sprite is still added as a trial, and
        // its id is also recorded as failed.
        for (int i = 0; i < imageIds.Length; i++)
        {
            trials.Add(new Trial
            {
                imageId = imageIds[i],
                sprite = Resources.Load<Sprite>(string.Format("{0}/{1}", faceImageDirectory, imageIds[i]))
            });

            if (trials[i].sprite == null)
            {
                failedImages.Add(imageIds[i].ToString());
            }
        }

        UpdateRemainingText(trials.Count);
        // Any single missing face ends the level here with error code L100, before any trial is
        // shown.
        if (failedImages.Count > 0)
        {
            Debug.LogErrorFormat("Failed to load one or more face images: {0}",
                string.Join(", ", failedImages.ToArray()));
            string errorMessage = string.IsNullOrEmpty(SessionInfo.instance.supportEmail)
                ? string.Format(I18n._("msg",
                    "An error has occurred (code L{0}). Please contact the support email address provided in your invitation."),
                    100)
                : string.Format(I18n._("msg",
                    "An error has occurred (code L{0}). Please contact support on {1}."),
                    100, SessionInfo.instance.supportEmail);
            yield return StartCoroutine(errorDialog.DisplayMessage(errorMessage));
            yield return StartCoroutine(LevelUtils.ReturnToTitleScreen());
            yield break;
        }
        
        // Restores the layout from Start and disables the answer buttons, so no answer can be
        // recorded during the intro and instructions.
        ShuffleButtonPositions(true);
        foreach (var button in emotionButtons.values)
        {
            button.gameObject.GetComponent<Button>().interactable = false;
        }

        audioManager.PlayFancy(backgroundSound, backgroundVolume, true /*loop*/);

        yield return StartCoroutine(DoLevelStart());
        StartCoroutine(AudioUtils.FadeAudioIn(1.0f));
        yield return StartCoroutine(screenFade.FadeIn());

        // api is assigned only here, and the answer buttons are enabled only after this point, so
        // EmotionSelected runs after api is set.
        api = SCAPI.personalityInstance;

        if (intro != null)
        {
            yield return new WaitForSeconds(introWaitTime);
            foreach (float t in LerpUtils.LerpOverTime(fadeInSeconds))
            {
                // Alpha goes from 1 to 0 as t rises, fading the intro out over fadeInSeconds.
                intro.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f - t);
                yield return new WaitForFixedUpdate();
            }

            intro.SetActive(false);
        }

        if (DeviceUtils.IsDesktopOS())
        {
            yield return StartCoroutine(desktopInstructionController.ShowInstructions(levelId, 0));
        }
        else
        {
            yield return StartCoroutine(instructionController.ShowInstructions(levelId, 0));
        }

        helpButton.GetComponent<Button>().interactable = true;
        ResetSelection();
        foreach (var button in emotionButtons.values)
        {
            button.gameObject.GetComponent<Button>().interactable = true;
        }

        helpButton.SetActive(true);

        int roundNumber = 1;
        // Trials are taken from the front of the list, so faces appear in the order of the chosen
        // sequence.
        while (trials.Count > 0)
        {
            Trial trial = trials[0];
            trials.RemoveAt(0);

            api.Log("new_round", levelId, roundNumber);
            api.Log("image", levelId, trial.imageId);
            faceDisplay.sprite = trial.sprite;

            // The buttons shrink to scale 0 over buttonScaleSpeed seconds; they are moved only
            // while they are invisible, and then they grow back.
            foreach (float t in LerpUtils.LerpOverTime(buttonScaleSpeed))
            {
                float scale = 1.0f * (1.0f - t);
                foreach (var button in emotionButtons.values)
                {
                    button.gameObject.transform.localScale = new Vector2(scale, scale);
                }
                
                yield return new WaitForFixedUpdate();
            }

            // Move lozenges to new positions
            ShuffleButtonPositions();

            yield return new WaitForSeconds(betweenTrialsWait);

            foreach (float t in LerpUtils.LerpOverTime(buttonScaleSpeed))
            {
                float scale = 1.0f * t;
                foreach (var button in emotionButtons.values)
                {
                    button.gameObject.transform.localScale = new Vector2(scale, scale);
                }
                
                yield return new WaitForFixedUpdate();
            }

            // Clearing the gate here discards any press made during the shrink and grow
            // animations; the next press overwrites selectedEmotion.
            emotionConfirmed = false;
            while (!emotionConfirmed)
            {
                yield return new WaitForFixedUpdate();
            }

            // This runs after RemoveAt, so answering the last face shows 0 remaining.
            UpdateRemainingText(trials.Count);

            // Value is present here because the wait loop exits only after EmotionSelected has set
            // both fields.
            api.Log("image_response", levelId, (int)selectedEmotion.Value);
            ResetSelection();
            roundNumber++;
        }

        helpButton.GetComponent<Button>().interactable = false;

        if (outro != null)
        {
            outro.SetActive(true);
            foreach (float t in LerpUtils.LerpOverTime(fadeOutSeconds))
            {
                // Alpha rises from 0 to 1 over fadeOutSeconds, and the outro is then held for 1.5
                // seconds.
                outro.GetComponent<Image>().color = new Color(1f, 1f, 1f, t);
                yield return new WaitForFixedUpdate();
            }

            yield return new WaitForSeconds(1.5f);
        }

        Resources.UnloadUnusedAssets();
        StartCoroutine(AudioUtils.FadeAudioOut(1.0f));
        yield return StartCoroutine(screenFade.FadeOut());

        // SessionInfo score. Score out of 1,000.
        var scoreItems = new List<SessionInfo.LevelScoreItem>
        {
            new SessionInfo.LevelScoreItem {
                name = I18n._("lbl", "Task Complete"),
                quantityHundredths = null,
                score = 1000
            }
        };
        // DoLevelEnd sums the item scores, so this level always adds 1000 to the game score,
        // whatever the answers were.
        yield return StartCoroutine(DoLevelEnd(pleaseWaitText, scoreItems));
    }

    public void HelpButtonPressed()
    {
        // Locks the answer buttons while the help overlay is open.
        foreach (var button in emotionButtons.values)
            button.gameObject.GetComponent<Button>().interactable = false;
    }

    public void HelpDismissed()
    {
        // Re-enables every answer button, whatever state each button was in before help opened.
        foreach (var button in emotionButtons.values)
            button.gameObject.GetComponent<Button>().interactable = true;
    }
}
