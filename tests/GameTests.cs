/*
 * xUnit tests that drive the game by passing text commands (click, open, touch, drag, release,
 * wait, swipe, gui, type, show) to a GameScene and checking what it writes to the console. Each
 * test instance clears PlayerPrefs, sends Console output to a StringWriter and loads a fresh
 * scene. Play then runs commands in order and returns only the text they added. Draw expands
 * drawing paths into command sequences, and Rows formats expected board rows the way the board
 * prints them. Parallel runs are turned off because every test shares the global PlayerPrefs and
 * Console.Out.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each part of the game played from the start on the host's scene, with fresh prefs, reading what it prints.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Five paths that solve the first Easy level; the completion, reload and home tests replay
    /// them. In each path the first two numbers are the pet's cell and the rest are the cells
    /// dragged through.
    /// </summary>
    static readonly string[] Easy1 = Draw("0 0 0 1 0 2 0 3 0 4", "1 0 2 0 3 0 4 0 4 1", "1 1 2 1 3 1 3 2 4 2 4 3 4 4", "2 2 1 2 1 3 1 4 2 4", "2 3 3 3 3 4");
    /// <summary>
    /// Holds all output for the whole test, so Play slices off only its own part.
    /// </summary>
    readonly StringWriter output = new StringWriter();
    GameScene scene;

    public GameTests()
    {
        // Prefs are cleared before Load, because the scene reads saved stage, sound and progress
        // when it loads; otherwise values from an earlier test would leak in.
        PlayerPrefs.DeleteAll();
        // Redirected before Load so that text the scene prints at startup is captured too.
        Console.SetOut(output);
        scene = GameScene.Load();
    }

    /// <summary>
    /// Each path: the pet touched, then the cells dragged through, then the release.
    /// </summary>
    static string[] Draw(params string[] paths)
    {
        // Split with a limit of 3 keeps the pet's x and y apart and leaves the dragged cells as
        // one string, so "2 3 3 3 3 4" becomes "touch 2 3", "drag 3 3 3 4", "release". A path
        // needs at least one dragged cell after the pet, or w[2] does not exist.
        return paths.Select(p => p.Split(' ', 3)).SelectMany(w => new[] { "touch " + w[0] + " " + w[1], "drag " + w[2], "release" }).ToArray();
    }

    static string Rows(params string[] rows)
    {
        // Each row gets a two-space indent and a newline, so Rows("0 1", "2 .") gives "  0 1\n  2
        // .\n" and Contains matches consecutive printed rows.
        return string.Concat(rows.Select(r => "  " + r + "\n"));
    }

    string Play(params string[] lines)
    {
        // The current length marks where this call's output begins.
        int start = output.ToString().Length;
        foreach (var line in lines)
        {
            scene.Run(line);
        }
        return output.ToString().Substring(start);
    }

    [Fact]
    public void StartShowsHomeWithMusicAndTheSavedSound()
    {
        Assert.Contains("screen HOME, sound pref 0, volume 1, music playing", Play("show"));
        PlayerPrefs.SetInt("sound", 1);
        // The scene is reloaded so it reads the changed pref; sound pref 1 maps to volume 0.
        scene = GameScene.Load();
        Assert.Contains("screen HOME, sound pref 1, volume 0, music playing", Play("show"));
    }

    [Fact]
    public void StagesOpenLevelSelectForTheirStage()
    {
        Assert.Contains("screen LEVEL", Play("click Hard", "show"));
        // Hard stores stage 2, and Medium below stores 1.
        Assert.Equal(2, PlayerPrefs.GetInt("stage"));
        Assert.Contains("page 1 at x 0: 1 level1 pulsing, 2 level1 locked", Play("show"));
        Assert.Contains("screen LEVEL", Play("click Home", "open Stages", "click Medium", "show"));
        Assert.Equal(1, PlayerPrefs.GetInt("stage"));
        Assert.Contains("screen HOME", Play("click Home", "open Stages", "click Back", "show"));
    }

    [Fact]
    public void LevelSelectShowsProgressOnTheCurrentPage()
    {
        PlayerPrefs.SetInt("Easy", 20);
        PlayerPrefs.SetInt("Easymax", 20);
        var shown = Play("click Easy", "wait 2", "show");
        // Pages sit 300 units apart: page n is at x -300(n-1). With progress at 20, level 20
        // pulses and 21 is locked.
        Assert.Contains("page 2 at x -300: 16 level0, 17 level0, 18 level0, 19 level0, 20 level1 pulsing, 21 level1 locked", shown);
        var pulse = scene.Find("Level 20").transform;
        // Twelve samples taken 0.1 s apart cover 1.2 s of the pulse; its scale swing must fall
        // between 0.05 and 0.1.
        var scales = Enumerable.Range(0, 12).Select(_ =>
        {
            Play("wait 0.1");
            return pulse.localScale.x;
        }).ToList();
        Assert.InRange(scales.Max() - scales.Min(), 0.05f, 0.1f);
        Assert.Equal("dot0", scene.Find("Dot 2").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.Equal("dot1", scene.Find("Dot 1").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.Contains("Level 21 is not interactable", Play("click Level 21"));
    }

    [Fact]
    public void PagesStepAndASwipeSnapsToTheNearest()
    {
        Assert.Contains("page 3 at x -600:", Play("click Easy", "click Next Page", "click Next Page", "show"));
        Assert.Contains("page 2 at x -300:", Play("click Prev Page", "show"));
        // A swipe of -400 from -300 moves toward -700, and the nearest page is 3 at -600. The
        // swipe of 250 from -600 reaches -350, which snaps back to page 2 at -300.
        Assert.Contains("page 3 at x -600:", Play("swipe -400", "show"));
        Assert.Contains("page 2 at x -300:", Play("swipe 250", "show"));
    }

    [Fact]
    public void SoundButtonsFlipThePrefTheIconAndTheVolume()
    {
        // Clicking Sound in level select turns the pref from 0 to 1. Clicking it again from the
        // in-game Settings panel turns it back and updates that panel's icon.
        var shown = Play("click Easy", "click Sound", "show");
        Assert.Contains("sound pref 1, volume 0", shown);
        Assert.Contains("Level/Sound sound1", shown);
        shown = Play("click Level 1", "open Settings", "click Sound", "show");
        Assert.Contains("sound pref 0, volume 1", shown);
        Assert.Contains("Settings/Sound sound0", shown);
    }

    [Fact]
    public void HomeFromLevelSelectSettingsAndCompletePanel()
    {
        Assert.Contains("screen HOME", Play("click Easy", "click Home", "show"));
        Assert.Contains("screen HOME", Play("click Easy", "click Level 1", "open Settings", "click Home", "show"));
        Play("click Easy", "click Level 1");
        Play(Easy1);
        // 2.5 s covers the two-second delay before the complete panel and its Home button appear.
        Assert.Contains("screen HOME", Play("wait 2.5", "click Home", "show"));
    }

    /// <summary>
    /// Boards are written as rows split on '|'. A digit is a pet and each digit appears twice, once
    /// for each end of its pair; '.' is an empty cell.
    /// </summary>
    [Theory]
    [InlineData("Easy", "Pet: 5", "5x5", "0 1 . . .|. 2 . . 1|. . 3 . .|. . 4 . .|0 . 3 4 2")]
    [InlineData("Medium", "Pet: 4", "4x6", "0 . . .|1 2 . 0|. . . 2|. . . .|. 3 . .|. 1 3 .")]
    [InlineData("Hard", "Pet: 5", "5x4", ". . 1 . 0|2 1 . . 3|. 4 . 4 .|2 0 3 . .")]
    public void EachStageLoadsItsFirstLevel(string stage, string pets, string size, string board)
    {
        var shown = Play("click " + stage, "click Level 1", "show");
        Assert.Contains("GamePlay/Level: LEVEL: 1\n", shown);
        Assert.Contains("GamePlay/Pets: " + pets + "\n", shown);
        Assert.Contains("GamePlay/Size: " + size + "\n", shown);
        // On level 1 both Prev and Next are off.
        Assert.Contains("GamePlay/Prev (off), GamePlay/Reload, GamePlay/Next (off)", shown);
        Assert.Contains(Rows(board.Split('|')), shown);
    }

    [Fact]
    public void DrawingFollowsTheRules()
    {
        Play("click Easy", "click Level 1");
        // Cells are x then y, so "1 0" is column 1 of row 0. Dragging right to (3,0) and back to
        // (2,0) cuts the line back, leaving it on (1,0) and (2,0).
        var shown = Play("touch 1 0", "drag 2 0 3 0 2 0", "show", "release");
        Assert.Contains("play RemoveLine", shown);
        Assert.Contains(Rows("0 1 1 . ."), shown);
        // Touching (2,0), a cell in the middle of the existing line, continues that line to (4,0),
        // where the other pet 1 sits.
        Assert.Contains(Rows("0 1 1 1 1"), Play("touch 2 0", "drag 3 0 4 0", "release", "show"));
        Assert.Contains(Rows("0 1 1 1 1", "0 2 . . 1"), Play("touch 0 0", "drag 1 0 0 1", "release", "show"));
        // Touching a pet that ends a line clears that line.
        Assert.Contains(Rows("0 1 . . .", "0 2 . . 1"), Play("touch 1 0", "release", "show"));
    }

    [Fact]
    public void ExtendedBoardLinesGoOnFromTheOppositeEdge()
    {
        Play("click Hard", "click Level 1");
        // On the 5-wide Hard board, dragging pet 0 from (4,0) past the right edge carries on at
        // (0,0). Both wrap cells, (-1,0) and (5,0), show 0.
        var shown = Play("touch 4 0", "drag 5 0", "release", "show");
        Assert.Contains(Rows("0 . 1 . 0"), shown);
        Assert.Contains("(-1,0)=0 (5,0)=0", shown);
        // Dragging from (0,0) off the left edge leaves row 0 in its starting state, and no
        // exception text is printed.
        shown = Play("touch 0 0", "drag -1 0", "release", "show");
        Assert.DoesNotContain("Exception", shown);
        Assert.Contains(Rows(". . 1 . 0"), shown);
        // After the line wraps to (0,0) it runs to (1,0) and up through (1,-1). That cell stands
        // for (1,3) in the bottom row, so the wrap cells above and below both show 0.
        shown = Play("touch 4 0", "drag 5 0", "release", "touch 0 0", "drag 1 0 1 -1", "release", "show");
        Assert.Contains(Rows("0 0 1 . 0", "2 1 . . 3", ". 4 . 4 .", "2 0 3 . ."), shown);
        Assert.Contains("(1,-1)=0", shown);
        Assert.Contains("(1,4)=0", shown);
    }

    [Fact]
    public void HintOnAnExtendedBoardDrawsThroughTheWrapCells()
    {
        var shown = Play("click Hard", "click Level 1", "click Hint", "show");
        Assert.Contains(Rows("0 0 1 . 0", "2 1 . . 3", ". 4 . 4 .", "2 0 3 . ."), shown);
        // Wrap cells are listed in this order: the top row, then left/right pairs for each row,
        // then the bottom row.
        Assert.Contains("wrap cells: (0,-1)=. (1,-1)=0 (2,-1)=. (3,-1)=. (-1,0)=0 (5,0)=0 (-1,1)=. (5,1)=. (-1,2)=. (5,2)=. (0,4)=. (1,4)=0", shown);
    }

    [Fact]
    public void SolvingShowsTheCompletePanelAfterTwoSecondsAndSavesProgress()
    {
        Play("click Easy", "click Level 1");
        // Waiting 1.5 s after the last release is too early; the 0.6 s added below passes the
        // two-second mark.
        var shown = Play(Easy1) + Play("wait 1.5", "show");
        Assert.DoesNotContain("Complete!", shown);
        shown += Play("wait 0.6", "show");
        Assert.Contains("Complete/Content/Title: Level 1: Complete!", shown);
        Assert.Single(Regex.Matches(shown, "interstitial"));
        // Solving level 1 raises the saved Easy progress to 2, which unlocks level 2.
        Assert.Equal(2, PlayerPrefs.GetInt("Easy"));
        Assert.Contains("page 1 at x 0: 1 level0, 2 level1 pulsing, 3 level1 locked", Play("click Home", "click Easy", "show"));
    }

    [Fact]
    public void RectangularLevelIsSolvedByDrawingItsSolution()
    {
        Play("click Medium", "click Level 1");
        Play(Draw("0 0 1 0 2 0 3 0 3 1", "0 1 0 2 0 3 0 4 0 5 1 5", "1 1 2 1 2 2 1 2 1 3 2 3 3 3 3 2", "1 4 2 4 3 4 3 5 2 5"));
        Assert.Contains("Level 1: Complete!", Play("wait 2.5", "show"));
    }

    [Fact]
    public void NextPrevAndReloadLoadTheRightLevel()
    {
        Play("click Easy", "click Level 1");
        Play(Easy1);
        // Reload puts level 1 back to its unsolved board, even after it is complete.
        var shown = Play("wait 2.5", "click Reload", "show");
        Assert.Contains("LEVEL: 1\n", shown);
        Assert.Contains(Rows("0 1 . . ."), shown);
        shown = Play("click Next", "show");
        Assert.Contains("LEVEL: 2\n", shown);
        // On level 2 Prev turns on, but Next stays off because level 3 has not been reached.
        Assert.Contains("GamePlay/Prev, GamePlay/Reload, GamePlay/Next (off)", shown);
        Assert.Contains("LEVEL: 1\n", Play("click Prev", "show"));
        Play(Easy1);
        Assert.Contains("LEVEL: 2\n", Play("wait 2.5", "click Next", "show"));
        Assert.Contains(Rows("0 . . . ."), Play("touch 0 0", "drag 1 0", "release", "click Reload", "show"));
    }

    [Fact]
    public void HintsDrawTheHintedPair()
    {
        Play("click Easy", "click Level 1");
        // The first hint involves no rewarded video; the second one plays a rewarded video first.
        var shown = Play("click Hint", "show");
        Assert.DoesNotContain("[ads] rewarded", shown);
        Assert.Contains(Rows("0 1 . . .", "0 2 . . 1", "0 . 3 . .", "0 . 4 . .", "0 . 3 4 2"), shown);
        shown = Play("click Hint", "show");
        Assert.Contains("[ads] rewarded video: watched", shown);
        Assert.Contains(Rows("0 1 1 1 1", "0 2 . . 1"), shown);
        // Watching a video from MoreLive draws one more hint pair and closes the panel.
        Assert.Contains(Rows("0 1 1 1 1", "0 2 2 2 1", "0 . 3 2 2"), Play("open MoreLive", "click Watch video", "show"));
        Assert.False(scene.Find("MoreLive").activeSelf);
        Play("open MoreLive", "click Exit");
        Assert.False(scene.Find("MoreLive").activeSelf);
    }

    [Fact]
    public void BackShowsTheInterstitialThenLevelSelect()
    {
        var shown = Play("click Easy", "click Level 1", "click Back", "show");
        Assert.Matches("interstitial(.|\n)*screen LEVEL", shown);
    }

    [Fact]
    public void RateAndMoreOpenTheStorePages()
    {
        var shown = Play("click Rate", "click More");
        Assert.Contains("[store] open the game's page", shown);
        Assert.Contains("[store] open the maker's page", shown);
    }

    [Fact]
    public void DebugOverlayStepsHintsAndLoadsATypedLevel()
    {
        Play("click Easy", "click Level 1");
        Assert.Contains("LEVEL: 2\n", Play("gui Next Level", "show"));
        Assert.Contains("LEVEL: 1\n", Play("gui Prev Level", "show"));
        // Prev Level on level 1 keeps level 1 loaded.
        Assert.Contains(Rows("0 1 . . ."), Play("gui Prev Level", "show"));
        Assert.Contains(Rows("0 1 . . .", "0 2 . . 1"), Play("gui Hint", "show"));
        // The typed number picks which level Load Level opens; level 3 is 6x6.
        Assert.Contains("Size: 6x6", Play("type 3", "gui Load Level", "show"));
    }

    [Fact]
    public void GlowAndTintFollowThePointerWhilePressed()
    {
        Play("click Easy", "click Level 1");
        // Cell (0,0) sits at (-190, 190) and (0,1) at (-190, 95), so rows are 95 units apart and y
        // falls going down. The glow is drawn at z -1 and the tint at z 0.
        Assert.Contains("glow at (-190, 190, -1), tint RGBA(1, 0, 0, 0.2) at (-190, 190, 0)", Play("touch 0 0", "show"));
        Assert.Contains("glow at (-190, 95, -1), tint RGBA(1, 0, 0, 0.2) at (-190, 95, 0)", Play("drag 0 1", "show"));
        // Releasing turns the tint off, while the glow stays at the last cell.
        Assert.Contains("glow at (-190, 95, -1), tint off", Play("release", "show"));
    }

    [Fact]
    public void SettingsContinueClosesThePanel()
    {
        Play("click Easy", "click Level 1", "open Settings", "click Continue");
        Assert.False(scene.Find("Settings").activeSelf);
    }
}
