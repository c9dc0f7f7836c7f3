/*
 * Drives the level editor through typed input and checks the text screens that each show prints.
 * In that input, mouse, hold, release, axis, click and field lines act as the user, and wait lets
 * frames pass. Editor runs the input in the editor scene through Run and splits the output into
 * screens, which the tests read from index 1 on. A scene line reads as cell x.z, position (10x, 0,
 * -10z), rotation and material, so a shaped wall is checked by its Wall number and turn. xUnit
 * makes a new instance, and so a new Run, for each test; the save and load tests use its Folder.
 */
using System.IO;
using System.Linq;
using Xunit;

public class EditorTests
{
    readonly Run run = new Run();

    /// <summary>Moves the mouse over a cell, as the editor's camera first sees a 20×20 level.</summary>
    static string Cell(int x, int z) => $"mouse {80 + 32 * x} {784 - 32 * z}\n";

    /// <summary>
    /// One whole click on a cell: move, press, let a frame pass, release, let another pass.
    /// Press(13, 12) moves to (496, 400), since 80 + 32 × 13 = 496 and 784 - 32 × 12 = 400; in the
    /// tests below, button mouse1 erases.
    /// </summary>
    static string Press(int x, int z, string button = "mouse0") => Cell(x, z) + $"hold {button}\nwait\nrelease {button}\nwait\n";

    /// <summary>
    /// The size fields as a 20 by 20 level prints them; tests look for this block to see the fields
    /// put back.
    /// </summary>
    const string Fields20 = "field 20\nlabel x\nfield 20\n";

    string[] Editor(string input) => Run.Screens(run.Host(input, "editor"), "Main Camera");

    [Fact]
    public void PaintingShapesTheWallAndItsNeighbours()
    {
        // Drags a wall across cells 12 to 14 of row 13, then adds one at 13.12, so the middle
        // cell's shape must change with its new neighbour; a class of two Wall numbers lets either
        // listed shape pass.
        var screens = Editor(Cell(12, 13) + "hold mouse0\nwait\n" + Cell(13, 13) + "wait\n" + Cell(14, 13) + "wait\nrelease mouse0\nwait\nshow\n" + Press(13, 12) + "show\n");
        Assert.Contains("\n12.13 (120, 0, -130) rot 180 material Wall5 ", screens[1]);
        Assert.Matches(@"\n13\.13 \(130, 0, -130\) rot 0 material Wall[38] ", screens[1]);
        Assert.Contains("\n14.13 (140, 0, -130) rot 0 material Wall5 ", screens[1]);
        Assert.Matches(@"\n13\.13 \(130, 0, -130\) rot 180 material Wall[27] ", screens[2]);
        Assert.Contains("\n13.12 (130, 0, -120) rot 270 material Wall5 ", screens[2]);
    }

    [Fact]
    public void NothingIsPaintedInTheBorderOrUnderAPanel()
    {
        // Cell 2.13 lies in the border, so it keeps Wall1. Press(4, 21) lands at mouse (208, 112),
        // inside the Tiles panel, which going by the drag test starts at (10, 628, 200, 130). The
        // last press comes while the File saved alert is open.
        string screen = Editor("click ship\nwait\n" + Press(2, 13) + Press(4, 21) + "click Save\nwait\n" + Press(13, 13) + "show\n")[1];
        Assert.Contains("\n2.13 (20, 0, -130) rot 0 material Wall1 ", screen);
        Assert.DoesNotContain("material Ship", screen);
        Assert.Contains("window File saved", screen);
    }

    [Fact]
    public void OneShipUntilErasedAndAWallReplacesIt()
    {
        // The second ship press at 15.13 is ignored while 13.13 holds the ship; after the
        // right-button erase the ship can go there, and the wall tool then paints over it.
        var screens = Editor("click ship\nwait\n" + Press(13, 13) + Press(15, 13) + "show\n" + Press(13, 13, "mouse1") + Press(15, 13) + "click wall\nwait\n" + Press(15, 13) + "show\n");
        Assert.Contains("\n13.13 (130, 0, -130) rot 0 material Ship ", screens[1]);
        Assert.DoesNotContain("\n15.13 ", screens[1]);
        Assert.DoesNotContain("\n13.13 ", screens[2]);
        Assert.Contains("\n15.13 (150, 0, -130) rot 0 material Wall6 ", screens[2]);
    }

