/*
 * Runs a grid chase: a 26-by-16 grid of 48-pixel cells is marked walkable wherever a small probe
 * does not touch an obstacle picture, then a loop moves one enemy a step toward the target every
 * 32 ms. Each step, EnemyMove turns both positions into cells, and find_path searches from the
 * enemy's cell with open and close lists held in one PathSearchState. build_path then walks prev
 * pointers back to pick the next cell to head for. Those pointers point into the static points
 * grid, whose rows are pinned arrays, so every search both reads and writes that shared grid. Main
 * sets up the modules and the grid before SetupAndRunGame uses them.
 */
using System.Collections.Generic;

namespace path_finding_2
{
  [ModuleInfoAttribute(count = 5, ModuleList = "\x10__RedirectIOMode\nABCObjects\bGraphABC\nPABCSystem\x0EPABCExtensions")]
  public partial class Program
  {
    /// <summary>
    /// The single chaser, moved once per frame by Update.
    /// </summary>
    public static Enemy enemy_one;
    /// <summary>
    /// EnemyMove reads this target's obj position, not its x and y fields.
    /// </summary>
    public static entity target;
    /// <summary>
    /// Obstacle picture placed at the window's top-left; a cell whose probe touches it stays
    /// unwalkable.
    /// </summary>
    public static ABCObjects.PictureABC edge_zone;
    /// <summary>
    /// Rows 1..16 of nodes in columns 1..26; InitializeTarget creates it, SetupAndRunGame fills it,
    /// and search prev pointers point into it.
    /// </summary>
    public static Grid points;
    /// <summary>
    /// Makes InitializeModules do nothing on a second call.
    /// </summary>
    public static bool isModuleInitialized;

    public static void Main()
    {
      InitializeModules();
      InitializeTarget();
      SetupAndRunGame();
      PABCSystem.PABCSystem.__FinalizeModule__();
    }

    /// <summary>
    /// Returns the walkable neighbours of cell (p.x, p.y) in the order up, down, left, right,
    /// keeping rows in 1..16 and columns in 1..26. The vertical checks test only y, so p.x must
    /// already be in 1..26. The results are struct copies, so changing them leaves the grid as it
    /// is.
    /// </summary>
    public static List<GridNode> GetDotNeighbors(ref GridNode p)
    {
      var neighbors = new List<GridNode>();
      int y = p.y;
      int x = p.x;
      // Example: p at (1, 1) gets no up or left neighbour, because row 0 and column 0 fail the > 0
      // tests.
      if (y - 1 > 0 && y - 1 < 17 && points[y - 1].NullBasedArray[x - 1].can_get)
        neighbors.Add(points[y - 1].NullBasedArray[x - 1]);
      if (y + 1 > 0 && y + 1 < 17 && points[y + 1].NullBasedArray[x - 1].can_get)
        neighbors.Add(points[y + 1].NullBasedArray[x - 1]);
      if (x - 1 > 0 && x - 1 < 27 && points[y].NullBasedArray[x - 1 - 1].can_get)
        neighbors.Add(points[y].NullBasedArray[x - 1 - 1]);
      if (x + 1 > 0 && x + 1 < 27 && points[y].NullBasedArray[x + 1 - 1].can_get)
        neighbors.Add(points[y].NullBasedArray[x + 1 - 1]);
      return neighbors;
    }

    /// <summary>
    /// Removes only the first entry with the same x and y as n, ignoring costs and prev; an empty
    /// list or no match leaves l unchanged.
    /// </summary>
    public static void DeleteFromList(ref List<GridNode> l, GridNode n)
    {
      int index;
      int upper;

      index = 0;
      upper = l.Count - 1;
      if (index <= upper)
        for (;;)
        {
          if (n.x == l[index].x && n.y == l[index].y)
          {
            l.RemoveAt(index);
            break;
          }
          if (index >= upper)
            break;
          index++;
        }
    }

    /// <summary>
    /// Matches on x and y alone, like DeleteFromList; an empty list gives false.
    /// </summary>
    public static bool IsInList(GridNode n, List<GridNode> l)
    {
      int index;
      int upper;

      index = 0;
      upper = l.Count - 1;
      if (index <= upper)
        for (;;)
        {
          if (n.x == l[index].x && n.y == l[index].y)
            return true;
          if (index >= upper)
            break;
          index++;
        }
      return false;
    }

