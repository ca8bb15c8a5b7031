/*
 * Drives the whole game through the Play helper: each test builds a fresh game from an optional
 * language, screen size or saved-preference file, then issues scripted commands such as taps, cell
 * picks, waits, typing and background time. Results are read from the text snapshot given by Show,
 * the list given by Tappable, or the game's components directly. The tests cover start-up, layout
 * per screen ratio, menus, digit entry, notes, error display, training helpers, the chronometer,
 * pause, end screens and ads. Some assertions read process-wide state such as Camera.main,
 * Engine.quit and CultureInfo.CurrentCulture, and the culture test restores the culture in a
 * finally block.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
    [Theory]
    [InlineData("fr_FR.UTF-8", "frenchReserve")]
    [InlineData("en_US.UTF-8", "englishReserve")]
    public void StartPicksTheLanguageFadesTheMenuInAndReadsTheSavedChoices(string lang, string art)
    {
        // Seeds the preferences file with tab-separated key and value lines, the format
        // PlayerPrefs reads, so the game starts with a saved name and with beginner help turned
        // off.
        string prefs = Path.GetTempFileName();
        File.WriteAllLines(prefs, new[] { "pseudo\tann", "beginner\tfalse" });
        Play play = new Play(lang, prefs: prefs);
        // The LANG value picks the french or english art set; right after start the first button
        // is drawn at alpha 0.00, and after two seconds the alpha suffix is gone, which is how the
        // fade-in is checked.
        Assert.Contains("menuBouton1 " + art + "[0] alpha 0.00 on MenuHasa", play.Show());
        play.Do("wait 2");
        Assert.Contains("menuBouton1 " + art + "[0] on MenuHasa", play.Show());
        Assert.Equal("ann", play.zeGame.GetComponent<database>().pseudo);
        Assert.False(play.Game.beginnerHelp);
        Assert.True(Camera.main.GetComponent<AdsController>().adIsShowing);
    }

    [Theory]
    [InlineData(1920, 1080, 28)]
    [InlineData(1280, 820, 33)]
    [InlineData(1024, 768, 35)]
    public void TheScreenRatioPicksTheLayoutAndTheGridStaysPlayable(int width, int height, float fieldOfView)
    {
        Play play = new Play(width: width, height: height).Grid(training: true);
        // Each size gives its own field of view; for example 1920 by 1080 (ratio 1.78) expects 28,
        // 1280 by 820 (1.56) expects 33 and 1024 by 768 (1.33) expects 35.
        Assert.Equal(fieldOfView, Camera.main.fieldOfView);
        string tappable = play.Tappable();
        // Each of these controls must appear in Tappable's output at this screen size.
        foreach (string name in new[] { "boutonNotes", "MenuQuit", "MenuHelp", "numSelect0", "numSelect9", "beginnerHelpCollider" })
            Assert.Contains(name, tappable);
        var cell = play.Empty()[0];
        play.Put(cell, 5);
        // Cell gives the digit followed by a colour letter, or "." for an empty cell.
        Assert.Equal("5b", play.Cell(cell));
        // Nothing is asserted after this sequence, so picking the bottom-right cell, pausing,
        // continuing, pausing again and leaving only has to run without throwing.
        play.Do("cell 9 9", "tap MenuQuit", "tap _con5", "tap MenuQuit", "tap _qui4");
    }

    [Fact]
    public void MainMenuShowsCreditsOpensTheDifficultiesAndQuits()
    {
        Play play = new Play();
        play.Do("wait 2", "tap MenuCred");
        Assert.Contains("creditsCont englishReserve[16]", play.Show());
        play.Do("tap credits_collider");
        Assert.DoesNotContain("creditsCont", play.Show());
        // MenuEntr turns training on; MenuHasa, tapped later, turns it off again.
        play.Do("tap MenuEntr", "wait 2");
        Assert.True(play.Game.isTraining);
        Assert.Equal("tappable: Debu Facile Norm Diff Comp Retour", play.Tappable());
        play.Do("tap Retour", "wait 2", "tap MenuHasa", "wait 2");
        Assert.False(play.Game.isTraining);
        Assert.Contains("Comp englishReserve[7]", play.Show());
        play.Do("tap Retour", "wait 2", "tap MenuQuit");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void AvancerStartsAGridWithTheDifficultysBlanksAndTheChronoTwoSecondsLater()
    {
        Play play = new Play();
        // Normal difficulty leaves 42 blanks; at 1.5 seconds after Avancer the chrono is still
        // hidden, and one more second later it shows 00:00.
        play.Do("wait 2", "tap MenuHasa", "wait 2", "tap Norm", "tap Avancer", "wait 1.5");
        Assert.Equal(42, play.Empty().Length);
        string screen = play.Show();
        Assert.Contains("numSelect9 base[71] black[9]", screen);
        // The background art is one of bgList, indexed by a single digit.
        Assert.Matches("bgTransf bgList\\[\\d\\]", screen);
        Assert.DoesNotContain("MenuHelp", screen);
        Assert.DoesNotContain("chrono", screen);
        Assert.False(Camera.main.GetComponent<AdsController>().adIsShowing);
        play.Do("wait 1");
        Assert.Contains("chrono \"00:00\"", play.Show());
    }

    [Fact]
    public void ACellThenANumberPlacesItAndTheEraserClearsIt()
    {
        Play play = new Play().Grid(training: false);
        var cell = play.Empty()[0];
        play.Put(cell, 7);
        Assert.Equal("7b", play.Cell(cell));
        play.Put(cell, 0);
        Assert.Equal(".", play.Cell(cell));
        // zeGrid is indexed column first and from zero, so row r and column c sit at [c - 1, r -
        // 1].
        Assert.Equal(0, play.Board.zeGrid[cell.column - 1, cell.row - 1]);
    }

    [Fact]
    public void ANumberFirstTogglesItInTheTappedCellsUntilItIsTappedAgain()
    {
        Play play = new Play().Grid(training: false);
        var (a, b) = (play.Empty()[0], play.Empty()[1]);
        // With numSelect4 held, tapping a puts 4, tapping b puts 4, and tapping a again removes
        // it; after numSelect4 is tapped a second time, tapping a no longer places anything.
        play.Do("tap numSelect4", $"cell {a.row} {a.column}", $"cell {b.row} {b.column}", $"cell {a.row} {a.column}");
        Assert.Equal(".", play.Cell(a));
        Assert.Equal("4b", play.Cell(b));
        play.Do("tap numSelect4", $"cell {a.row} {a.column}");
        Assert.Equal(".", play.Cell(a));
        Assert.Contains($"selector selector alpha", play.Show());
    }

    [Fact]
    public void GivenDigitsCannotBeChanged()
    {
        Play play = new Play().Grid(training: false);
        // Scans cells in row order, index i giving row i / 9 + 1 and column i % 9 + 1 (i = 10
        // gives row 2, column 2), and takes the first cell that is not blank.
        var given = Enumerable.Range(0, 81).Select(i => (row: i / 9 + 1, column: i % 9 + 1)).First(c => !play.Empty().Contains(c));
        string before = play.Cell(given);
        // Solution % 9 + 1 is always another digit (9 gives 1, 4 gives 5); it is tried cell first
        // here and number first on the next line, and neither may change the given digit.
        play.Put(given, play.Solution(given) % 9 + 1);
        play.Do("tap numSelect" + (play.Solution(given) % 9 + 1), $"cell {given.row} {given.column}");
        Assert.Equal(before, play.Cell(given));
    }

    [Fact]
    public void TheNotesButtonSwitchesNoteMode()
    {
        Play play = new Play().Grid(training: false);
        var cell = play.Empty()[0];
        play.Do("tap boutonNotes");
        Assert.Contains("boutonNotes boutonOn", play.Show());
        // In note mode the number buttons switch to the grey set, and a placed digit carries the g
        // letter instead of b.
        Assert.Contains("numSelect3 base[38] grey[3]", play.Show());
        play.Put(cell, 3);
        Assert.Equal("3g", play.Cell(cell));
        play.Do("tap boutonNotes");
        Assert.Contains("boutonNotes boutonOff", play.Show());
        play.Put(cell, 3);
        Assert.Equal("3b", play.Cell(cell));
    }

    [Fact]
    public void AFullGridWithAMistakeAfterAMinuteTurnsItRedAndARightGridEndsTraining()
    {
        Play play = new Play().Grid(training: true);
        // Leaves one blank; waiting past a minute before the last digit makes a wrong full grid
        // show red with no error count.
        play.Solve(left: 1);
        var last = play.Empty()[0];
        play.Do("wait 60");
        int wrong = play.Solution(last) % 9 + 1;
        play.Put(last, wrong);
        Assert.Equal(wrong + "r", play.Cell(last));
        Assert.DoesNotContain("nbError", play.Show());
        play.Put(last, play.Solution(last));
        Assert.Contains("objectFin S_interface.englishReserve[4]", play.Show());
        play.Do("tap fin2Cont", "wait 3");
        // The continue button opens the next training grid, which has 30 blanks.
        Assert.Equal(30, play.Empty().Length);
        Assert.DoesNotContain("objectFin", play.Show());
    }

    [Theory]
    [InlineData("Debu", 0, 1)]
    [InlineData("Diff", 61, 1)]
    [InlineData("Debu", 61, 3)]
    public void OnlyTheErrorCountShowsUnderAMinuteAboveNormalOrWithClusteredMistakes(string difficulty, int seconds, int mistakes)
    {
        Play play = new Play().Grid(training: true, difficulty);
        var empty = play.Empty();
        var wrongCells = mistakes == 1 ? new[] { empty.Last() }
            : empty.GroupBy(c => (c.row - 1) / 3 * 3 + (c.column - 1) / 3).First(g => g.Count() >= 3).Take(3).ToArray();
        // Picks a digit that is the solution of none of the wrong cells, so each placement is
        // surely a mistake.
        int digit = Enumerable.Range(1, 9).First(d => wrongCells.All(c => play.Solution(c) != d));
        // Every other blank is filled correctly first, so the wrong digits placed after the wait
        // complete the grid.
        foreach (var cell in empty.Except(wrongCells)) play.Put(cell, play.Solution(cell));
        play.Do("wait " + seconds);
        foreach (var cell in wrongCells) play.Put(cell, digit);
        Assert.Contains($"nbError \"{mistakes}\"", play.Show());
        Assert.Contains("errorText \"errors:\"", play.Show());
        // In these cases the count is shown instead of turning the wrong cells red.
        Assert.All(wrongCells, c => Assert.Equal(digit + "b", play.Cell(c)));
    }

    [Fact]
    public void TrainingMarksTheNumbersThatFitACellAndTheCellsWhereAHeldNumberFits()
    {
        Play play = new Play().Grid(training: true);
        var cell = play.Empty()[0];
        int digit = play.Solution(cell);
        // The first given digit in the chosen cell's row cannot fit that cell, so no helper may
        // mark its button.
        int inRow = Enumerable.Range(0, 9).Select(c => play.Board.zeGrid[c, cell.row - 1]).First(d => d != 0);
        play.Do($"cell {cell.row} {cell.column}");
        string screen = play.Show();
        Assert.Contains("helperBlock(Clone) helperBlock on numSelect" + digit, screen);
        Assert.DoesNotContain("on numSelect" + inRow, screen);
        Assert.DoesNotContain("on numSelect0", screen);
        var given = Enumerable.Range(0, 81).Select(i => (row: i / 9 + 1, column: i % 9 + 1)).First(c => !play.Empty().Contains(c));
        // Selecting a given cell and then holding the cell's solution digit moves the helpers onto
        // the cells where that digit fits.
        play.Do($"cell {given.row} {given.column}", "tap numSelect" + digit);
        screen = play.Show();
        Assert.Contains($"helperBlock(Clone) helperBlock on cell {cell.row} {cell.column}", screen);
        Assert.DoesNotContain("helperBlock on numSelect", screen);
    }

    [Fact]
    public void TheBeginnerBubbleShowsOnceTheCameraStopsAndStaysHiddenAfterARestart()
    {
        Play play = new Play();
        // At 0.5 seconds after Avancer the bubble is not yet shown; it appears by 1.5 seconds.
        play.Do("wait 2", "tap MenuEntr", "wait 2", "tap Debu", "tap Avancer", "wait 0.5");
        Assert.DoesNotContain("bHelpFond", play.Show());
        play.Do("wait 1");
        Assert.Contains("bHelpFond englishReserve[17]", play.Show());
        play.Do("tap beginnerHelpCollider");
        Assert.DoesNotContain("bHelpFond", play.Show());
        play.Do("tap MenuHelp");
        Assert.Contains("bHelpFond englishReserve[17]", play.Show());
        // A new game reading the same preferences file starts without the bubble, so dismissing it
        // was saved.
        Play again = new Play(prefs: play.prefs).Grid(training: true);
        Assert.DoesNotContain("bHelpFond", again.Show());
    }

    [Fact]
    public void TheChronoShowsMinutesAndSecondsAndCountsTimeInTheBackground()
    {
        Play play = new Play().Grid(training: false);
        play.Do("wait 65");
        // 65 waited seconds read 01:05, with one second of slack for the time spent before the
        // wait.
        Assert.Matches("chrono \"01:0[56]\"", play.Show());
        chronometer chrono = play.Game.chrono.GetComponent<chronometer>();
        float before = chrono.GetTime();
        play.Do("background 2");
        Assert.True(chrono.GetTime() - before >= 1);
        // A day-first date and a 12-hour clock with AM/PM check that time spent in the background
        // is measured the same under another culture.
        CultureInfo phone = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        phone.DateTimeFormat.ShortDatePattern = "dd.MM.yyyy";
        phone.DateTimeFormat.LongTimePattern = "h:mm:ss tt";
        CultureInfo.CurrentCulture = phone;
        before = chrono.GetTime();
        try {
            play.Do("background 2");
        } finally {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        }
        Assert.InRange(chrono.GetTime() - before, 1, 4);
    }

    [Fact]
    public void MenuQuitPausesTheGridAndLeavesIt()
    {
        Play play = new Play().Grid(training: false);
        play.Do("tap MenuQuit");
        Assert.Contains("pauseFond S_interface.englishReserve[5]", play.Show());
        play.Do("tap _con5");
        Assert.DoesNotContain("pauseFond", play.Show());
        play.Do("tap MenuQuit", "tap _qui4", "wait 2");
        Assert.Equal("tappable: MenuHasa MenuEntr MenuQuit MenuCred", play.Tappable());
        // Leaving the grid clears the board's block array.
        Assert.Null(play.Board.blocgrille[0, 0]);
    }

    [Fact]
    public void EndScreensGoBackToTheMenuOrToANextGrid()
    {
        Play training = new Play().Grid(training: true);
        training.Solve();
        // A finished training grid goes back to the menu, while a timed one offers the next grid,
        // also with 30 blanks, or the menu.
        training.Do("tap fin2Back", "wait 2");
        Assert.Equal("tappable: MenuHasa MenuEntr MenuQuit MenuCred", training.Tappable());
        Play timed = new Play().Grid(training: false);
        timed.Solve();
        timed.Do("tap nextGrid", "wait 3");
        Assert.Equal(30, timed.Empty().Length);
        timed.Solve();
        timed.Do("tap backToMenu", "wait 2");
        Assert.Equal("tappable: MenuHasa MenuEntr MenuQuit MenuCred", timed.Tappable());
    }

    [Fact]
    public void AdsHideDuringAGridAndShowBackInTheMenu()
    {
        Play play = new Play().Grid(training: false);
        AdsController ads = Camera.main.GetComponent<AdsController>();
        Assert.False(ads.adIsShowing);
        play.Do("tap MenuQuit", "tap _qui4");
        // The ad shows again once the pause panel's leave button returns to the menu.
        Assert.True(ads.adIsShowing);
    }
}
