/*
 * Builds each scene's object hierarchy in code and wires it to that scene's controller components.
 * Register maps each scene name to its builder. Each builder creates root objects through the
 * small helpers at the bottom, sets controller fields to those objects, and adds click listeners
 * that call controller methods. Panels and dialogs that a controller shows later are created
 * inactive. Audio clips and sprites are empty named objects. BuildLevel fills the fields that the
 * two personality levels share, using dynamic binding.
 */
using System;
using System.Linq;
using GameCommon;
using GameCommon.Dialogs;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builders for the game's five scenes: the objects each scene's components reference, with the
/// buttons wired to the methods the Unity scenes call.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // The names registered here are the ones passed to EngineHost.LoadScene, as Main does with
        // TitleScreen.
        EngineHost.RegisterScene("TitleScreen", TitleScreen);
        EngineHost.RegisterScene("FocusGroupLevel", FocusGroupLevel);
        EngineHost.RegisterScene("IdentityLevel", IdentityLevel);
        EngineHost.RegisterScene("LevelSummary", LevelSummary);
        EngineHost.RegisterScene("GameSummary", GameSummary);
    }

    private static void TitleScreen()
    {
        // The controller's object also carries SCTitleScreenAnimations, and nearly all of the
        // scene's references are set on that component, a, rather than on the controller.
        var controller = Add<TitleScreenController>("TitleScreen", null, typeof(SCTitleScreenAnimations));
        var a = controller.GetComponent<SCTitleScreenAnimations>();
        a.audioManager = Add<SimpleAudioManager>("AudioManager", null);

        // The marker holder is inactive, so the markers only supply positions and scales and never
        // appear in the show listing.
        Transform markers = Hide(Make("Markers", null).transform);
        // Each marker is a local position plus a uniform scale. For example, TitleStart sits at
        // (0, -400) at normal size and TitleZoomed sits at (0, 100) at four times size.
        a.titleStartPos = Marker(markers, "TitleStart", 0, -400, 1);
        a.titlePannedPos = Marker(markers, "TitlePanned", 0, 0, 1);
        a.titleZoomedPos = Marker(markers, "TitleZoomed", 0, 100, 4);
        a.welcomeScreenStartPos = Marker(markers, "WelcomeStart", 0, 10, 1);
        a.welcomeScreenZoomedPos = Marker(markers, "WelcomeZoomed", 0, 60, 4);
        a.loginStartPos = Marker(markers, "LoginStart", 1200, 0, 1);
        a.loginOnscreenPos = Marker(markers, "LoginOnscreen", 0, 20, 1);
        a.loginEndPos = Marker(markers, "LoginEnd", -1200, 0, 1);
        a.liftSceneStartPos = Marker(markers, "LiftStart", 0, 0, 2);
        a.liftSceneZoomedOutPos = Marker(markers, "LiftZoomedOut", 0, 30, 1);
        a.liftSceneEnteredPos = Marker(markers, "LiftEntered", 0, 0, 5);
        a.leftDoorStartPos = Marker(markers, "LeftDoorStart", -100, 0, 1);
        a.leftDoorOpenPos = Marker(markers, "LeftDoorOpen", -300, 0, 1);
        a.rightDoorStartPos = Marker(markers, "RightDoorStart", 100, 0, 1);
        a.rightDoorEndPos = Marker(markers, "RightDoorOpen", 300, 0, 1);
        // The lift light template sits under an inactive Prefabs holder, which keeps it out of the
        // visible tree.
        a.liftLightPrefab = Make("LiftLight", Hide(Make("Prefabs", null).transform), typeof(Image));

        // Every screen container starts hidden. After building, the only active roots are the
        // controller and the audio manager.
        a.titleContainer = Hide(Add<CanvasGroup>("Title", null));
        Label("Heading", a.titleContainer.transform, "DorbeNor Career Unlocked");
        a.playButton = MakeButton("Play", a.titleContainer.transform, "Play", controller.PlayPressed);
        a.creditsButton = MakeButton("Credits", a.titleContainer.transform, "Credits", controller.CreditsPressed);
        // Quit is the only child of DesktopButtons, and the animations component receives that
        // holder as a whole.
        a.desktopButtons = Make("DesktopButtons", a.titleContainer.transform);
        a.quitButton = MakeButton("Quit", a.desktopButtons.transform, "Quit", controller.QuitPressed);

        a.welcomeScreenContainer = Hide(Add<CanvasGroup>("Welcome", null));
        Label("Prompt", a.welcomeScreenContainer.transform, "Tap to continue");

        a.loginContainer = Hide(Add<CanvasGroup>("Login", null));
        a.loginSubmitButton = MakeButton("Submit", a.loginContainer.transform, "Log in", controller.LoginPressed);
        // The Return hint stays active only when Application.platform is a desktop player or
        // editor, which Main's --platform option can set.
        Label("ReturnPrompt", a.loginContainer.transform, "Press Return to log in").gameObject.SetActive(DeviceUtils.IsDesktopOS());

        a.termsContainer = Hide(Add<CanvasGroup>("Terms", null));
        Label("TermsText", a.termsContainer.transform, "Please accept the terms and conditions to continue.");
        // Accept has no field on a; only its listener connects it to the controller.
        MakeButton("AcceptTerms", a.termsContainer.transform, "Accept", controller.AcceptTermsPressed);

        a.liftSceneContainer = Hide(Add<CanvasGroup>("Lift", null));
        a.leftDoor = Make("LeftDoor", a.liftSceneContainer.transform, typeof(Image)).transform;
        a.rightDoor = Make("RightDoor", a.liftSceneContainer.transform, typeof(Image)).transform;
        a.liftLightHolder = Make("LiftLights", a.liftSceneContainer.transform);
        a.liftPingSound = Clip("LiftPing");
        a.liftDoorSound = Clip("LiftDoor");
        a.creditsDialog = Message("CreditsDialog", "CreditsOK");

        a.titleWaitSeconds = 1f;
        a.titlePanTime = 2f;
        a.titleZoomTime = 2f;
        a.welcomeZoomTime = 2f;
        a.containerTransitionTime = 0.5f;
        a.termsPanTime = 1f;
        a.liftZoomOutTime = 1f;
        a.liftWaitTime = 0.5f;
        a.liftPingTime = 0.5f;
        a.liftDoorOpenTime = 1f;
        a.liftEnterPauseTime = 0.5f;
        a.liftEnterTime = 1f;
    }

    /// <summary>
    /// Builds the shared level parts, then one UIButton per Emotion value in ascending enum order.
    /// Each click passes the emotion's name string to EmotionSelected.
    /// </summary>
    private static void FocusGroupLevel()
    {
        var c = Add<FocusGroupLevelController>("FocusGroupLevel", null);
        RectTransform bounds = BuildLevel(c, "Focus Group", "FocusGroupSequences");
        c.remainingText = Label("Remaining", c.mainObjects.transform, "");
        c.emotionButtons = new FocusGroupLevelController.EmotionButtonDict();
        foreach (FocusGroupLevelController.Emotion emotion in Enum.GetValues<FocusGroupLevelController.Emotion>().Order())
        {
            string name = emotion.ToString();
            Button button = EmotionButton(name, bounds, typeof(UIButton));
            // name is declared inside the loop, so each listener keeps its own emotion.
            button.onClick.AddListener(() => c.EmotionSelected(name));
            // Keys and values are appended together, which keeps the two lists of the
            // InspectorDict aligned at the same index.
            c.emotionButtons.keys.Add(emotion);
            c.emotionButtons.values.Add(button.GetComponent<UIButton>());
        }
    }

    /// <summary>
    /// Uses the same layout as the focus group level, but each button is an IdentityEmotionButton
    /// with its own text, colours, sprites and emotion string. The controller gets an array of
    /// emotion-button pairs in enum order.
    /// </summary>
    private static void IdentityLevel()
    {
        var c = Add<IdentityLevelController>("IdentityLevel", null);
        RectTransform bounds = BuildLevel(c, "Identity", "IdentitySequences");
        var emotions = Enum.GetValues<IdentityLevelController.Emotion>().Order().ToArray();
        c.emotionButtons = new IdentityLevelController.EmotionButton[emotions.Length];
        for (int i = 0; i < emotions.Length; i++)
        {
            string upper = emotions[i].ToString();
            // The label keeps only the first letter of the enum name in upper case: a member XYZ
            // shows as Xyz, while b.emotion keeps XYZ.
            Button button = EmotionButton(upper[0] + upper.Substring(1).ToLowerInvariant(), bounds, typeof(IdentityEmotionButton));
            var b = button.GetComponent<IdentityEmotionButton>();
            b.text = button.GetComponentInChildren<TextWrapper>();
            b.upTextColour = Color.white;
            b.downTextColour = new Color(0.3f, 0.3f, 0.3f);
            b.upSprite = new Sprite { name = "ButtonUp" };
            b.downSprite = new Sprite { name = "ButtonDown" };
            b.emotion = upper;
            // The image starts on the up sprite, matching the released state.
            button.image.sprite = b.upSprite;
            // A click is a single event, so it is turned into a press followed at once by a
            // release.
            button.onClick.AddListener(() =>
            {
                c.OnEmotionButtonPress(b);
                c.OnEmotionButtonRelease(b);
            });
            // Entry i pairs emotions[i] with the button built for it, so the array order follows
            // enum order.
            c.emotionButtons[i] = new IdentityLevelController.EmotionButton { emotion = emotions[i], button = b };
        }
    }

    /// <summary>
    /// The parts both personality levels share, set on the controller by field name. Returns the
    /// bounds the emotion buttons go under.
    /// </summary>
    private static RectTransform BuildLevel(dynamic c, string title, string sequences)
    {
        // c is dynamic, so each member here is looked up by name when the line runs. A controller
        // that lacks one of these members fails at run time, not at compile time.
        c.sequencesJson = Resources.Load<TextAsset>(sequences);
        c.audioManager = Add<SimpleAudioManager>("AudioManager", null);
        c.backgroundVolume = 0.5f;
        c.backgroundSound = Clip("Background");
        c.confirmSound = Clip("Confirm");
        // Fade builds a separate ScreenFade root with a one-second fade.
        c.screenFade = Fade();

        var intro = Add<Image>("Intro", null);
        Label("IntroText", intro.transform, title);
        c.intro = intro.gameObject;
        // The intro panel stays active, while the outro starts hidden.
        var outro = Hide(Add<Image>("Outro", null));
        Label("OutroText", outro.transform, "Task complete");
        c.outro = outro.gameObject;

        Transform main = Make("MainObjects", null).transform;
        c.mainObjects = main.gameObject;
        c.faceDisplay = Add<Image>("Face", main);
        var bounds = Add<RectTransform>("Buttons", main);
        // The buttons' area is 800 by 400, and EmotionButton places each button inside it by its
        // index.
        bounds.rect = new Rect(0, 0, 800, 400);
        c.buttonShiftBounds = bounds;

        var help = Hide(Add<Image>("HelpPanel", null));
        Label("HelpText", help.transform, "Choose the emotion that best matches the face.");
        // The help button starts hidden. Its listener tells the controller first and then shows
        // the panel, while OK hides the panel before calling HelpDismissed.
        c.helpButton = Hide(MakeButton("Help", main, "?", () =>
        {
            c.HelpButtonPressed();
            help.gameObject.SetActive(true);
        })).gameObject;
        MakeButton("HelpOK", help.transform, "OK", () =>
        {
            help.gameObject.SetActive(false);
            c.HelpDismissed();
        });

        c.pleaseWaitText = Hide(Label("PleaseWait", null, "Please wait...")).gameObject;
        MessageDialog error = Message("ErrorDialog", "DialogOK");
        c.errorDialog = error;
        // One dialog serves both error fields.
        c.LevelErrorDialog = error;

        var repeat = Add<YesNoDialog>("RepeatDialog", null);
        repeat.messageText = Label("Message", repeat.transform, "");
        MakeButton("RepeatYes", repeat.transform, "Yes", repeat.YesPressed);
        MakeButton("RepeatNo", repeat.transform, "No", repeat.NoPressed);
        // The repeat dialog is hidden only after its message and buttons are added, and both
        // instruction controllers share it.
        Hide(repeat);
        c.instructionController = Instructions("Instructions", repeat, false);
        c.desktopInstructionController = Instructions("DesktopInstructions", repeat, true);
        return bounds;
    }

    /// <summary>
    /// Builds an instruction controller whose hidden child boxes are its steps. The desktop variant
    /// says Click instead of Tap and adds a fourth step that shows a Space key.
    /// </summary>
    private static InstructionController Instructions(string name, YesNoDialog repeat, bool desktop)
    {
        var controller = Add<InstructionController>(name, null, typeof(SCInstructionActions));
        controller.repeatDialog = repeat;
        // The {0} and {2} placeholders are left as written; nothing here fills them.
        Box(controller.transform, "Welcome to {0}. Name the emotion on each face.");
        Box(controller.transform, "<color={2}>" + (desktop ? "Click" : "Tap") + " the button</color> that matches the face.");
        Box(controller.transform, "Answer as quickly and as accurately as you can.");
        if (desktop)
        {
            InstructionBox box = Box(controller.transform, "Press <color={2}>Space</color> to start.");
            var key = Add<KeyboardKey>("SpaceKey", box.transform, typeof(Image));
            key.key = KeyCode.Space;
            key.normalSprite = new Sprite { name = "KeyUp" };
            key.pressedSprite = new Sprite { name = "KeyDown" };
            // The key image starts on its normal sprite.
            key.GetComponent<Image>().sprite = key.normalSprite;
            Add<Text>("Label", key.transform).text = "Space";
        }
        return controller;
    }

    private static InstructionBox Box(Transform parent, string text)
    {
        // The step number is counted before the box is parented, so the first box is Step1, the
        // second is Step2, and so on.
        var box = Add<InstructionBox>("Step" + (parent.childCount + 1), parent, typeof(Text), typeof(TextWrapper));
        box.GetComponent<Text>().text = text;
        box.text = box.GetComponent<TextWrapper>();
        return Hide(box);
    }

    /// <summary>
    /// Adds a button carrying the given component but no listener, so callers must add their own.
    /// </summary>
    private static Button EmotionButton(string name, Transform parent, Type component)
    {
        // index is the number of buttons already under parent, so the layout follows build order.
        int index = parent.childCount;
        Button button = MakeButton(name, parent, name, null, typeof(RectTransform), component);
        ((RectTransform)button.transform).rect = new Rect(0, 0, 100, 50);
        // Buttons step 100 units right from x = -300 and alternate between y = 100 and y = -100.
        // Index 0 sits at (-300, 100), index 1 at (-200, -100), and index 3 at (0, -100).
        button.transform.localPosition = new Vector3(-300 + 100 * index, index % 2 == 0 ? 100 : -100, 0);
        return button;
    }

    /// <summary>
    /// Builds a score panel with empty labels for the controller to fill, plus a fallback message.
    /// The loading text and the Continue button start hidden.
    /// </summary>
    private static void LevelSummary()
    {
        var c = Add<LevelSummaryController>("LevelSummary", null, typeof(SCLevelSummaryAnimations));
        var animations = c.GetComponent<SCLevelSummaryAnimations>();
        var panel = Add<CanvasGroup>("ScorePanel", null);
        animations.scorePanel = panel;
        animations.fadeSeconds = 0.5f;
        c.breakdownScoreLabelText = Label("Labels", panel.transform, "");
        c.breakdownScoreQuantityText = Label("Quantities", panel.transform, "");
        c.breakdownScoreText = Label("Scores", panel.transform, "");
        c.totalScoreLabelText = Label("TotalLabel", panel.transform, "");
        c.totalScoreText = Label("Total", panel.transform, "");
        c.levelProgressionText = Label("Progress", panel.transform, "");
        c.fallbackText = Label("Fallback", panel.transform, "Well done, that task is complete.").gameObject;
        c.screenFade = Fade();
        c.loadingIndicator = Hide(Label("Loading", null, "Loading...")).gameObject;
        c.continueButton = Hide(MakeButton("Continue", null, "Continue", c.ContinuePressed));
        c.audioManager = Add<SimpleAudioManager>("AudioManager", null);
        c.backgroundVolume = 0.5f;
        c.backgroundSound = Clip("SummaryBackground");
        c.BGMAudio = Clip("SummaryMusic");
    }

    /// <summary>
    /// Builds the thank-you and results panels under one offset holder. Each panel goes to the
    /// controller as an object and to the animations component as a CanvasGroup. The survey and
    /// message dialogs start hidden.
    /// </summary>
    private static void GameSummary()
    {
        var c = Add<GameSummaryController>("GameSummary", null, typeof(SCGameSummaryAnimations));
        var animations = c.GetComponent<SCGameSummaryAnimations>();
        c.audioManager = Add<SimpleAudioManager>("AudioManager", null);
        c.backgroundVolume = 0.5f;
        c.officeSound = Clip("Office");
        c.rooftopSound = Clip("Rooftop");
        c.bgmSound = Clip("Reception");
        c.receptionWaitTime = 1f;
        c.screenFade = Fade();
        c.savingIndicator = Hide(Label("Saving", null, "Saving your results...")).gameObject;

        Transform scene = Make("SceneElements", null).transform;
        // Everything under SceneElements is shifted down by 200 local units.
        scene.localPosition = new Vector3(0, -200, 0);
        c.sceneElements = scene.gameObject;
        var thankYou = Hide(Add<CanvasGroup>("ThankYouScreen", scene));
        Label("ThankYouHeading", thankYou.transform, "Thank you");
        var results = Hide(Add<CanvasGroup>("ScoreObjects", scene));
        Label("ScoreLabel", results.transform, "Your score");
        c.scoreText = Label("Score", results.transform, "");
        c.resultsSavedText = Hide(Label("ResultsSaved", results.transform, "Your results have been saved.")).gameObject;
        c.thankYouForPlayingText = Hide(Label("ThankYouForPlaying", results.transform, "Thank you for playing!")).gameObject;
        // Continue is hidden inside the hidden results panel, so it shows only after both have
        // been activated.
        c.continueButton = Hide(MakeButton("Continue", results.transform, "Continue", c.ContinueButton)).gameObject;
        c.thankYouScreen = thankYou.gameObject;
        c.scoreObjects = results.gameObject;
        animations.thankYouPanel = thankYou;
        animations.resultsPanel = results;
        animations.fadeSeconds = 0.5f;

        var survey = Hide(Add<CanvasGroup>("SurveyDialog", null));
        Label("SurveyText", survey.transform, "Please tell us what you thought in a short survey.");
        MakeButton("Survey", survey.transform, "Take the survey", c.SurveyContinueButton);
        c.SurveyDialog = survey.gameObject;
        c.messageDialog = Message("MessageDialog", "MessageOK");
        c.thankYouDialog = Message("ThankYouDialog", "ThankYouOK");
        c.loadingIndicator = Hide(Label("Loading", null, "Loading...")).gameObject;
    }

    /// <summary>
    /// SetParent with a null parent leaves the object at the root, which is where Program.Show
    /// starts its listing.
    /// </summary>
    private static GameObject Make(string name, Transform parent, params Type[] types)
    {
        var gameObject = new GameObject(name, types);
        gameObject.transform.SetParent(parent);
        return gameObject;
    }

    /// <summary>
    /// A new object with the given components, then T; returns its T.
    /// </summary>
    private static T Add<T>(string name, Transform parent, params Type[] types) where T : Component
    {
        // T is appended after the other types, so those components exist before T is added. The
        // returned component is the first T found on the new object.
        return Make(name, parent, [.. types, typeof(T)]).GetComponent<T>();
    }

    /// <summary>
    /// Deactivates the component's object and returns the same component, so creation, hiding and
    /// assignment fit in one expression.
    /// </summary>
    private static T Hide<T>(T component) where T : Component
    {
        component.gameObject.SetActive(false);
        return component;
    }

    /// <summary>
    /// Every label is a TextWrapper on an object with a Text, and its text is set through the Text
    /// component.
    /// </summary>
    private static TextWrapper Label(string name, Transform parent, string text)
    {
        var wrapper = Add<TextWrapper>(name, parent, typeof(Text));
        wrapper.GetComponent<Text>().text = text;
        return wrapper;
    }

    /// <summary>
    /// A button gets Image first, then any extra types, then Button. Its caption is a child named
    /// Label, and a null onClick leaves it with no listener.
    /// </summary>
    private static Button MakeButton(string name, Transform parent, string label, UnityAction onClick, params Type[] types)
    {
        var button = Add<Button>(name, parent, [typeof(Image), .. types]);
        Label("Label", button.transform, label);
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    /// <summary>
    /// The message text starts empty, OK is wired to the dialog's own OkPressed, and the dialog
    /// starts hidden.
    /// </summary>
    private static MessageDialog Message(string name, string okName)
    {
        var dialog = Add<MessageDialog>(name, null);
        dialog.messageText = Label("Message", dialog.transform, "");
        MakeButton(okName, dialog.transform, "OK", dialog.OkPressed);
        return Hide(dialog);
    }

    private static ScreenFade Fade()
    {
        var fade = Add<ScreenFade>("ScreenFade", null, typeof(CanvasGroup));
        // One second, overriding ScreenFade's default of half a second.
        fade.fadeSeconds = 1f;
        return fade;
    }

    private static Transform Marker(Transform holder, string name, float x, float y, float scale)
    {
        Transform marker = Make(name, holder).transform;
        marker.localPosition = new Vector3(x, y, 0);
        // Scale is uniform on all three axes.
        marker.localScale = new Vector3(scale, scale, scale);
        return marker;
    }

    private static AudioClip Clip(string name)
    {
        // The clip is only a name and holds no sound data.
        return new AudioClip { name = name };
    }
}