    /// <summary>
    /// Straight-line distance between two cells: side neighbours are 1 apart, and (1, 1) to (4, 5)
    /// is 5.
    /// </summary>
    public static double nodeWeight(GridNode n, GridNode f)
    {
      return PABCSystem.PABCSystem.Sqrt(PABCSystem.PABCSystem.Sqr(f.x - n.x) + PABCSystem.PABCSystem.Sqr(f.y - n.y));
    }

    /// <summary>
    /// Picks the open node that is nearest the goal in a straight line; PathCost and TotalCost play
    /// no part. An empty list gives the default node.
    /// </summary>
    public static GridNode choose_node(List<GridNode> nodes, GridNode f)
    {
      var search = new NearestNodeSearch(0, 0, f, default);

      // Starts above any distance on this grid; the farthest two cells, (1, 1) and (26, 16), are
      // about 29.15 apart.
      search.min = 99999;
      nodes.ForEach(search.ConsiderNode);
      return search.best;
    }

    /// <summary>
    /// Searches from start to finish, each round expanding the open node nearest the finish, until
    /// that node has the finish's x and y. Returns the node one step after start on the prev chain,
    /// or the default node when the open list runs out.
    /// </summary>
    public static unsafe GridNode find_path(GridNode start, GridNode finish)
    {
      List<GridNode> neighbors;
      var state = new PathSearchState(finish, null, null);

      // start arrives as a copy of its grid cell; clearing prev makes the chain that build_path
      // follows end here.
      start.PathCost = 0;
      start.Heuristic = nodeWeight(start, state.finish);
      start.TotalCost = start.PathCost + start.Heuristic;
      start.prev = null;
      state.open = new List<GridNode>();
      state.close = new List<GridNode>();
      state.open.Add(start);
      // Each round moves the chosen node from open to close, and AddNeighbor skips cells already
      // in either list, so no cell is expanded twice and the loop ends on a grid of 416 cells.
      while (state.open.Count != 0)
      {
        var step = new SearchStep();
        step.State = state;
        step.node = choose_node(step.State.open, step.State.finish);
        // Finish is matched by coordinates only; neighbours must be walkable, so a blocked finish
        // is reached only when it is the start itself.
        if (step.node.x == step.State.finish.x && step.node.y == step.State.finish.y)
        {
          return build_path(step.node);
        }
        DeleteFromList(ref step.State.open, step.node);
        step.State.close.Add(step.node);
        // GetDotNeighbors returns copies of grid cells; step.AddNeighbor then handles each neighbour
        // against the shared open and close lists.
        neighbors = GetDotNeighbors(ref step.node);
        neighbors.ForEach(step.AddNeighbor);
        step.State.close.Add(step.node);
      }

      return default;
    }

    /// <summary>
    /// Follows prev from the reached finish back toward the start and returns the node one step
    /// after the start; a finish with no prev (start and finish the same cell) is returned as is.
    /// </summary>
    public static unsafe GridNode build_path(GridNode f)
    {
      GridNode result = f;

      // Example: finish B with B.prev at A and A.prev at start, whose prev is null. B steps to A,
      // then A.prev->prev is null, so A is returned.
      while (result.prev != null && result.prev->prev != null)
        result = *result.prev;
      return result;
    }

    /// <summary>
    /// Scales (x, y) to length speed and rounds each part: (30, 40) with speed 12 gives 7.2 and
    /// 9.6, so (7, 10). A zero vector gives (0, 0) instead of dividing by zero.
    /// </summary>
    public static GridPoint directionSpeed(int x, int y, double speed)
    {
      var direction_tmp = new GridPoint();
      double len;

      len = PABCSystem.PABCSystem.Sqrt(PABCSystem.PABCSystem.Sqr(x) + PABCSystem.PABCSystem.Sqr(y));
      if (len != 0)
      {
        direction_tmp.x = PABCSystem.PABCSystem.Round(1 / len * x * speed);
        direction_tmp.y = PABCSystem.PABCSystem.Round(1 / len * y * speed);
      }
      else
      {
        direction_tmp.x = 0;
        direction_tmp.y = 0;
      }

      return direction_tmp;
    }

