/*
 * Plays short games through Run.Game, which takes input lines and then rows of a text level map.
 * The tests check enemy, turret, bullet and explosion lines on the printed screens: their
 * positions, headings and counts, along with the figures from Run.Plays. Where paths may differ,
 * they check ranges instead of exact places. One test instead fills Manager's static grid by hand
 * and calls its path finder directly, so its result can be traced cell by cell.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests
{
    readonly Run run = new Run();

    [Fact]
    public void EnemyWakesWhenTheShipComesTurnsToItAndShoots()
    {
        var screens = run.Game("wait 20\naxis Horizontal 1\nwait 15\naxis Horizontal 0\nhold Thrust\nwait 10\nrelease Thrust\nwait 14\nshow\nwait 38\nshow\nwait\nshow\nwait\nshow\n",
            "!!!!!!!!!!!!", "!          !", "!)   *     !", "!          !", "!!!!!!!!!!!!");
        Assert.Contains("\nEnemy(Clone) (20, 0, -8) rot 0\n", screens[1]);
        // At moveSpeed 5.5 it goes 0.11 a frame, and the shot comes 0.75 s after waking, 1.1 ahead.
        Assert.Contains("\nEnemy(Clone) (17.97, 0, -7.66) rot 269.5\n", screens[2]);
        // One frame later the enemy has moved to 17.97 - 0.11 = 17.86 and fired, so the bullet
        // sits at 17.86 - 1.1 = 16.76 along its heading.
        Assert.Contains("\nEnemy(Clone) (17.86, 0, -7.66) rot 269.2\n", screens[3]);
        Assert.DoesNotContain("Bullet", screens[2]);
        Assert.Contains("\nBullet(Clone) (16.76, 0, -7.68) rot 269.2 ", screens[3]);
        Assert.Equal((0, 1), (Run.Plays(screens, 3), Run.Plays(screens, 4)));
    }

    [Fact]
    public void BlockedEnemyStopsShootingAndGoesAroundTheWall()
    {
        var screens = run.Game("wait 50\nshow\nwait 100\nshow\nwait 30\nshow\n",
            "!!!!!!!!!", "!       !", "!   !   !", "!  )! * !", "!   !   !", "!       !", "!!!!!!!!!");
        // On the first screen the enemy still waits right of the wall, on the wall's middle row
        // near z -12.
        var (x, z, _) = Run.Where(screens[1], "Enemy(Clone)");
        Assert.True(x > 20 && z > -12.5 && z < -11.5);
        (x, z, _) = Run.Where(screens[2], "Enemy(Clone)");
        // Later it must be near the wall's column and more than 6 from z -12, that is, past one
        // end of the wall.
        Assert.True(x > 14 && x < 18 && Math.Abs(z + 12) > 6, $"{x} {z}");
        var rotation = Run.Where(screens[3], "Enemy(Clone)").rot;
        // Which end it took is read from the second screen's z, and the heading expected on the
        // last screen depends on that side.
        Assert.True(z > -12 ? rotation > 180 && rotation < 270 : rotation > 270, $"{rotation}");
        Assert.Equal(1, Run.Plays(screens, 4));
    }

    [Fact]
    public void FindPathWalksAroundWallsAndKeepsToFourWaysWithoutDiagonals()
    {
        // Builds a 5 by 5 grid of 4-unit cells in row-major order. The map string gives walls all
        // round plus the middle column at rows 2 and 3. dir lists the index step to each
        // neighbour: ±1 across, ±5 down or up, and ±4 or ±6 diagonally.
        Manager.w = 5;
        Manager.tileSize = 4;
        Manager.tHalf = 2;
        Manager.wall = 25;
        Manager.space = 24;
        Manager.levelBase = "!!!!!!   !! ! !! ! !!!!!!".Select(c => c == '!' ? 25 : 24).ToArray();
        Manager.level = new int[25];
        Manager.levelLoc = new int[25];
        Manager.dir = new[] { 1, -1, 5, -5, 6, 4, -4, -6 };
        var manager = new Manager();
        manager.Awake();
        // 13.9 / 4 gives column 3 and 9.9 / 4 gives row 2, so the cell is 2 × 5 + 3 = 13.
        Assert.Equal(13, manager.MapPosition(new Vector3(13.9f, 0, -9.9f)));
        // From cell 11 to cell 13, with wall cell 12 between them, the point returned is diagonal
        // cell 7 at (2 × 4, 0, -1 × 4).
        Assert.Equal("(8, 0, -4)", manager.FindPath(new Vector3(4, 0, -8), new Vector3(12, 0, -8)).ToString());
        manager.allowDiagonals = false;
        // Without diagonals the point returned is cell 6, straight up from the start.
        Assert.Equal("(4, 0, -4)", manager.FindPath(new Vector3(4, 0, -8), new Vector3(12, 0, -8)).ToString());
    }

    [Fact]
    public void EnemyStopsAndSleepsWhenTheShipDies()
    {
        var screens = run.Game("wait 160\nshow\nwait 20\nshow\n", "!!!!!!!!!!!!", "!          !", "!)  *      !", "!          !", "!!!!!!!!!!!!");
        Assert.DoesNotContain("Ship(Clone)", screens[1]);
        // With the ship gone, the enemy's position and heading stay the same over 20 more frames.
        Assert.Equal(Run.Where(screens[1], "Enemy(Clone)"), Run.Where(screens[2], "Enemy(Clone)"));
        Assert.Equal(1, Run.Plays(screens, 3));
    }

    [Fact]
    public void EnemyHitByAShotExplodesWithItsTrigger()
    {
        var screens = run.Game("hold Fire1\nwait 60\nshow\n", Run.Column("*   )"));
        Assert.Equal(1, Run.Count(screens[1], "Explosion(Clone)"));
        Assert.DoesNotContain("Enemy", screens[1]);
    }

    [Fact]
    public void SimpleEnemyChasesTheShipAndStopsWhenItLeaves()
    {
        var screens = run.Game("wait 10\nshow\nhold Thrust\nwait 60\nshow\nwait 20\nshow\n", Run.Column("        ) +"));
        Assert.Contains("\nSimpleEnemy(Clone) (4, 0, -42.9) rot 0\n", screens[1]);
        Assert.Contains("\nSimpleEnemy(Clone) (4, 0, -36.74) rot 0\n", screens[2]);
        // Screens 2 and 3 hold the same position, so once the ship has left, the enemy stays
        // still.
        Assert.Contains("\nSimpleEnemy(Clone) (4, 0, -36.74) rot 0\n", screens[3]);
    }

    [Fact]
    public void SimpleEnemyHitByAShotExplodesOnce()
    {
        var screens = run.Game("wait 10\nshow\nhold Fire1\nwait 40\nshow\n", Run.Column("+  )"));
        Assert.Contains("\nSimpleEnemy(Clone) (4, 0, -5.1) rot 180\n", screens[1]);
        Assert.Equal(1, Run.Count(screens[2], "Explosion(Clone)"));
        Assert.DoesNotContain("SimpleEnemy", screens[2]);
    }

    [Fact]
    public void TurretTurnsToTheShipAndFiresUntilItLeaves()
    {
        var screens = run.Game("wait 2\nshow\nwait 50\nshow\nwait 50\nshow\nwait 50\nshow\nwait 50\nshow\n", "!!!!!!!!!", "!       !", "!  )  , !", "!       !", "!!!!!!!!!");
        Assert.Contains("\nTurret(Clone) (24, 0, -8) rot 357.3\n", screens[1]);
        Assert.Contains("\nBullet(Clone) (23.81, 0, -4) rot 357.3 ", screens[1]);
        Assert.Contains("\nTurret(Clone) (24, 0, -8) rot 289\n", screens[2]);
        Assert.Contains("\nTurret(Clone) (24, 0, -8) rot 274.2\n", screens[3]);
        Assert.DoesNotContain("Ship(Clone)", screens[4]);
        // The figures for screens 2 to 5 go 1, 2, 3, 3, so they stop rising once screen 4 shows
        // the ship gone.
        Assert.Equal(new[] { 1, 2, 3, 3 }, new[] { 2, 3, 4, 5 }.Select(screen => Run.Plays(screens, screen)));
    }

    [Fact]
    public void OnlyAShotDestroysTheTurret()
    {
        var screens = run.Game("hold Thrust\nwait 100\nrelease Thrust\nshow\nwait 200\nhold Fire1\nwait 60\nshow\n", Run.Column(" ,     )"));
        // After 100 frames of thrust toward the turret, the ship is gone but the turret stands. It
        // goes only after the held fire, and the last screen counts two explosions.
        Assert.Contains("\nTurret(Clone) (4, 0, -8) ", screens[1]);
        Assert.DoesNotContain("Ship(Clone)", screens[1]);
        Assert.DoesNotContain("Turret", screens[2]);
        Assert.Equal(2, Run.Count(screens[2], "Explosion(Clone)"));
    }
}
