using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : EngineTest
{
    GameObject controller, mainScreen, creditsScreen, levelScreen, loading, scoresScreen;
    GameObject[] creditObjects;
    GUIText[] scoreTexts;

    void BuildMenu()
    {
        controller = Obj("MenuController");
        mainScreen = Obj("Main");
        creditsScreen = Obj("CreditsScreen", null, false);
        levelScreen = Obj("LevelScreen", null, false);
        loading = Obj("Loading", null, false);
        scoresScreen = Obj("ScoresScreen", null, false);
        MainMenu menu = controller.AddComponent<MainMenu>();
        menu.mainScreen = mainScreen;
        menu.otherScreens = new[] { creditsScreen, levelScreen, loading, scoresScreen };
        Credits credits = controller.AddComponent<Credits>();
        credits.mainMenuController = controller;
        creditObjects = Enumerable.Range(0, 7).Select(i => Obj("Credit" + i, creditsScreen.transform)).ToArray();
        credits.maddycreditObject = creditObjects[0];
        credits.jamescreditObject = creditObjects[1];
        credits.jacobcreditObject = creditObjects[2];
        credits.rorycreditObject = creditObjects[3];
        credits.ghoulcreditObject = creditObjects[4];
        credits.bencreditObject = creditObjects[5];
        credits.coffeecreditObject = creditObjects[6];
        Loadingscreen loader = controller.AddComponent<Loadingscreen>();
        loader.mainMenuController = controller;
        loader.loadingscreen = loading;
        scoreMenu scores = controller.AddComponent<scoreMenu>();
        scores.mainMenuController = controller;
        scoreTexts = Enumerable.Range(0, 5).Select(i => Add<GUIText>("Score" + i, scoresScreen.transform)).ToArray();
        scores.textboxes = scoreTexts;
        controller.AddComponent<scorescreen>().mainMenuController = controller;
    }

    void ShowScreen(GameObject screen)
    {
        creditsDissapear opener = Add<creditsDissapear>("Open" + screen.name);
        opener.creditObject = screen;
        Press(MakeButton(opener.gameObject, "disaapear"));
    }

    [Fact]
    public void CreditsHideEntriesAndReturnMainShowsAllAndTheMainScreen()
    {
        Host.BuildScene(BuildMenu);
        ShowScreen(creditsScreen);
        Assert.True(creditsScreen.activeSelf);
        Press(MakeButton(controller, "maddydissapear"));
        Press(MakeButton(controller, "coffeedissapear"));
        Assert.False(creditObjects[0].activeSelf);
        Assert.False(creditObjects[6].activeSelf);
        Assert.True(creditObjects[1].activeSelf);

        Press(MakeButton(controller, "returnMain"));
        Assert.All(creditObjects, c => Assert.True(c.activeSelf));
        Assert.False(creditsScreen.activeSelf);
        Assert.True(mainScreen.activeSelf);
        NoErrors();
    }

    [Fact]
    public void EachLevelCallShowsTheLoadingIndicatorAndLoadsItsLevel()
    {
        for (int i = 0; i <= 5; i++) Host.RegisterLevel(i, "Level" + i, i == 0 ? BuildMenu : (System.Action)(() => { }));
        Host.LoadLevel(0);
        var calls = new[] { ("kitchenLoad", 1), ("supplyLoad", 2), ("garageLoad", 3), ("shellload", 4), ("containerload", 5) };
        foreach (var (function, level) in calls)
        {
            GameObject indicator = loading;
            controller.SendMessage(function);
            Assert.True(indicator.activeSelf);
            Host.Frame();
            Assert.Equal(level, Application.loadedLevel);
            Host.LoadLevel(0);
        }

        ShowScreen(levelScreen);
        mainScreen.SetActive(false);
        Press(MakeButton(controller, "mainMenu"));
        Assert.True(mainScreen.activeSelf);
        Assert.False(levelScreen.activeSelf);
        NoErrors();
    }

    [Fact]
    public void ScoresShowTheLevelsFiveAndWriteZeroForMissingOnes()
    {
        PlayerPrefs.SetFloat("Coffee InfusedKitchenscore0", 12);
        PlayerPrefs.SetFloat("Coffee InfusedKitchenscore1", 5);
        Host.BuildScene(BuildMenu);
        ShowScreen(scoresScreen);
        Press(MakeButton(controller, "loadScores", "Kitchen"));
        Assert.Equal(new[] { "12", "5", "0", "0", "0" }, scoreTexts.Select(t => t.text));
        Assert.True(PlayerPrefs.HasKey("Coffee InfusedKitchenscore4"));

        Press(MakeButton(controller, "returnMain"));
        Assert.False(scoresScreen.activeSelf);
        Assert.True(mainScreen.activeSelf);
        NoErrors();
    }

    [Fact]
    public void PauseMenuTogglesOnEscapeShowsControlsAndLeaves()
    {
        Host.RegisterLevel(0, "MainMenu", () => { });
        PauseMenu pause = null;
        Host.BuildScene(() =>
        {
            pause = Add<PauseMenu>("Pause");
            pause.pauseMenu = Obj("PauseScreen");
            pause.controlDiagram = Obj("Controls", null, false);
        });
        Host.Frame();
        Assert.False(pause.pauseMenu.activeSelf);

        Tap(KeyCode.Escape);
        Assert.True(pause.pauseMenu.activeSelf);
        Assert.False(Screen.lockCursor);
        Press(MakeButton(pause.gameObject, "ShowControls"));
        Assert.True(pause.controlDiagram.activeSelf);
        Assert.False(pause.pauseMenu.activeSelf);
        Press(MakeButton(pause.gameObject, "HideControls"));
        Assert.False(pause.controlDiagram.activeSelf);
        Assert.True(pause.pauseMenu.activeSelf);
        Tap(KeyCode.Escape);
        Assert.False(pause.pauseMenu.activeSelf);
        Assert.True(Screen.lockCursor);

        Press(MakeButton(pause.gameObject, "QuitGame"));
        Assert.True(Host.QuitRequested);
        Host.RegisterLevel(3, "Kitchen", () => { });
        Host.LoadLevel(3);
        pause = Add<PauseMenu>("Pause");
        Press(MakeButton(pause.gameObject, "ReturnToMainMenu"));
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }
}