    /// <summary>
    /// One chase step: map both enemy and target pixel positions to the 48-pixel cells that hold
    /// them, search a route, then move 12 pixels toward the centre of the returned node's cell.
    /// </summary>
    public static void EnemyMove(Enemy e)
    {
      GridPoint cross;
      int x;
      int y;
      GridNode path;
      GridPoint direction;

      cross = e.GetCrossPoint();
      // Target pixel (384, 524) lies in grid cell (9, 11); the grid lookup below requires 1 <= y <=
      // 16 and 1 <= x <= 26 or it throws.
      x = PABCSystem.PABCSystem.Round((target.obj.Position.X + 24) / 48.0);
      y = PABCSystem.PABCSystem.Round((target.obj.Position.Y + 24) / 48.0);
      path = find_path(points[cross.y].NullBasedArray[cross.x - 1], points[y].NullBasedArray[x - 1]);
      // Grid node n is centred at pixel 24 + 48*(n-1), where setup probed it; with no route
      // find_path gives the default node (x = 0) and the enemy waits.
      direction = directionSpeed(path.x * 48 - 24 - e.Pos().x, path.y * 48 - 24 - e.Pos().y, 12);
      if (path.x != 0)
        e.MoveOn(direction.x, direction.y, 12);
      return;
    }

    /// <summary>
    /// One frame of the game loop, which is a single chase step for enemy_one.
    /// </summary>
    public static void Update()
    {
      EnemyMove(enemy_one);
      return;
    }

    /// <summary>
    /// Sizes the window to the grid (26 × 48 = 1248 by 16 × 48 = 768 pixels), marks walkable cells,
    /// places the enemy and the target, then runs Update every 32 ms without returning.
    /// </summary>
    public static void SetupAndRunGame()
    {
      int i;
      int upper;
      int j;
      int upper1;
      ABCObjects.RectangleABC r;
      int x;
      int y;
      GraphABC.GraphABC.Window().Width = 1248;
      GraphABC.GraphABC.Window().Height = 768;
      GraphABC.GraphABC.CenterWindow();
      GraphABC.GraphABC.SetWindowIsFixedSize(true);
      GraphABC.GraphABC.SetConsoleIO();
      // The image path is resolved relative to the working directory.
      edge_zone = new ABCObjects.PictureABC(0, 0, "..\\..\\img\\obstacle_ver_2.png");
      i = 1;
      upper = Grid.UpperIndex;
      if (i <= upper)
        for (;;)
        {
          j = 1;
          upper1 = GridRow.UpperIndex;
          if (j <= upper1)
            for (;;)
            {
              r = new ABCObjects.RectangleABC(0, 0, 8, 8, GraphABC.GraphABC.clRed);
              // Probe centre for row i, column j: column 3 of row 6 is at pixel (120, 264). The
              // 8×8 square is moved back by 4 so that it is centred there.
              x = 24 + 48 * (j - 1);
              y = 24 + 48 * (i - 1);
              r.MoveTo(x - 4, y - 4);
              // Every cell gets its x and y stored, so that a search may start or end in a blocked
              // one; only free cells get can_get.
              points[i].NullBasedArray[j - 1].x = j;
              points[i].NullBasedArray[j - 1].y = i;
              // A free probe turns lime and marks its cell walkable; a probe touching edge_zone
              // stays red, and can_get keeps its default false.
              if (!r.Intersect(edge_zone))
              {
                r.Color = GraphABC.GraphABC.clLime;
                points[i].NullBasedArray[j - 1].can_get = true;
              }
              if (j >= upper1)
                break;
              j++;
            }
          if (i >= upper)
            break;
          i++;
        }

      // Enemy centre starts at pixel (120, 240), grid cell (3, 6).
      enemy_one = new Enemy(120, 240, 24, 48);
      // These set the rectangle's top-left corner; later code reads only obj.Position.
      target.x = 384;
      target.y = 524;
      target.obj = new ABCObjects.RectangleABC(target.x, target.y, 24, 24, GraphABC.GraphABC.clOrange);
      for (;;)
      {
        Update();
        PABCSystem.PABCSystem.Sleep(32);
      }
    }

