// Stand-in for the GraphABC runtime unit, which no package registry serves: the graphics window
// on Windows Forms, with only the members path_finding_2 calls.
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace GraphABC
{
  public static class GraphABC
  {
    public static readonly Color clRed = Color.Red;
    public static readonly Color clLime = Color.Lime;
    public static readonly Color clOrange = Color.Orange;

    /// Draws the window's content; set by ABCObjects to draw its objects.
    internal static Action<Graphics> Draw;

    static GraphWindow window;

    /// Opens the window on a UI thread of its own, so that the caller's loop runs beside it.
    public static void __InitModule__()
    {
      var shown = new ManualResetEventSlim();
      var ui = new Thread(() =>
      {
        var form = new GraphForm();
        form.Shown += (s, e) => shown.Set();
        // Closing the window ends the program.
        form.FormClosed += (s, e) => Environment.Exit(0);
        window = new GraphWindow(form);
        Application.Run(form);
      });
      ui.IsBackground = true;
      ui.SetApartmentState(ApartmentState.STA);
      ui.Start();
      shown.Wait();
    }

    public static GraphWindow Window() => window;

    public static void CenterWindow()
    {
      window.Invoke(f =>
      {
        var screen = Screen.FromControl(f).WorkingArea;
        f.Location = new Point(screen.Left + (screen.Width - f.Width) / 2, screen.Top + (screen.Height - f.Height) / 2);
      });
    }

    public static void SetWindowIsFixedSize(bool isFixed)
    {
      window.Invoke(f =>
      {
        // The drawing area keeps its size when the border changes.
        var size = f.ClientSize;
        f.FormBorderStyle = isFixed ? FormBorderStyle.FixedSingle : FormBorderStyle.Sizable;
        f.MaximizeBox = !isFixed;
        f.ClientSize = size;
      });
    }

    /// Text input and output stay on the console, where they already are.
    public static void SetConsoleIO()
    {
    }
  }

  /// The graphics window; Width and Height are those of its drawing area.
  public class GraphWindow
  {
    readonly Form form;

    internal GraphWindow(Form f) => form = f;

    internal void Invoke(Action<Form> a) => form.Invoke((MethodInvoker)(() => a(form)));

    public int Width
    {
      get => form.ClientSize.Width;
      set => Invoke(f => f.ClientSize = new Size(value, f.ClientSize.Height));
    }

    public int Height
    {
      get => form.ClientSize.Height;
      set => Invoke(f => f.ClientSize = new Size(f.ClientSize.Width, value));
    }
  }

  class GraphForm : Form
  {
    public GraphForm()
    {
      DoubleBuffered = true;
      BackColor = Color.White;
      StartPosition = FormStartPosition.Manual;
      // The drawing changes on the program's own thread; repaint it from here.
      var timer = new System.Windows.Forms.Timer { Interval = 30 };
      timer.Tick += (s, e) => Invalidate();
      timer.Start();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);
      GraphABC.Draw?.Invoke(e.Graphics);
    }
  }
}