    [Fact]
    public void ErasingReshapesTheWallsAround()
    {
        // After 13.13 is erased with the right button, a left press with left ctrl held erases
        // 14.13 too, so 12.13 is left alone as Wall6 at rotation 0.
        string screen = Editor(Cell(12, 13) + "hold mouse0\nwait\n" + Cell(13, 13) + "wait\n" + Cell(14, 13) + "wait\nrelease mouse0\nwait\n"
            + Press(13, 13, "mouse1") + "hold left ctrl\n" + Press(14, 13) + "release left ctrl\nshow\n")[1];
        Assert.Contains("\n12.13 (120, 0, -130) rot 0 material Wall6 ", screen);
        Assert.DoesNotContain("\n13.13 ", screen);
        Assert.DoesNotContain("\n14.13 ", screen);
    }

    [Fact]
    public void CameraScrollsDragsAndZoomsWithinItsClamps()
    {
        // Each screen starts with the camera position. The mouse at the left edge for 10 frames
        // moves x from 155 to 135. Scrolling up for 100 frames stops at z -25, and the Alt drag
        // stops at x 35. After zooming, a click right of centre must paint cell 4.3.
        var screens = Editor("axis EditorHorizontal 1\nwait 10\naxis EditorHorizontal 0\nshow\naxis EditorVertical 1\nwait 100\naxis EditorVertical 0\nshow\n"
            + "mouse 5 384\nwait 10\nshow\nmouse 512 384\nhold left alt\naxis Mouse X 2\nwait 10\nrelease left alt\naxis Mouse X 0\nshow\n"
            + "axis EditorZoom -1\nwait 100\naxis EditorZoom 0\nmouse 612 384\nhold mouse0\nwait\nrelease mouse0\nwait\nshow\n");
        Assert.StartsWith("(155, 100, -125) ", screens[1]);
        Assert.StartsWith("(155, 100, -25) ", screens[2]);
        Assert.StartsWith("(135, 100, -25) ", screens[3]);
        Assert.StartsWith("(35, 100, -25) ", screens[4]);
        Assert.Contains("\n4.3 (40, 0, -30) ", screens[5]);
    }

    [Fact]
    public void PanelsAreDraggedByTheTitleBarAndKeptOnScreen()
    {
        var screens = Editor("mouse 100 130\nhold mouse0\nwait\nmouse 300 330\nwait\nrelease mouse0\nwait\nshow\n"
            + "hold mouse0\nwait\nmouse 2000 -500\nwait\nrelease mouse0\nwait\nshow\n");
        // The drag from (100, 130) to (300, 330) moves Tiles 200 right and 200 up, which is -200
        // in its top-down y. The drag far off screen leaves it at (814, 633), whose far corner
        // (1014, 763) stays inside the 1024 by 768 screen.
        Assert.Contains("\nwindow Tiles (210, 428, 200, 130)\n", screens[1]);
        Assert.Contains("\nwindow Tiles (814, 633, 200, 130)\n", screens[2]);
        Assert.Contains("\nwindow Level (220, 628, 110, 130)\n", screens[2]);
        // No Wall3 to Wall6 may appear, so none of the drags painted a wall.
        Assert.DoesNotMatch("material Wall[3-6]", screens[2]);
    }

    [Fact]
    public void SetSizeRebuildsTheLevelAtTheNewSize()
    {
        string screen = Editor("field 0 12\nfield 1 9\nclick Set size\nwait\nwait\nshow\n")[1];
        // The count expected is the border of the rebuilt board: (12 + 8) × (9 + 6) - 12 × 9 = 300
        // - 108 = 192, with 4 columns and 3 rows of border on each side, as in a saved header.
        Assert.Equal(20 * 15 - 12 * 9, Run.Count(screen, "0"));
        // 16.5 lies in the border column just right of interior columns 4 to 15.
        Assert.Matches(@"\n16\.5 \(160, 0, -50\) rot 270 material Wall[27] ", screen);
        Assert.Contains("\nfield 12\nlabel x\nfield 9\n", screen);
    }