    /// <summary>
    /// Sets locale entries and initializes the library modules once. The isModuleInitialized guard
    /// also keeps the dictionary Add calls from meeting an existing key, which would throw.
    /// </summary>
    public static void InitializeModules()
    {
      if (!isModuleInitialized)
      {
        isModuleInitialized = true;
        ((Dictionary<string, object>)PABCSystem.PABCSystem.__CONFIG__).Add("locale", "ru");
        ((Dictionary<string, object>)PABCSystem.PABCSystem.__CONFIG__).Add("full_locale", "ru-RU");
        __RedirectIOMode.__RedirectIOMode.__InitModule__();
        ABCObjects.ABCObjects.__InitModule__();
        GraphABC.GraphABC.__InitModule__();
        PABCSystem.PABCSystem.__InitModule__();
        PABCExtensions.PABCExtensions.__InitModule__();
      }
    }

    /// <summary>
    /// Creates the grid if none exists; SetupAndRunGame indexes points, so this must run first.
    /// </summary>
    public static void InitializeTarget()
    {
      target.InitTarget();
      if (points == null)
        points = new Grid();
    }
  }

  /// СТРУКТУРА ДЛЯ ХРАНЕНИЯ КООРДИНАТ ЧЕГО ЛИБО В ВИДЕ int
  public struct GridPoint
  {
    /// <summary>
    /// Integer cell or pixel coordinates; no range is enforced.
    /// </summary>
    public int x;
    public int y;

    public void InitDefaults()
    {
    }

    public void ReleaseResources()
    {
    }

    public GridPoint()
    {
      InitDefaults();
    }

    /// <summary>
    /// Equal only when both x and y match.
    /// </summary>
    public static bool op_Equality(GridPoint a, GridPoint b)
    {
      if (a.x != b.x)
        return false;
      if (a.y != b.y)
        return false;
      return true;
    }

    public static bool op_Inequality(GridPoint a, GridPoint b)
    {
      if (a.x != b.x)
        return true;
      if (a.y != b.y)
        return true;
      return false;
    }
  }

  /// <summary>
  /// Double-precision 2D vector with rounding, normalizing and length helpers.
  /// </summary>
  public class Vector2
  {
    public double x;
    public double y;

    public void InitMembers()
    {
    }

    public Vector2(double x_c, double y_c)
    {
      InitMembers();
      x = x_c;
      y = y_c;
      return;
    }

    /// Дробную часть координат переводим в int
    public GridPoint IntVector()
    {
      var tmp = new GridPoint();
      tmp.x = PABCSystem.PABCSystem.Round(x);
      tmp.y = PABCSystem.PABCSystem.Round(y);
      return tmp;
    }

    /// <summary>
    /// Returns a new unit vector in the same direction, e.g. (3, 4) gives (0.6, 0.8); a zero vector
    /// gives (0, 0). This vector is left unchanged.
    /// </summary>
    public Vector2 Normalize()
    {
      var result = new Vector2(0, 0);

      double value = PABCSystem.PABCSystem.Sqrt(PABCSystem.PABCSystem.Sqr(x) + PABCSystem.PABCSystem.Sqr(y));

      if (value != 0)
      {
        result.x = 1 / value * x;
        result.y = 1 / value * y;
      }

      return result;
    }

    public double Length()
    {
      return PABCSystem.PABCSystem.Sqrt(PABCSystem.PABCSystem.Sqr(x) + PABCSystem.PABCSystem.Sqr(y));
    }

    protected internal Vector2()
    {
      InitMembers();
    }
  }

  /// <summary>
  /// Keeps its centre in x and y and draws its rectangle obj around that centre.
  /// </summary>
  public class Enemy
  {
    internal int x;
    internal int y;
    internal int Width;
    internal int Height;
    internal ABCObjects.ObjectABC obj;

    public void InitMembers()
    {
    }

