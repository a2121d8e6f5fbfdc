/*
 * Checks the path-finding routines directly on a hand-built grid rather than in the running game.
 * Each test first calls Fill, which replaces the static Program.points, so these tests rely on the
 * assembly's serial test order.
 */
using System.Collections.Generic;
using System.Linq;
using path_finding_2;
using Xunit;

/// The path rules on a 26 by 16 grid the tests fill themselves: every cell walkable but the walls.
public class PathRuleTests
{
  static void Fill(params (int x, int y)[] walls)
  {
    // Cells are stored row first at [y - 1][x - 1] but carry their 1-based (x, y), which Cell and
    // At read back.
    Program.points = new Grid();
    for (int y = 1; y <= 16; y++)
      for (int x = 1; x <= 26; x++)
        Program.points.NullBasedArray[y - 1].NullBasedArray[x - 1] = new GridNode { x = x, y = y, can_get = !walls.Contains((x, y)) };
  }

  static GridNode Cell(int x, int y) => Program.points.NullBasedArray[y - 1].NullBasedArray[x - 1];

  static (int, int) At(GridNode n) => (n.x, n.y);

  [Fact]
  public void FindPath_FirstStepGoesAroundAWall()
  {
    // Row 6 is walled from column 1 to 6: the way down from (5, 5) is on the right.
    Fill((1, 6), (2, 6), (3, 6), (4, 6), (5, 6), (6, 6));
    Assert.Equal((6, 5), At(Program.find_path(Cell(5, 5), Cell(5, 8))));
  }

  [Fact]
  public void FindPath_StartIsFinish_ReturnsTheFinish()
  {
    Fill();
    Assert.Equal((4, 4), At(Program.find_path(Cell(4, 4), Cell(4, 4))));
  }

  [Fact]
  public void FindPath_UnreachableFinish_ReturnsDefault()
  {
    Fill((20, 9), (20, 11), (19, 10), (21, 10));
    // Walls on all four orthogonal sides of (20, 10) cut it off, because neighbours are only
    // orthogonal, so find_path returns the default node.
    Assert.True(GridNode.op_Equality(default, Program.find_path(Cell(3, 3), Cell(20, 10))));
  }

  [Fact]
  public void EnemyMove_TargetInABlockedCell_EnemyWaits()
  {
    // The target's pixel (384, 524) lies in cell (9, 11).
    Fill((9, 11));
    // The enemy should stay at (120, 240), because the target's cell (9, 11) is walled.
    Program.target.obj = new ABCObjects.RectangleABC(384, 524, 24, 24, GraphABC.GraphABC.clOrange);
    var enemy = new Enemy(120, 240, 24, 48);
    Program.EnemyMove(enemy);
    Assert.Equal((120, 240), (enemy.Pos().x, enemy.Pos().y));
  }

  [Fact]
  public void GetDotNeighbors_CornersGiveOnlyInGridWalkableCells()
  {
    Fill((2, 1));
    var first = Cell(1, 1);
    // Of (1, 1)'s two in-grid neighbours, (2, 1) is a wall. At (26, 16) the order is up, then
    // left.
    Assert.Equal(new[] { (1, 2) }, Program.GetDotNeighbors(ref first).Select(At));
    var last = Cell(26, 16);
    Assert.Equal(new[] { (26, 15), (25, 16) }, Program.GetDotNeighbors(ref last).Select(At));
  }

  [Fact]
  public void ChooseNode_EmptyGivesDefault_TieKeepsTheEarlier()
  {
    Fill();
    Assert.True(GridNode.op_Equality(default, Program.choose_node(new List<GridNode>(), Cell(5, 5))));
    // (4, 5) and (6, 5) are both one cell from (5, 5), so the earlier list entry wins.
    Assert.Equal((4, 5), At(Program.choose_node(new List<GridNode> { Cell(4, 5), Cell(6, 5) }, Cell(5, 5))));
  }

  [Fact]
  public void DirectionSpeed_ScalesToSpeed_ZeroVectorStays()
  {
    // (30, 40) has length 50. Scaled to 12 it is (7.2, 9.6), which comes back as (7, 10).
    var d = Program.directionSpeed(30, 40, 12);
    Assert.Equal((7, 10), (d.x, d.y));
    d = Program.directionSpeed(0, 0, 12);
    Assert.Equal((0, 0), (d.x, d.y));
  }
}
