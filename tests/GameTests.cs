/*
 * Runs the game on one-cell-wide corridors built by Run.Column, with ')' as the ship's start, and
 * checks the scene printed at each show. Cells are 4 units, so a ')' at cell index 12 lies on row
 * 13 under the border and the ship starts at (4, 0, -52).
 */
using Xunit;

public class GameTests
{
    readonly Run run = new Run();

    [Fact]
    public void ShipTurnsAndThrustsUpToItsSpeedLimit()
    {
        var screens = run.Game("axis Horizontal 1\nwait 15\nshow\naxis Horizontal -1\nwait 15\naxis Horizontal 0\n"
            + "hold Thrust\nwait 30\nshow\nwait 10\nrelease Thrust\nwait\nshow\n", Run.Column(new string(' ', 12) + ")"));
        // Fifteen frames of right input turn the ship to 90, and fifteen of left input turn it
        // back, without moving it.
        Assert.Contains("\nShip(Clone) (4, 0, -52) rot 90 volume 0\n", screens[1]);
        // Thirty frames of thrust carry the ship 5.51 north, with the engine at volume 1 while
        // thrust is held.
        Assert.Contains("\nShip(Clone) (4, 0, -46.49) rot 0 volume 1\n", screens[2]);
        Assert.Contains("\nMain Camera (4, 30, -46.49) ", screens[2]);
        // Thrust stops adding at speed 12.75, 0.255 a frame: eleven frames later the ship is 2.8 on.
        Assert.Contains("\nShip(Clone) (4, 0, -43.69) rot 0 volume 0\n", screens[3]);
    }

    [Fact]
    public void FpsShowsTheAverageFrameRate()
    {
        var screens = run.Game("wait 24\nshow\nwait\nshow\n", Run.Column(")"));
        Assert.Contains("\nFPS (0, 0, 0) rot 0 text \"\"\n", screens[1]);
        Assert.Contains("\nFPS (0, 0, 0) rot 0 text \"50.00\"\n", screens[2]);
    }

    [Fact]
    public void ShotsFlyFromAheadOfTheShipAndEndAtWalls()
    {
        var screens = run.Game("hold Fire1\nwait\nshow\nwait 5\nrelease Fire1\nwait\nhold Fire1\nwait\nshow\nwait 60\nshow\n", Run.Column("     )"));
        // The first bullet appears 1.7 ahead of the ship, which stands at -24.
        Assert.Contains("\nBullet(Clone) (4, 0, -22.3) rot 0 ", screens[1]);
        // Holding Fire1 plays one shot, and only a fresh press fires again.
        Assert.Equal(1, Run.Plays(screens, 2));
        Assert.Contains("\nBullet(Clone) (4, 0, -19.5) rot 0 ", screens[2]);
        Assert.Contains("\nBullet(Clone) (4, 0, -22.3) rot 0 ", screens[2]);
        Assert.Equal(2, Run.Plays(screens, 3));
        Assert.DoesNotContain("Bullet", screens[3]);
        Assert.Contains("\nShip(Clone) (4, 0, -24) ", screens[3]);
    }

    [Fact]
    public void ShotLeavingTheViewIsDestroyed()
    {
        var screens = run.Game("hold Fire1\nwait 60\nshow\nwait 20\nshow\n", Run.Column(new string(' ', 12) + ")"));
        Assert.Contains("\nBullet(Clone) (4, 0, -26.7) ", screens[1]);
        // On the first screen the bullet was still short of the top wall at z 0, so its removal
        // here comes from leaving the view.
        Assert.DoesNotContain("Bullet", screens[2]);
    }

    [Fact]
    public void CrashLeavesAnExplosionAndANewShipComesAtTheStart()
    {
        var screens = run.Game("hold Thrust\nwait 100\nrelease Thrust\nshow\nwait 125\nshow\n", Run.Column("     )"));
        Assert.DoesNotContain("Ship(Clone)", screens[1]);
        // The ship has hit the top wall and left an explosion in its place.
        Assert.Contains("\nExplosion(Clone) (4, 0, -2.68) ", screens[1]);
        Assert.Contains("\nShip(Clone) (4, 0, -24) rot 0 ", screens[2]);
        // Each screen begins with the Level object's transform, because the output is split at
        // that object's name.
        Assert.StartsWith("(0, 0, 0) rot 0\nMain Camera (4, 30, -24) ", screens[2]);
    }

    [Fact]
    public void SavePointsLightUpAndTheLastOneIsTheRespawn()
    {
        var screens = run.Game("hold Thrust\nwait 100\nrelease Thrust\nshow\nwait 200\nshow\n", Run.Column("    - - )"));
        Assert.Equal(2, Run.Plays(screens, 3, "save"));
        // The '-' cells lie at z -20 and -28, and the ship starting at -36 passes -28 first; that
        // earlier save point is the one dimmed.
        Assert.Contains("\nSavePoint(Clone) (4, 0, -20) rot 0 material SavePoint color (1, 1, 1, 1) ", screens[1]);
        Assert.Contains("\nSavePoint(Clone) (4, 0, -28) rot 0 material SavePoint color (0.5, 0, 0, 1) ", screens[1]);
        Assert.Contains("\nShip(Clone) (4, 0, -20) rot 0 ", screens[2]);
    }

    [Fact]
    public void ResetRebuildsTheLevel()
    {
        var screens = run.Game("hold Thrust\nhold Fire1\nwait 20\nhold Reset\nwait 2\nshow\n", Run.Column("     )"));
        // The rebuilt ship is 0.02 from its start, and the bullets fired before the reset are
        // gone.
        Assert.Contains("\nShip(Clone) (4, 0, -23.98) ", screens[1]);
        Assert.DoesNotContain("Bullet", screens[1]);
    }
}