    public Enemy(int xc, int yc, int wc, int hc)
    {
      InitMembers();
      x = xc;
      y = yc;
      Width = wc;
      Height = hc;
      // Integer halving: width 24 and height 48 give a top-left of (108, 216) for the centre (120,
      // 240).
      obj = new ABCObjects.RectangleABC(x - Width / 2, y - Height / 2, Width, Height, GraphABC.GraphABC.clRed);
    }

    /// <summary>
    /// Moves the centre by (x_c, y_c) and redraws obj around it; speed is not read here, so the
    /// caller sets the step length.
    /// </summary>
    public void MoveOn(int x_c, int y_c, int speed)
    {
      x = x + x_c;
      y = y + y_c;
      obj.MoveTo(x - Width / 2, y - Height / 2);
      return;
    }

    /// ВЫЧИСЛЯЕМ КЛЕТКУ КООРДИНАТНОЙ СЕТКИ КАРТЫ, В КОТОРОЙ ЛЕЖИТ ЦЕНТР
    public GridPoint GetCrossPoint()
    {
      var cell = new GridPoint();
      // Cell n covers centre pixels from 48(n-1) up to just under 48n: a centre x of 100 gives 124
      // / 48 ≈ 2.58, so column 3.
      cell.x = PABCSystem.PABCSystem.Round((x + 24) / 48.0);
      cell.y = PABCSystem.PABCSystem.Round((y + 24) / 48.0);
      return cell;
    }

    /// <summary>
    /// Returns the centre in pixels, not the cell.
    /// </summary>
    public GridPoint Pos()
    {
      var t = new GridPoint();
      t.x = x;
      t.y = y;
      return t;
    }

    protected internal Enemy()
    {
      InitMembers();
    }
  }

  /// СТРУКТУРА ХРАНЕНИЯ СУЩНОСТЕЙ (обьекта и его положения). ОБЕРТКА ДЛЯ ДЕЙСТВИЙ С ОБЬЕКТОМ
  public struct entity
  {
    public ABCObjects.ObjectABC obj;
    public int x;
    public int y;

    public void InitTarget()
    {
    }

    public void ReleaseTarget()
    {
    }

    public entity()
    {
      InitTarget();
      return;
    }

    /// <summary>
    /// Entities match only when they share the same obj instance and the same x and y.
    /// </summary>
    public static bool op_Equality(entity a, entity b)
    {
      if (!object.ReferenceEquals(a.obj, b.obj))
        return false;
      if (a.x != b.x)
        return false;
      if (a.y != b.y)
        return false;
      return true;
    }

    public static bool op_Inequality(entity a, entity b)
    {
      if (!object.ReferenceEquals(a.obj, b.obj))
        return true;
      if (a.x != b.x)
        return true;
      if (a.y != b.y)
        return true;
      return false;
    }
  }

  /// <summary>
  /// A grid cell with search cost fields; prev points to the predecessor's slot inside a pinned
  /// GridRow array.
  /// </summary>
  public struct GridNode
  {
    public int x;
    public int y;
    public bool can_get;
    public double Heuristic;
    public double PathCost;
    public double TotalCost;
    /// <summary>
    /// Null marks the start of a route, and build_path stops there.
    /// </summary>
    public unsafe GridNode* prev;

    public void InitDefaults()
    {
    }

    public void ClearState()
    {
    }

    public GridNode()
    {
      InitDefaults();
      return;
    }

    /// <summary>
    /// Compares every field, prev by address, so two copies of one cell with different costs are
    /// unequal; the search helpers compare only x and y.
    /// </summary>
    public static unsafe bool op_Equality(GridNode a, GridNode b)
    {
      if (a.x != b.x)
        return false;
      if (a.y != b.y)
        return false;
      if (a.can_get != b.can_get)
        return false;
      if (a.Heuristic != b.Heuristic)
        return false;
      if (a.PathCost != b.PathCost)
        return false;
      if (a.TotalCost != b.TotalCost)
        return false;
      if (a.prev != b.prev)
        return false;
      return true;
    }

    public static unsafe bool op_Inequality(GridNode a, GridNode b)
    {
      if (a.x != b.x)
        return true;
      if (a.y != b.y)
        return true;
      if (a.can_get != b.can_get)
        return true;
      if (a.Heuristic != b.Heuristic)
        return true;
      if (a.PathCost != b.PathCost)
        return true;
      if (a.TotalCost != b.TotalCost)
        return true;
      if (a.prev != b.prev)
        return true;
      return false;
    }
  }

