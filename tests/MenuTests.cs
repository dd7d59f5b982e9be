/*
 * Loads the main menu scene before each test and presses its buttons by object name, checking
 * which screens show and which level loads. The constructor registers the menu as level 0 and five
 * empty levels named from Scenes.LevelNames, so loading any of them only swaps the loaded level.
 * Lookups use GameObject.Find, which sees only active objects, so a null result means a screen is
 * inactive or gone. The pause test replaces level 0 with an empty scene and builds its own pause
 * menu.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : EngineTest
{
    /// <summary>The start's menu scene as level 0, and empty levels 1 to 5.</summary>
    public MenuTests()
    {
        Host.RegisterLevel(0, "MainMenu", Scenes.Menu);
        for (int i = 1; i <= 5; i++) Host.RegisterLevel(i, Scenes.LevelNames[i - 1], () => { });
        Host.LoadLevel(0);
    }

    static GameObject Find(string name) { return GameObject.Find(name); }

    /// <summary>
    /// Presses the Button component on the named object through the Press overload that takes a
    /// Button.
    /// </summary>
    static void Press(string button) { Press(Find(button).GetComponent<Button>()); }

    [Fact]
    public void CreditsHideEntriesAndReturnMainShowsAllAndTheMainScreen()
    {
        Press("Credits");
        GameObject credits = Find("CreditsScreen");
        Assert.True(credits.activeSelf);
        // The seven credit entries are looked up while the credits screen is active, since Find
        // cannot see them otherwise.
        GameObject[] entries = new[] { "maddy", "james", "jacob", "rory", "ghoul", "ben", "coffee" }.Select(p => Find("Credit " + p)).ToArray();
        Press("Credit maddy");
        Press("Credit coffee");
        Assert.False(entries[0].activeSelf);
        Assert.False(entries[6].activeSelf);
        Assert.True(entries[1].activeSelf);

        // Back shows every hidden entry again, hides the credits and shows the main screen; Close
        // hides the credits as well.
        Press("CreditsBack");
        Assert.All(entries, c => Assert.True(c.activeSelf));
        Assert.False(credits.activeSelf);
        Assert.True(Find("MainScreen").activeSelf);
        Press("Credits");
        Press("CreditsClose");
        Assert.False(credits.activeSelf);
        NoErrors();
    }

    [Fact]
    public void EachLevelCallShowsTheLoadingIndicatorAndLoadsItsLevel()
    {
        // Each message name is paired with the level index it must load.
        var calls = new[] { ("kitchenLoad", 1), ("supplyLoad", 2), ("garageLoad", 3), ("shellload", 4), ("containerload", 5) };
        foreach (var (function, level) in calls)
        {
            GameObject indicator = Find("MenuController").GetComponent<Loadingscreen>().loadingscreen;
            Find("MenuController").SendMessage(function);
            Assert.True(indicator.activeSelf);
            // The loading indicator shows at once; the loaded level is checked after the next
            // frame.
            Host.Frame();
            Assert.Equal(level, Application.loadedLevel);
            // Reloading the menu gives each call a fresh menu scene.
            Host.LoadLevel(0);
        }

        Press("Play");
        Press("LevelsBack");
        Assert.True(Find("MainScreen").activeSelf);
        // After LevelsBack the level screen is not found, so it is inactive or removed.
        Assert.Null(Find("LevelScreen"));
        NoErrors();
    }

    [Fact]
    public void ScoresShowTheLevelsFiveAndWriteZeroForMissingOnes()
    {
        // Kitchen score slots 0 and 1 are stored, and slots 2 to 4 are absent.
        PlayerPrefs.SetFloat("Coffee InfusedKitchenscore0", 12);
        PlayerPrefs.SetFloat("Coffee InfusedKitchenscore1", 5);
        Press("Scores");
        Press("Scores Kitchen");
        // Score1 to Score5 show slots 0 to 4. Missing slots show 0 and, as the HasKey check shows,
        // are written back.
        Assert.Equal(new[] { "12", "5", "0", "0", "0" }, Enumerable.Range(1, 5).Select(i => Find("Score" + i).guiText.text));
        Assert.True(PlayerPrefs.HasKey("Coffee InfusedKitchenscore4"));

        Press("ScoresBack");
        Assert.Null(Find("ScoresScreen"));
        Assert.True(Find("MainScreen").activeSelf);
        NoErrors();
    }

    [Fact]
    public void PauseMenuTogglesOnEscapeShowsControlsAndLeaves()
    {
        // Level 0 is replaced by an empty scene, so returning to the main menu loads nothing.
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

        // Escape toggles the pause screen: pausing frees the cursor and resuming locks it again.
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

        // QuitGame shows up as a quit request on the host.
        Press(MakeButton(pause.gameObject, "QuitGame"));
        Assert.True(Host.QuitRequested);
        Host.RegisterLevel(3, "Kitchen", () => { });
        // Loading level 3 replaces the scene, so a new PauseMenu is added before returning to the
        // menu by name.
        Host.LoadLevel(3);
        pause = Add<PauseMenu>("Pause");
        Press(MakeButton(pause.gameObject, "ReturnToMainMenu"));
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }
}