    [Fact]
    public void BadOrUnchangedSizePutsTheFieldsBack()
    {
        // Three failing Set size clicks: a width of 1, then a height of ab, then no change at all;
        // after each one the painted wall stays and both fields read 20 again.
        var screens = Editor(Press(13, 13) + "field 0 1\nclick Set size\nwait 2\nshow\nfield 1 ab\nclick Set size\nwait 2\nshow\nclick Set size\nwait 2\nshow\n");
        foreach (var screen in screens.Skip(1))
        {
            Assert.Contains("\n13.13 (130, 0, -130) rot 0 material Wall6 ", screen);
            Assert.Contains(Fields20, screen);
        }
    }

    [Fact]
    public void ClearRebuildsAFreshLevel()
    {
        string screen = Editor(Press(13, 13) + "click Clear\nwait\nwait\nshow\n")[1];
        Assert.DoesNotContain("\n13.13 ", screen);
        // 28 × 26 - 20 × 20 = 328, the border of the default board.
        Assert.Equal(28 * 26 - 20 * 20, Run.Count(screen, "0"));
    }

    [Fact]
    public void SaveWritesTheLevelFile()
    {
        string screen = Editor(Press(13, 13) + "click ship\nwait\n" + Press(15, 13) + "click Save\nwait\nshow\n")[1];
        Assert.Contains("\nwindow File saved (412, 359, 200, 50)\nbutton OK\n", screen);
        string[] lines = File.ReadAllLines(Path.Combine(run.Folder, "level01.txt"));
        Assert.Equal(new[] { "2DShooter level file", "20,20,4,3" }, lines.Take(2));
        Assert.Equal(28 * 26, lines[2].Length);
        Assert.Equal(28 * 26, lines[3].Length);
        // Index 13 × 28 + 13 is row 13, column 13, the painted wall; 13 × 28 + 15 is the ship.
        Assert.Equal(6 + 32, lines[2][13 * 28 + 13]);
        Assert.Equal(9 + 32, lines[2][13 * 28 + 15]);
        Assert.Equal(2 + 32, lines[3][2 * 28 + 5]);
    }

    [Fact]
    public void SaveThatCannotWriteSaysSo()
    {
        // A folder at the file's path makes the write fail.
        Directory.CreateDirectory(Path.Combine(run.Folder, "level01.txt"));
        Assert.Contains("\nwindow Saving failed! ", Editor("click Save\nwait\nshow\n")[1]);
    }

    [Fact]
    public void LoadRebuildsTheSavedLevel()
    {
        // Saves a wall and a ship, shrinks the board, then loads; the ship press at 17.13 after
        // loading is ignored because the loaded ship is already placed, so the scene must match
        // the saved one.
        var screens = Editor(Press(13, 13) + "click ship\nwait\n" + Press(15, 13) + "click Save\nwait\nclick OK\nwait\nshow\n"
            + "field 0 12\nfield 1 9\nclick Set size\nwait\nclick Load\nwait\nwait\nclick ship\nwait\n" + Press(17, 13) + "show\n");
        // Keeps the scene lines above the first window and sorts them, so the two screens compare
        // as sets of objects in any order.
        string[] Objects(string screen) => screen.Substring(0, screen.IndexOf("\nwindow")).Split('\n').Order().ToArray();
        Assert.Equal(Objects(screens[1]), Objects(screens[2]));
        // Loading also puts the size fields back to 20 by 20.
        Assert.Contains("\n" + Fields20 + "button Set size\nbutton Load\nbutton Save\nwindow File loaded ", screens[2]);
    }

    [Fact]
    public void LoadOfAMissingOrForeignFileFails()
    {
        // The first run has no level file; the second writes one whose first line is not the
        // expected header.
        Assert.Contains("\nwindow Loading failed! ", Editor("click Load\nwait\nwait\nshow\n")[1]);
        File.WriteAllText(Path.Combine(run.Folder, "level01.txt"), "Another file\n20,20,4,3\n");
        Assert.Contains("\nwindow Loading failed! ", Editor("click Load\nwait\nwait\nshow\n")[1]);
    }

    [Fact]
    public void OkOrReturnClosesTheAlert()
    {
        // The alert is closed once by its OK button and once by holding Return.
        var screens = Editor("click Save\nwait\nclick OK\nwait 2\nshow\nclick Save\nwait\nhold return\nwait 2\nshow\n");
        Assert.All(screens.Skip(1), screen => Assert.DoesNotContain("window File saved", screen));
    }
}