  public sealed partial class Grid
  {
    /// <summary>
    /// Rows are indexed 1..16 through the indexer and stored 0-based.
    /// </summary>
    public const int LowerIndex = 1;
    public const int UpperIndex = 16;
    public GridRow[] NullBasedArray;

    public Grid()
    {
      int i = 0;

      NullBasedArray = new GridRow[UpperIndex];
      while (i < UpperIndex)
      {
        NullBasedArray[i] = new GridRow();
        i = i + 1;
      }

      return;
    }

    /// <summary>
    /// Copies the grid row by row; the copied prev pointers still point into this grid's rows.
    /// </summary>
    public Grid Clone()
    {
      var result = new Grid();
      int i = 0;

      while (i < UpperIndex)
      {
        result.NullBasedArray[i] = NullBasedArray[i].Clone();
        i = i + 1;
      }

      return result;
    }

    /// <summary>
    /// The getter returns the row itself, so writes through it change this grid; the setter stores
    /// a clone of the given row.
    /// </summary>
    [System.Runtime.CompilerServices.IndexerName("index")]
    internal GridRow this[int param]
    {
      get
      {
        return NullBasedArray[param - 1];
      }
      set
      {
        NullBasedArray[param - 1] = value.Clone();
      }
    }

    /// <summary>
    /// Compares the rows in order, cloning each one before the check; the first unequal row
    /// decides.
    /// </summary>
    public static bool op_Equality(Grid a, Grid b)
    {
      int e = default;

      while (e < UpperIndex)
      {
        if (GridRow.op_Inequality(a.NullBasedArray[e].Clone(), b.NullBasedArray[e].Clone()))
          return false;
        e = e + 1;
      }

      return true;
    }

    public static bool op_Inequality(Grid a, Grid b)
    {
      int e = default;

      while (e < UpperIndex)
      {
        if (GridRow.op_Inequality(a.NullBasedArray[e].Clone(), b.NullBasedArray[e].Clone()))
          return true;
        e = e + 1;
      }

      return false;
    }
  }

  /// <summary>
  /// Applied to a node list through ConsiderNode; best ends as the node nearest Goal, provided its
  /// distance is below the starting min.
  /// </summary>
  public class NearestNodeSearch
  {
    public double min;
    public double CurrentDistance;
    public GridNode Goal;
    public GridNode best;

    public void InitDefaults()
    {
      Goal.InitDefaults();
      best.InitDefaults();
    }

    public NearestNodeSearch(double _min, double _w, GridNode _f, GridNode _best)
    {
      InitDefaults();
      min = _min;
      CurrentDistance = _w;
      Goal = _f;
      best = _best;
    }

    /// <summary>
    /// best changes only on a strictly smaller distance, so a tie keeps the earlier node.
    /// </summary>
    public void ConsiderNode(GridNode n)
    {
      CurrentDistance = Program.nodeWeight(n, Goal);
      if (CurrentDistance < min)
      {
        min = CurrentDistance;
        best = n;
      }
    }

    protected internal NearestNodeSearch()
    {
      InitDefaults();
    }
  }

  /// <summary>
  /// One instance is shared by every SearchStep of a find_path call, so all neighbour handling
  /// works on the same open and close lists.
  /// </summary>
  public class PathSearchState
  {
    public GridNode finish;
    public List<GridNode> open;
    public List<GridNode> close;

    public void InitDefaults() => finish.InitDefaults();

    public PathSearchState(GridNode _finish, List<GridNode> _open, List<GridNode> _close)
    {
      InitDefaults();
      finish = _finish;
      open = _open;
      close = _close;
    }

    protected internal PathSearchState()
    {
      InitDefaults();
    }
  }

  /// <summary>
  /// Binds one expanded node to the search state, so that AddNeighbor can be passed to
  /// List.ForEach.
  /// </summary>
  public class SearchStep
  {
    public PathSearchState State;
    public GridNode node;

    public void InitDefaults() => node.InitDefaults();

    public SearchStep()
    {
      InitDefaults();
      return;
    }

