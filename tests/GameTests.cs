using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using path_finding_2;
using Xunit;

// The program keeps its state in static fields: its tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// Starts the program as it starts, from a working directory whose ..\..\img\obstacle_ver_2.png
/// is a picture with a block across row 8, columns 1 to 7: across the enemy's straight way.
public sealed class RunningGame : IDisposable
{
  public static readonly Rectangle Block = new Rectangle(0, 340, 340, 40);
  readonly Thread game;

  public RunningGame()
  {
    var root = Path.Combine(Path.GetTempPath(), "path_finding_2-" + Guid.NewGuid().ToString("N"));
    Directory.CreateDirectory(Path.Combine(root, "img"));
    using (var picture = new Bitmap(1248, 768))
    {
      using (var g = Graphics.FromImage(picture))
        g.FillRectangle(Brushes.DarkBlue, Block);
      picture.Save(Path.Combine(root, "img", "obstacle_ver_2.png"), ImageFormat.Png);
    }
    Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(root, "bin", "Debug")).FullName;
    Program.points = null;
    game = new Thread(Program.Main) { IsBackground = true };
    game.Start();
    var until = DateTime.Now.AddSeconds(60);
    while (Volatile.Read(ref Program.enemy_one) == null && DateTime.Now < until)
      Thread.Sleep(10);
  }

  /// Whether cell (x, y)'s 8 by 8 probe, centred in the cell, touches the block.
  public static bool IsBlocked(int x, int y) => Block.IntersectsWith(new Rectangle(48 * x - 28, 48 * y - 28, 8, 8));

  public void Dispose()
  {
    game.Abort();
    game.Join();
  }
}

public class GameTests : IClassFixture<RunningGame>
{
  [Fact]
  public void Start_OpensTheWindowAndMapsWalkableCells()
  {
    Assert.NotNull(Program.enemy_one);
    Assert.Equal(1248, GraphABC.GraphABC.Window().Width);
    Assert.Equal(768, GraphABC.GraphABC.Window().Height);
    for (int y = 1; y <= 16; y++)
      for (int x = 1; x <= 26; x++)
      {
        var node = Program.points.NullBasedArray[y - 1].NullBasedArray[x - 1];
        bool blocked = RunningGame.IsBlocked(x, y);
        Assert.Equal(!blocked, node.can_get);
        Assert.Equal((x, y), (node.x, node.y));
      }
  }

  [Fact]
  public void Chase_GoesAroundTheBlockToTheTarget()
  {
    var until = DateTime.Now.AddSeconds(60);
    for (;;)
    {
      var cell = Program.enemy_one.GetCrossPoint();
      var pos = Program.enemy_one.Pos();
      // The enemy's centre keeps to walkable cells, the cells whose 48 px square holds it.
      Assert.False(RunningGame.IsBlocked(pos.x / 48 + 1, pos.y / 48 + 1), $"enemy centre ({pos.x}, {pos.y}) in a blocked cell");
      if ((cell.x, cell.y) == (9, 11) && Math.Abs(pos.x - 408) <= 12 && Math.Abs(pos.y - 504) <= 12)
        break;
      Assert.True(DateTime.Now < until, $"enemy at ({pos.x}, {pos.y}) has not reached the target");
      Thread.Sleep(5);
    }
    // It stays on the centre of the target's cell, (9, 11), where the cell was probed.
    for (var stay = DateTime.Now.AddSeconds(1); DateTime.Now < stay; Thread.Sleep(5))
    {
      var pos = Program.enemy_one.Pos();
      Assert.True(Math.Abs(pos.x - 408) <= 12 && Math.Abs(pos.y - 504) <= 12, $"enemy left the target for ({pos.x}, {pos.y})");
    }
  }
}
