/*
 * Runs a face-emotion level, from a randomly chosen image sequence through scoring. GameSequence
 * loads one sprite per image id and drops to an error dialog and the title screen if any are
 * missing. Otherwise it plays the intro and instructions, then runs one trial per image: show the
 * face, shrink the buttons, move them, grow them and wait for an answer. The press and release
 * handlers allow one held button at a time, and on release they set selectedEmotion and
 * emotionConfirmed through EmotionSelected, which the trial loop polls. The level ends with an
 * outro fade and a fixed score passed to DoLevelEnd.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using GameCommon;
using GameCommon.Dialogs;

public class IdentityLevelController : PersonalityGameLevel
{
	public enum Emotion
	{
		NEUTRAL = -1,
		ANGRY = 0,
		DISGUSTED = 1,
		FEARFUL = 2,
		HAPPY = 3,
		SAD = 4,
		SURPRISED = 5
	}

	/// <summary>
	/// Maps each emotion to its button in both directions, filled in Awake from the inspector
	/// array.
	/// </summary>
	private BiDictionary<Emotion, IdentityEmotionButton> buttonLookup;

	[System.Serializable]
	public struct EmotionButton
	{
		public Emotion emotion;
		public IdentityEmotionButton button;
	}

	private struct Trial
	{
		public int imageId;
		public Sprite sprite;
	}

	[Header("Object References")]
	public EmotionButton[] emotionButtons;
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

	[Header("List of sequences")]
	public TextAsset sequencesJson;

	[Header("Configuration")]
	public RectTransform buttonShiftBounds;
	public float buttonScaleSpeed = 0.1f;
	public float betweenTrialsWait = 0.05f;
	public float fadeInSeconds = 2f;
	public float fadeOutSeconds = 2f;
	public string faceImageDirectory = "Common/FocusGroupLevel/Faces";

	[Header("Sounds")]
	[Range(0f, 1f)]
	public float backgroundVolume;
	public AudioClip backgroundSound;
	public AudioClip confirmSound;
	public SimpleAudioManager audioManager;

	private GameMetricsApi.IAPI api;

	private Emotion? selectedEmotion = null;
	private bool emotionConfirmed = false;
	private List<Trial> trials;
	/// <summary>
	/// Permutation of anchor indices: button i is placed around
	/// emotionButtonInitialPositions[emotionButtonsPositions[i]].
	/// </summary>
	private int[] emotionButtonsPositions;
	private IdentityEmotionButton pressedButton;
	/// <summary>
	/// Each button's starting local position, in emotionButtons order, recorded in Start;
	/// ShuffleButtonPositions offsets buttons from these anchors.
	/// </summary>
	private Vector3[] emotionButtonInitialPositions;

	public void Awake()
	{
		buttonLookup = new BiDictionary<Emotion, IdentityEmotionButton>();
		foreach (EmotionButton eb in emotionButtons)
		{
			buttonLookup[eb.emotion] = eb.button;
		}
	}

	public override void Start()
	{
		base.Start();
		helpButton.GetComponent<UnityEngine.UI.Button>().interactable = false;

		// Anchors are captured before GameSequence starts, because the coroutine moves the buttons
		// and would otherwise lose their layout positions.
		emotionButtonInitialPositions = new Vector3[emotionButtons.Length];
		for (int i = 0; i < emotionButtons.Length; i++) {
			emotionButtonInitialPositions[i] = emotionButtons[i].button.transform.localPosition;
		}

		intro.SetActive(true);

		StartCoroutine(GameSequence());
	}

	/// <summary>
	/// Called when a release completes, with the emotion's name; Enum.Parse throws
	/// ArgumentException for a name that is not an Emotion member. The two flags set at the end are
	/// what the trial loop in GameSequence waits on.
	/// </summary>
	public void EmotionSelected(string emotionName)
	{
		audioManager.Play(confirmSound);

		Emotion emotion = (Emotion) System.Enum.Parse(typeof(Emotion), emotionName);

		api.Log("answer_pressed", levelId, (int) emotion);

		selectedEmotion = emotion;
		emotionConfirmed = true;
	}

	private void ResetSelection()
	{
		emotionConfirmed = false;
		selectedEmotion = null;
	}

	/// <summary>
	/// With originalLocation true the permutation becomes identity; otherwise the existing array is
	/// shuffled in place, so it must already exist. Each button then gets a random whole-degree
	/// direction, scaled per axis by half the room left inside buttonShiftBounds. Example: bounds
	/// 400x300 and button 100x100 give a shift of 300x200; a 90° angle gives direction (0,1,0) and
	/// an offset of (0,100,0). The offset always lands on that ellipse's edge.
	/// </summary>
	public void ShuffleButtonPositions(bool originalLocation = false)
	{
		if (originalLocation)
		{
			emotionButtonsPositions = new int[] { 0, 1, 2, 3, 4, 5, 6 };
		}
		else
		{
			RandomUtils.ShuffleList(emotionButtonsPositions);
		}

		// apply rotation and push each button away from center to new positions
		Vector2 buttonSize = emotionButtons[0].button.gameObject.GetComponent<RectTransform>().rect.size;
		Vector2 shiftSize = buttonShiftBounds.rect.size - buttonSize;
		int index = 0;
		foreach (var p in emotionButtonsPositions)
		{
			Vector3 rotatedVector = Quaternion.AngleAxis(Random.Range(0, 360), Vector3.forward) * Vector3.right;
			Vector3 pushed = Matrix4x4.Scale(shiftSize/2f) * rotatedVector;
			emotionButtons[index++].button.transform.localPosition = emotionButtonInitialPositions[p] + pushed;
		}
	}

	private IEnumerator GameSequence()
	{
		// pick the sequence (group of images) to use
		IList sequenceList = JsonMapper.ToObject(sequencesJson.text);
		// One sequence is picked uniformly from the top-level JSON array; each sequence is an
		// array of integer image ids.
		int seqNum = UnityEngine.Random.Range(0, sequenceList.Count);
		IList sequence = (JsonData)sequenceList[seqNum];
		int[] imageIds = new int[sequence.Count];
		// two-step conversion from the JSON value to an int
		for (int i = 0; i < sequence.Count; i++)
		{
			imageIds[i] = (int) (JsonData)sequence[i];
		}

		trials = new List<Trial>();
		List<string> failedImages = new List<string>();
		for (int i = 0; i < imageIds.Length; i++)
		{
			trials.Add(new Trial
			{
				imageId = imageIds[i],
				sprite = Resources.Load<Sprite>(string.Format("{0}/{1}", faceImageDirectory, imageIds[i]))
			});

			// A null sprite means no resource exists at faceImageDirectory/id; the ids are
			// collected so that all missing images are reported together.
			if (trials[i].sprite == null)
			{
				failedImages.Add(imageIds[i].ToString());
			}
		}

		// if we couldn't find one of the sprites...
		if (failedImages.Count > 0)
		{
			Debug.LogErrorFormat("Failed to load one or more face images: {0}", string.Join(", ", failedImages.ToArray()));

			// An empty support email selects the message that has no contact placeholder.
			string errorMessage = string.IsNullOrEmpty(SessionInfo.instance.supportEmail) ?
				string.Format(
				                    I18n._("msg", "An error has occurred (code {0}). Please contact the support email address provided in your invitation."),
									"100"
				                   ) :
			    string.Format(
				                    I18n._("msg", "An error has occurred (code {0}). Please contact support on {1}."),
									"100",
									SessionInfo.instance.supportEmail
				                   );

			yield return StartCoroutine(errorDialog.DisplayMessage(errorMessage));

			yield return StartCoroutine(LevelUtils.ReturnToTitleScreen());
			// Ends the coroutine so no trial runs with missing images.
			yield break;
		}

		int j = 0;
		foreach (EmotionButton eb in emotionButtons)
		{
			eb.button.transform.position = emotionButtonInitialPositions[j];
			j++;
		}

		// The array must exist before the no-argument ShuffleButtonPositions calls in the trial
		// loop shuffle it.
		emotionButtonsPositions = new int[] { 0, 1, 2, 3, 4, 5, 6 };
		ShuffleButtonPositions(true);

		foreach (EmotionButton eb in emotionButtons)
		{
			eb.button.GetComponent<UnityEngine.UI.Button>().interactable = false;
		}

		audioManager.PlayFancy(backgroundSound, loop: true, volume: backgroundVolume);

		yield return StartCoroutine(DoLevelStart());

		// Not yielded, so the audio fade runs alongside the screen fade.
		StartCoroutine(AudioUtils.FadeAudioIn(1f));

		yield return StartCoroutine(screenFade.FadeIn());

		// api is first assigned here, and the emotion buttons stay non-interactable until after
		// the instructions below.
		api = SCAPI.personalityInstance;

		yield return new WaitForSeconds(1.5f);

		foreach (float t in LerpUtils.LerpOverTime(fadeInSeconds))
		{
			// Alpha is 1 − t, so the intro image fades out as the lerp value rises.
			intro.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f - t);
			yield return new WaitForFixedUpdate();
		}

		intro.SetActive(false);

		if (DeviceUtils.IsDesktopOS())
		{
			yield return StartCoroutine(desktopInstructionController.ShowInstructions(levelId));
		}
		else
		{
			yield return StartCoroutine(instructionController.ShowInstructions(levelId));
		}

		helpButton.GetComponent<UnityEngine.UI.Button> ().interactable = true;

		ResetSelection();

		foreach (EmotionButton eb in emotionButtons)
		{
			eb.button.GetComponent<UnityEngine.UI.Button>().interactable = true;
		}

		helpButton.SetActive(true);

		int roundNumber = 1;
		// Trials are taken from the front, so images appear in the order of the chosen JSON
		// sequence, and round numbers start at 1.
		while (trials.Count > 0)
		{
			// get a trial image
			Trial trial = trials[0];
			trials.RemoveAt(0);
			api.Log("new_round", levelId, roundNumber);
			api.Log("image", levelId, trial.imageId);
			faceDisplay.sprite = trial.sprite;

			// scale buttons down
			foreach(float tt in LerpUtils.LerpOverTime(buttonScaleSpeed))
			{
				// Buttons shrink to zero before ShuffleButtonPositions moves them, so the jump is
				// not seen, and then grow back at the new spots.
				float scale = 1f * (1f - tt);
				foreach (EmotionButton eb in emotionButtons)
				{
					eb.button.transform.localScale = new Vector2(scale, scale);
				}

				yield return new WaitForFixedUpdate();
			}
			
			ShuffleButtonPositions();

			yield return new WaitForSeconds(betweenTrialsWait);

	    	// scale buttons back up
			foreach(float tt in LerpUtils.LerpOverTime(buttonScaleSpeed))
			{
				float scale = 1f * tt;
				foreach (EmotionButton eb in emotionButtons)
				{
					eb.button.transform.localScale = new Vector2(scale, scale);
				}

				yield return new WaitForFixedUpdate();
			}

			// wait for the trial to be finished
			emotionConfirmed = false;
			// Clearing the flag just before waiting throws away any answer given while the buttons
			// were animating, so only a press made afterwards ends the trial.
			while (!emotionConfirmed)
			{
				yield return new WaitForFixedUpdate();
			}
			api.Log("image_response", levelId, (int)selectedEmotion);
			ResetSelection();

			roundNumber++;
		}

		helpButton.GetComponent<UnityEngine.UI.Button> ().interactable = false;

		outro.SetActive(true);

		foreach (float t in LerpUtils.LerpOverTime(fadeOutSeconds))
		{
			outro.GetComponent<Image>().color = new Color(1f, 1f, 1f, t);
			yield return new WaitForFixedUpdate();
		}

		yield return new WaitForSeconds(1.5f);

		Resources.UnloadUnusedAssets();

		StartCoroutine(AudioUtils.FadeAudioOut(seconds: 1f));

		yield return StartCoroutine(screenFade.FadeOut());

		// build a fixed score breakdown
		var scoreItems = new List<SessionInfo.LevelScoreItem>();
		// One fixed item worth 1000 with a null quantity; the summary screen shows a blank
		// quantity line for it.
		scoreItems.Add(new SessionInfo.LevelScoreItem {
			name = I18n._("lbl", "Task Complete"),
			quantityHundredths = null,
			score = 1000
		});

		yield return StartCoroutine(DoLevelEnd(pleaseWaitText, scoreItems));
	}

	/// <summary>
	/// A press is ignored while the button is non-interactable or while another button is still
	/// held. An accepted press disables every button and shows the down look until the matching
	/// release.
	/// </summary>
	public void OnEmotionButtonPress(IdentityEmotionButton button)
	{
		if (!button.gameObject.GetComponent<Button>().interactable) return;

		if (pressedButton != null)
		{
			return;
		}

		foreach (EmotionButton eb in emotionButtons)
		{
			eb.button.GetComponent<UnityEngine.UI.Button>().interactable = false;
		}

		button.text.color = button.downTextColour;
		button.gameObject.GetComponent<Image> ().sprite = button.downSprite;

		pressedButton = button;
	}

	public void OnEmotionButtonRelease(IdentityEmotionButton button)
	{
		// Only the release of the held button completes an answer; releases of other buttons are
		// ignored.
		if (pressedButton != null && pressedButton == button)
		{
			button.text.color = button.upTextColour;
			button.GetComponent<Image> ().sprite = button.upSprite;

			foreach (EmotionButton eb in emotionButtons)
			{
				eb.button.GetComponent<UnityEngine.UI.Button>().interactable = true;
			}

			pressedButton = null;

			var buttonLookupInv = buttonLookup.Inverse();
			Emotion currentEmotion;
			buttonLookupInv.TryGetValue(button, out currentEmotion);

			// EmotionSelected runs after pressedButton is cleared and the buttons are re-enabled,
			// so the next trial can take a press at once.
			EmotionSelected(button.emotion);
		}
	}

	/// <summary>
	/// Disables answers while help is open; HelpDismissed turns every button back on.
	/// </summary>
	public void HelpButtonPressed()
	{
		foreach (EmotionButton eb in emotionButtons)
		{
			eb.button.GetComponent<UnityEngine.UI.Button> ().interactable = false;
		}
	}

	public void HelpDismissed()
	{
		foreach (EmotionButton eb in emotionButtons)
		{
			eb.button.GetComponent<UnityEngine.UI.Button> ().interactable = true;
		}
	}
}
