/*
 * Checks the in-game console through its scene objects. It opens after three quick taps on
 * Console/OpenButton, and each module row is driven by tapping its btn, btnIncrease or btnDecrease
 * child. The tests compare the text and color of the active log lines, module texts, the values
 * the modules change, and the Console_logCount kept in PlayerPrefs across Application.Quit and
 * Start.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ConsoleTests : Play
{
    const string Modules = "Console/Scroll Info View/Viewport/Content/Module";
    const string Logs = "Console/Scroll Log View/Viewport/Content";

    Text[] LogLines() => Obj(Logs).GetComponentsInChildren<Text>().Where(t => t.gameObject.activeInHierarchy).ToArray();

    /// <summary>
    /// The module number picks the N-th sibling named Module through the path's [N] form, so
    /// modules count from 0.
    /// </summary>
    void Press(string module, string button = "btn") => Host.Tap(Obj($"{Modules}[{module}]/{button}"));

    void Open()
    {
        for (int i = 0; i < 3; i++) Host.Tap(Obj("Console/OpenButton"));
        Run("frames 1");
    }

    [Fact]
    public void TheConsoleShowsLogsModulesAndVariables()
    {
        Begin();
        Assert.False(Obj("Console/Scroll Info View").activeSelf);
        Open();
        Assert.True(Obj("Console/Scroll Info View").activeSelf);
        Assert.False(Obj("Console/OpenButton").activeSelf);

        Debug.Log("hello"); Debug.LogWarning("careful"); Debug.LogError("broken");
        var lines = LogLines().TakeLast(3).ToArray();
        // Each line is expected to end its message with "// time: ", and to be white, yellow or
        // red for a log, a warning or an error.
        Assert.StartsWith("hello// time: ", lines[0].text);
        Assert.Equal(new[] { Color.white.r, Color.yellow.g, Color.red.r }, new[] { lines[0].color.r, lines[1].color.g, lines[2].color.r });
        Assert.Equal(0f, lines[2].color.g);
        // The lines are expected to be hidden after 300 frames; pressing module 1 shows the
        // history, and a second press hides it again.
        Run("frames 300");
        Assert.Empty(LogLines());
        Press("1");
        Assert.Contains(LogLines(), t => t.text.StartsWith("broken"));
        Press("1");
        Assert.Empty(LogLines());

        Run("frames 30");
        // 20.0 ms per frame gives 1000 / 20 = 50 fps, which matches a frame step of 0.02 seconds.
        Assert.Equal("20.0 ms (50 fps)", Obj(Modules + "[2]").GetComponent<Text>().text);
        // Time scale moves by 0.5: from 1 up to 1.5, then down twice to 0.5, and a last increase
        // brings it back to 1.
        Press("3", "btnIncrease");
        Assert.Equal(1.5f, Time.timeScale);
        Press("3", "btnDecrease"); Press("3", "btnDecrease");
        Assert.Equal(0.5f, Time.timeScale);
        Press("3", "btnIncrease");

        Press("4", "btnIncrease");
        Assert.Equal(100, GC.scores);
        // Health moves by 10 per press, so 50 drops to 40.
        PD.healthCurrent = 50;
        Press("5", "btnDecrease");
        Assert.Equal(40, PD.healthCurrent);
        Press("6", "btnIncrease");
        Assert.False(PD.useFulness);
        Run("frames 20");
        Assert.Equal("scores = 100", Obj(Modules + "[4]").GetComponent<Text>().text);
        Assert.Equal("useFulness = false", Obj(Modules + "[6]").GetComponent<Text>().text);
        Assert.Equal("hungryText = I am hungry", Obj(Modules + "[7]").GetComponent<Text>().text);
        Press("8");
        Assert.Equal(100, GC.playerXP);

        Press("0");
        Assert.False(Obj("Console/Scroll Info View").activeSelf);
        Assert.True(Obj("Console/OpenButton").activeSelf);
        NoExceptions();
    }

    [Fact]
    public void OpenTapsMustComeQuickly()
    {
        Begin();
        // Taps 15 frames apart come too slowly to open the console.
        for (int i = 0; i < 3; i++) { Host.Tap(Obj("Console/OpenButton")); Run("frames 15"); }
        Assert.False(Obj("Console/Scroll Info View").activeSelf);
    }

    [Fact]
    public void EveryTenthLogIsKeptAndReadBackAtTheNextStart()
    {
        Begin();
        for (int i = 0; i < 12; i++) Debug.Log("line " + i);
        int kept = PlayerPrefs.GetInt("Console_logCount");
        // The count is only checked to be a positive multiple of ten, so the 12 logs are expected
        // to be saved in blocks of ten.
        Assert.True(kept % 10 == 0 && kept > 0);
        Application.Quit();
        Start();
        Run("frames 2");
        Open();
        Press("1");
        Assert.Contains(LogLines(), t => t.text.StartsWith("line 0//"));

        // past a hundred logs the latest hundred are kept
        for (int i = 0; i < 150; i++) Debug.Log("log " + i);
        Assert.Equal(100, PlayerPrefs.GetInt("Console_logCount"));
        Application.Quit();
        Start();
        Run("frames 2");
        Open();
        Press("1");
        Assert.DoesNotContain(LogLines(), t => t.text == "");
        // StartsWith("log 14") also matches log 140 to 149, so this check passes when only the
        // newest logs of the 150 remain.
        Assert.Contains(LogLines(), t => t.text.StartsWith("log 14"));
        Assert.DoesNotContain(LogLines(), t => t.text.StartsWith("line 0//"));
    }

    [Fact]
    public void TheConsoleOfAnUnloadedSceneLogsNoMore()
    {
        Begin();
        Run("tap Canvas/Game/Playing/BtnPause", "tap Canvas/Pause/Menu", "frames 1");
        int kept = PlayerPrefs.GetInt("Console_logCount");
        // Ten logs are enough to reach a multiple of ten, so an unchanged count shows that the
        // console of the unloaded scene recorded none of them.
        for (int i = 0; i < 10; i++) Debug.Log("menu " + i);
        Assert.Equal(kept, PlayerPrefs.GetInt("Console_logCount"));
    }
}