    /// <summary>
    /// Handles one neighbour n of node: a cell already in the open or close list is left alone;
    /// otherwise it gets its costs and a prev pointer to the grid's copy of node, which is stored
    /// first so that it carries this search's prev, and goes into the open list.
    /// </summary>
    public unsafe void AddNeighbor(GridNode n)
    {
      if (Program.IsInList(n, State.close) || Program.IsInList(n, State.open))
        return;
      // Example: node (3, 6) with PathCost 2 and neighbour (4, 6) gives PathCost 3; with finish
      // (9, 11), Heuristic is √50 ≈ 7.07 and TotalCost is ≈ 10.07.
      n.PathCost = node.PathCost + Program.nodeWeight(node, n);
      n.Heuristic = Program.nodeWeight(n, State.finish);
      n.TotalCost = n.PathCost + n.Heuristic;
      Program.points[node.y].set_val(node.x, node);
      n.prev = Program.points[node.y].get_val(node.x);
      State.open.Add(n);
    }
  }
}

/// <summary>
/// Attribute carrying a module count and a packed list of module names; Program carries one.
/// </summary>
public class ModuleInfoAttribute : System.Attribute
{
  public string ModuleList;
  public int count;
}

namespace path_finding_2
{
  public sealed partial class GridRow : System.Collections.IEnumerable, System.Collections.Generic.IEnumerable<GridNode>
  {
    /// <summary>
    /// Columns are indexed 1..26 through get_val and set_val, stored 0-based in NullBasedArray.
    /// </summary>
    public const int UpperIndex = 26;
    /// <summary>
    /// Pinned in the constructor; get_val pointers refer to this array's memory.
    /// </summary>
    public GridNode[] NullBasedArray;
    System.Runtime.InteropServices.GCHandle pin;

    public GridRow()
    {
      NullBasedArray = new GridNode[UpperIndex];
      // Pinned for the row's life, so the pointers get_val hands out stay valid.
      pin = System.Runtime.InteropServices.GCHandle.Alloc(NullBasedArray, System.Runtime.InteropServices.GCHandleType.Pinned);
      int i = 0;

      while (i < UpperIndex)
      {
        NullBasedArray[i].InitDefaults();
        i = i + 1;
      }

      return;
    }

    /// <summary>
    /// Returns a new row with its own pinned array, holding copies of all 26 nodes; their prev
    /// pointers are copied unchanged.
    /// </summary>
    public GridRow Clone()
    {
      var b = new GridRow();

      System.Array.Copy(NullBasedArray, b.NullBasedArray, UpperIndex);
      return b;
    }

    /// <summary>
    /// Frees the pin when the row is collected; pointers into its array are no longer valid after
    /// that.
    /// </summary>
    ~GridRow()
    {
      pin.Free();
    }

    internal unsafe GridNode* get_val(int param)
    {
      // The returned pointer outlives the fixed block; the array is pinned in the constructor, so
      // it stays where the pointer points.
      fixed (GridNode* node = &NullBasedArray[param - 1])
        return node;
    }

    /// <summary>
    /// Overwrites column param (1..26) with a copy of value.
    /// </summary>
    internal void set_val(int param, GridNode value)
    {
      NullBasedArray[param - 1] = value;
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return NullBasedArray.GetEnumerator();
    }

    public System.Collections.Generic.IEnumerator<GridNode> GetEnumerator()
    {
      return ((System.Collections.Generic.IEnumerable<GridNode>)NullBasedArray).GetEnumerator();
    }

    /// <summary>
    /// Rows are equal when all 26 nodes match field by field, prev included.
    /// </summary>
    public static bool op_Equality(GridRow a, GridRow b)
    {
      int e = default;

      while (e < UpperIndex)
      {
        if (GridNode.op_Inequality(a.NullBasedArray[e], b.NullBasedArray[e]))
          return false;
        e = e + 1;
      }

      return true;
    }

    public static bool op_Inequality(GridRow a, GridRow b)
    {
      int e = default;

      while (e < UpperIndex)
      {
        if (GridNode.op_Inequality(a.NullBasedArray[e], b.NullBasedArray[e]))
          return true;
        e = e + 1;
      }

      return false;
    }
  }
}
