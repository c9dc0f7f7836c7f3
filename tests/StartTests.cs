/*
 * Starts the host as the editor or as the game and checks what it prints. One test runs the host
 * inside this process, so that Manager's static grid can be read after a level file loads. The
 * other checks cover the editor's fresh bordered level and panels, and a level file whose header
 * differs, which must produce no cloned objects.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

public class StartTests
{
    readonly Run run = new Run();

    [Fact]
    public void EditorStartsWithFreshLevelAndPanels()
    {
        string output = run.Host("wait\nshow\n", "editor");
        // Editor tiles are named column.row from 10-unit cells, so 3.2 stands at (30, 0, -20); 28
        // × 26 - 20 × 20 = 328 such objects are expected, and cell 4.3, just inside the border
        // corner, has none.
        Assert.Equal(28 * 26 - 20 * 20, Run.Count(output, "0"));
        Assert.Contains("\n3.2 (30, 0, -20) rot 0 material Wall1 ", output);
        Assert.Matches(@"5\.2 \(50, 0, -20\) rot 180 material Wall[27] ", output);
        Assert.Matches(@"3\.5 \(30, 0, -50\) rot 90 material Wall[27] ", output);
        Assert.Matches(@"24\.5 \(240, 0, -50\) rot 270 material Wall[27] ", output);
        Assert.Matches(@"5\.23 \(50, 0, -230\) rot 0 material Wall[27] ", output);
        Assert.DoesNotMatch(@"(?m)^4\.3 ", output);
        Assert.EndsWith("window Tiles (10, 628, 200, 130)\ntoolbar [wall] ship\nwindow Level (220, 628, 110, 130)\nbutton Clear\nfield 20\nlabel x\nfield 20\nbutton Set size\nbutton Load\nbutton Save\n", output);
    }

    /// <summary>The only test that runs the host in this process, so that Manager's grid can be read.</summary>
    [Fact]
    public void GamePlacesTheLevelFileAndSetsTheGrid()
    {
        string path = Path.Combine(AppContext.BaseDirectory, "level01.txt");
        string[] level = File.ReadAllText(path).Split('\n');
        var output = new StringWriter();
        Console.SetIn(new StringReader("wait 2\nshow\n"));
        Console.SetOut(output);
        // Console input and output are swapped before the entry point is invoked, so the script
        // comes from a string here and the screen is read back from the writer.
        Assembly.Load("host").EntryPoint.Invoke(null, new object[] { new[] { "game", path } });
        string screen = output.ToString();
        const int w = 24;
        Assert.Equal((w, 4, level[2].Length), (Manager.w, Manager.tileSize, Manager.wall));
        // These are the neighbour offsets in the flat grid: one cell each way along a row, one row
        // each way, then the four diagonals.
        Assert.Equal(new[] { 1, -1, w, -w, w + 1, w - 1, -w + 1, -w - 1 }, Manager.dir);
        for (int i = 0; i < level[2].Length; i++)
        {
            // Tile characters are offset from space; tiles 1 to 8 are walls, which are the
            // characters '!' to '(' counted below.
            int tile = level[2][i] - 32;
            bool wall = tile >= 1 && tile <= 8;
            Assert.Equal(wall ? Manager.wall : Manager.space, Manager.levelBase[i]);
            // Cell i sits at x = i % 24 × 4 and z = -(i / 24) × 4, and it turns 90 for each step
            // of the fourth line's character above space; for example, i = 25 gives (4, 0, -4).
            if (wall) Assert.Contains($"\nWall(Clone) ({i % w * 4}, 0, {-(i / w) * 4}) rot {(level[3][i] - 32) * 90} material Wall{tile} ", screen);
        }
        Assert.Equal(level[2].Count(c => c > ' ' && c <= '('), Run.Count(screen, "Wall(Clone)"));
        foreach (var line in new[] { "Ship(Clone) (24, 0, -24) ", "Main Camera (24, 30, -24) ", "Enemy(Clone) (68, 0, -40) ", "EnemyTrigger(Clone) (68, 0, -40) ",
            "SimpleEnemy(Clone) (48, 0, -20) ", "SimpleEnemyTrigger(Clone) (48, 0, -20) ", "Turret(Clone) (72, 0, -16) ", "SavePoint(Clone) (52, 0, -44) ", "FPS " })
            Assert.Contains("\n" + line, screen);
    }

    [Fact]
    public void LevelFileWithAnotherHeaderBuildsNoLevel()
    {
        string path = Path.Combine(run.Folder, "other.txt");
        File.WriteAllText(path, "Another file\n2,1,1,1\n!!!!!)!!!!!!\n            \n");
        Assert.DoesNotContain("(Clone)", run.Host("wait 2\nshow\n", "game", path));
    }
}
