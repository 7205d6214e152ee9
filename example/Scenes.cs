/*
 * Builds each of the game's three scenes in code. Register hands SceneManager one builder method
 * per scene id, and loading a scene runs that builder. Every GameObject joins EngineLoop's object
 * list when it is constructed, so the order of the statements below is the creation order in which
 * the frame loop wakes, starts and updates the behaviours. The builders attach components, link
 * objects through component fields and add button listeners, using the private helpers at the end
 * to make labels, buttons, sounds and hex blocks. Passing a parent makes an object its child, so
 * deactivating the parent also deactivates the child.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the objects of the game's three scenes, with the components, field values and button
/// listeners that the engine's scenes would hold.
/// </summary>
public static class Scenes
{
    /// <summary>The one-word blocks, which are the coloured hexes that select a word slot.</summary>
    public static readonly int[] HotspotBlocks = { 0, 1, 2, 3, 7, 10, 13, 16, 20, 21, 22, 23 };

    /// <summary>
    /// Must run before the first SceneManager.LoadScene, as Program.Main does, so that each scene
    /// id has a builder by the time it is loaded.
    /// </summary>
    public static void Register()
    {
        SceneManager.RegisterScene(SceneNavigation.ScreenSplash, Splash);
        SceneManager.RegisterScene(SceneNavigation.ScreenMainMenu, MainMenu);
        SceneManager.RegisterScene(SceneNavigation.ScreenGameboard, GameBoard);
    }

    /// <summary>
    /// The splash scene holds preferences, the ad service settings, and a fade control that owns a
    /// black, fully opaque panel, a logo label and an applause sound.
    /// </summary>
    private static void Splash()
    {
        // Created first in each scene, so in a scene's first frame its Awake, if it has one, runs
        // before the Awake of any other behaviour in that scene.
        new GameObject("UserPreferences").AddComponent<UserPreferences>();
        ServiceInitializer services = new GameObject("ServiceInitializer").AddComponent<ServiceInitializer>();
        services.AndroidGameID = "0000000";
        services.iOSGameID = "0000001";
        services.TestMode = true;

        FadeControl fade = new GameObject("FadeControl").AddComponent<FadeControl>();
        // The panel is a child of the fade control's object, so it counts as active only while
        // that object is active in the hierarchy.
        fade.FadePanel = new GameObject("FadePanel", fade.gameObject);
        fade.FadePanel.AddComponent<Image>().color = new Color(0f, 0f, 0f, 1f);
        Text("Logo", fade.gameObject, "Hixitt");
        // Because playOnAwake is set, the sound plays in its first Update, in the same frame as
        // every behaviour's first Awake and Start.
        fade.Applause = Sound("Applause", fade.gameObject, true);
    }

    private static void MainMenu()
    {
        new GameObject("UserPreferences").AddComponent<UserPreferences>();
        new GameObject("ColorMorpher").AddComponent<ColorMorpher>();

        SpinnerPanel spinner = new GameObject("SpinnerPanel").AddComponent<SpinnerPanel>();
        spinner.StartingRadius = 65;
        spinner.Satellites = new List<GameObject>();
        // Makes four satellites, Satellite1 to Satellite4, each a child of the spinner with its
        // own RectTransform, Image and SatelleiteImage. They are listed in Satellites in that
        // order.
        for (int i = 1; i <= 4; i++)
        {
            GameObject satellite = new GameObject("Satellite" + i, spinner.gameObject);
            satellite.AddComponent<RectTransform>();
            satellite.AddComponent<Image>();
            satellite.AddComponent<SatelleiteImage>();
            spinner.Satellites.Add(satellite);
        }

        SceneNavigation navigation = new GameObject("SceneNavigation").AddComponent<SceneNavigation>();
        Button("Play", null, "Play").onClick.AddListener(navigation.PlaySinglePlayerMode);
        // Kept in a variable because the DailyPuzzleManager below needs this same button's object.
        Button daily = Button("Daily", null, "Daily Puzzle");
        daily.onClick.AddListener(navigation.PlayDailyPuzzle);
        Button("Tutorial", null, "Tutorial").onClick.AddListener(navigation.ShowTutorial);
        Button("Exit", null, "Exit").onClick.AddListener(navigation.ExitApp);

        DailyPuzzleManager dailyPuzzles = new GameObject("DailyPuzzleManager").AddComponent<DailyPuzzleManager>();
        dailyPuzzles.ButtonDailyPuzzle = daily.gameObject;

        MainMenuPopUpControl popUps = new GameObject("MainMenuPopUpControl").AddComponent<MainMenuPopUpControl>();
        // A null label makes a button with no text child, unlike an empty label, which still
        // creates one.
        Button mute = Button("Mute", null, null);
        mute.onClick.AddListener(popUps.ToggleSound);
        popUps.MuteButton = mute.gameObject;
        popUps.ThemeSong = Sound("ThemeSong", null, true);

        GameObject prompt = new GameObject("TutorialPrompt");
        // The Yes and No listeners are lambdas that capture this component and call WatchTutorial
        // with true or false.
        FirstRunControl firstRun = prompt.AddComponent<FirstRunControl>();
        firstRun.BackgroundImage = new GameObject("TutorialPromptBackground", prompt);
        firstRun.BackgroundImage.AddComponent<Image>();
        Text("TutorialPromptText", prompt, "Would you like to watch the tutorial?");
        Button("Yes", prompt, "Yes").onClick.AddListener(() => firstRun.WatchTutorial(true));
        Button("No", prompt, "No").onClick.AddListener(() => firstRun.WatchTutorial(false));
        popUps.AskForTutorialPanel = prompt;

        Text("Company", null, "").gameObject.AddComponent<CompanyLabel>();
        Text("Version", null, "").gameObject.AddComponent<VersionLabel>();
        LinkLabel link = Text("Link", null, "").gameObject.AddComponent<LinkLabel>();
        link.URL = "https://www.example.com/";
        link.UseURLAsText = true;
    }

    private static void GameBoard()
    {
        new GameObject("UserPreferences").AddComponent<UserPreferences>();
        new GameObject("ColorMorpher").AddComponent<ColorMorpher>();
        AudioControl audio = new GameObject("AudioControl").AddComponent<AudioControl>();
        // Creates seven sources under the AudioControl object and stores them in the order of the
        // names, so index 0 is WhooshOn and index 6 is Clean. With playOnAwake off, none of them
        // plays until Play is called.
        audio.GameSounds = new[] { "WhooshOn", "WhooshOff", "Bell", "Buzzer", "Win", "Loss", "Clean" }
                                .Select(name => Sound(name, audio.gameObject, false)).ToList();
        new GameObject("AdManager").AddComponent<AdManager>();
        new GameObject("UserManager").AddComponent<UserManager>();
        new GameObject("PuzzleLoader").AddComponent<PuzzleLoader>();
        new GameObject("TutorialManager").AddComponent<TutorialManager>();

        GameObject grid = new GameObject("Grid");
        // Makes twenty-four hexes, Hex0 to Hex23, each with three HexBlocks that share its
        // BlockIndex. Background sits on the hex itself, Border on its Border child and Letter on
        // its Letter text child. Only the background gets IsHotspot, and only when the index is in
        // HotspotBlocks: Hex7 is a hotspot, Hex4 is not.
        for (int i = 0; i < 24; i++)
        {
            GameObject hex = new GameObject("Hex" + i, grid);
            hex.AddComponent<Image>();
            HexBlock background = Hex(hex, HexBlock.BlockTypes.Background, i);
            background.IsHotspot = HotspotBlocks.Contains(i);
            GameObject border = new GameObject("Hex" + i + "Border", hex);
            border.AddComponent<Image>();
            Hex(border, HexBlock.BlockTypes.Border, i);
            Hex(Text("Hex" + i + "Letter", hex, "").gameObject, HexBlock.BlockTypes.Letter, i);
        }

        GameObject words = new GameObject("Words");
        // Makes seven word slots, Word0 to Word6. Each slot's WordPanel and its text child's
        // WordBlock carry the same index.
        for (int i = 0; i < 7; i++)
        {
            GameObject slot = new GameObject("Word" + i, words);
            slot.AddComponent<Image>();
            slot.AddComponent<WordPanel>().WordIndex = i;
            Text("Word" + i + "Text", slot, "").gameObject.AddComponent<WordBlock>().WordIndex = i;
        }

        GameObject header = new GameObject("HeaderPanel");
        header.AddComponent<Image>();
        HeaderPanel headerPanel = header.AddComponent<HeaderPanel>();
        headerPanel.PrefixPanel = Text("PrefixPanel", header, "").gameObject;
        // The title and the header panel refer to the same prefix label object.
        new GameObject("Title", header).AddComponent<TitleObject>().PrefixPanel = headerPanel.PrefixPanel;
        // Each lambda picks a method of the button's own UserInteraction, which InteractionButton
        // creates before calling the lambda.
        headerPanel.ButtonExitTutorial = InteractionButton("ExitTutorial", header, "Exit Tutorial", UserInteraction.ButtonTypes.ExitTutorial, i => i.ExitTutorial);
        headerPanel.ButtonGameMode = InteractionButton("GameMode", header, "", UserInteraction.ButtonTypes.ToggleDifficulty, i => i.ToggleCurrentDifficulty);
        Button mute = Button("Mute", header, null);
        mute.onClick.AddListener(headerPanel.ToggleSound);
        headerPanel.MuteButton = mute.gameObject;

        ButtonPanel buttonPanel = new GameObject("ButtonPanel").AddComponent<ButtonPanel>();
        GameObject newPuzzle = InteractionButton("New", buttonPanel.gameObject, "New", UserInteraction.ButtonTypes.NewPuzzle, i => i.CreateNewPuzzle);
        GameObject reset = InteractionButton("Reset", buttonPanel.gameObject, "Reset", UserInteraction.ButtonTypes.ResetPuzzle, i => i.ResetCurrentGame);
        GameObject letterCase = InteractionButton("Case", buttonPanel.gameObject, "", UserInteraction.ButtonTypes.ToggleLetterCase, i => i.ToggleCurrentCase);
        Button menu = Button("Menu", buttonPanel.gameObject, "Menu");
        // The Menu button carries its own SceneNavigation, and its listener asks that component
        // for the main menu scene.
        SceneNavigation navigation = menu.gameObject.AddComponent<SceneNavigation>();
        menu.onClick.AddListener(() => navigation.GoToScene(SceneNavigation.ScreenMainMenu));
        // Holds the four button objects in the order New, Reset, Case, Menu.
        buttonPanel.Buttons = new[] { newPuzzle, reset, letterCase, menu.gameObject };

        MainPanel mainPanel = new GameObject("MainPanel").AddComponent<MainPanel>();
        GameObject info = new GameObject("InfoPanel", mainPanel.gameObject);
        info.AddComponent<Image>();
        info.AddComponent<RectTransform>();
        InfoPanel infoPanel = info.AddComponent<InfoPanel>();
        infoPanel.TitleText = Text("InfoTitle", info, "").gameObject;
        infoPanel.ContentPanel = new GameObject("InfoContent", info).AddComponent<RectTransform>();
        infoPanel.InfoText = Text("InfoText", info, "").gameObject;
        // Each of the six info buttons calls a method of this same InfoPanel, and the panel also
        // keeps every button object in its own field.
        infoPanel.ButtonLeft = InfoButton("InfoLeft", info, "<", infoPanel.MoveLeft);
        infoPanel.ButtonRight = InfoButton("InfoRight", info, ">", infoPanel.MoveRight);
        infoPanel.ButtonOK = InfoButton("InfoOK", info, "OK", infoPanel.CloseInfoPanel);
        infoPanel.ButtonPrev = InfoButton("InfoPrev", info, "Prev", infoPanel.TutorialPrevFrame);
        infoPanel.ButtonNext = InfoButton("InfoNext", info, "Next", infoPanel.TutorialNextFrame);
        infoPanel.ButtonDone = InfoButton("InfoDone", info, "Done", infoPanel.TutorialDone);
        mainPanel.InformationPanel = info;

        Button caption = Button("Caption", mainPanel.gameObject, "");
        // AddComponent runs first, inside the argument, so the listener is the ToggleInfoPanel of
        // the newly added caption component.
        caption.onClick.AddListener(caption.gameObject.AddComponent<PuzzleAreaCaption>().ToggleInfoPanel);
        mainPanel.PuzzleAreaCaption = caption.gameObject;

        PuzzleAreaPanel puzzleArea = new GameObject("PuzzleArea", mainPanel.gameObject).AddComponent<PuzzleAreaPanel>();
        puzzleArea.HixittArrows = new GameObject("HixittArrows", puzzleArea.gameObject);
        puzzleArea.HixittArrows.AddComponent<Image>();

        TutorialPanel tutorialPanel = new GameObject("TutorialPanel", mainPanel.gameObject).AddComponent<TutorialPanel>();
        tutorialPanel.HandPointers = new List<GameObject>();
        // Makes fourteen hand pointers, Hand0 to Hand13, each a child of the tutorial panel with
        // an Image. They are listed in creation order.
        for (int i = 0; i < 14; i++)
        {
            GameObject hand = new GameObject("Hand" + i, tutorialPanel.gameObject);
            hand.AddComponent<Image>();
            tutorialPanel.HandPointers.Add(hand);
        }
        mainPanel.TutorialPanel = tutorialPanel.gameObject;

        // Moves and Time have no parent, so no panel's active state can hide them.
        Text("Moves", null, "").gameObject.AddComponent<MovesLabel>();
        Text("Time", null, "").gameObject.AddComponent<TimeLabel>();
        TMP_Text perfect = Text("PerfectGame", mainPanel.gameObject, "Perfect Game!");
        perfect.gameObject.AddComponent<PerfectGameLabel>();
        mainPanel.PerfectGameText = perfect.gameObject;
    }

    private static TMP_Text Text(string name, GameObject parent, string text)
    {
        TMP_Text label = new GameObject(name, parent).AddComponent<TMP_Text>();
        label.text = text;
        return label;
    }

    /// <summary>A button with an image and, when a label is given, a text child named NAMEText.</summary>
    private static Button Button(string name, GameObject parent, string label)
    {
        GameObject button = new GameObject(name, parent);
        button.AddComponent<Image>();
        // The text child's name is the button's name plus Text, so the Play button gets PlayText.
        // An empty label still creates this child, holding empty text.
        if (label != null) Text(name + "Text", button, label);
        return button.AddComponent<Button>();
    }

    /// <summary>A button whose UserInteraction, of the type given, handles its clicks.</summary>
    private static GameObject InteractionButton(string name, GameObject parent, string label, UserInteraction.ButtonTypes type, System.Func<UserInteraction, UnityEngine.Events.UnityAction> onClick)
    {
        Button button = Button(name, parent, label);
        UserInteraction interaction = button.gameObject.AddComponent<UserInteraction>();
        // Stores the enum as its int value, the form that ButtonType takes.
        interaction.ButtonType = (int)type;
        // onClick(interaction) runs once here, so the listener stays bound to this button's own
        // UserInteraction.
        button.onClick.AddListener(onClick(interaction));
        return button.gameObject;
    }

    private static GameObject InfoButton(string name, GameObject parent, string label, UnityEngine.Events.UnityAction onClick)
    {
        Button button = Button(name, parent, label);
        button.onClick.AddListener(onClick);
        return button.gameObject;
    }

    /// <summary>
    /// With a null parent the sound is a root object of the scene. playOnAwake decides whether it
    /// starts on its own in its first Update.
    /// </summary>
    private static AudioSource Sound(string name, GameObject parent, bool playOnAwake)
    {
        AudioSource sound = new GameObject(name, parent).AddComponent<AudioSource>();
        sound.playOnAwake = playOnAwake;
        return sound;
    }

    private static HexBlock Hex(GameObject hex, HexBlock.BlockTypes type, int index)
    {
        HexBlock block = hex.AddComponent<HexBlock>();
        // BlockType is stored as the enum's int value, and the block is returned so that the
        // caller can set more fields, as GameBoard does with IsHotspot.
        block.BlockType = (int)type;
        block.BlockIndex = index;
        return block;
    }
}
