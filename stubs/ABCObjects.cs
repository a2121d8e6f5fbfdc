// Stand-in for the ABCObjects runtime unit, which no package registry serves: graphic objects
// drawn on the GraphABC window in the order made, with only the members path_finding_2 calls.
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace ABCObjects
{
  public static class ABCObjects
  {
    internal static readonly List<ObjectABC> Objects = new List<ObjectABC>();

    public static void __InitModule__()
    {
      GraphABC.GraphABC.Draw = g =>
      {
        ObjectABC[] all;
        lock (Objects)
          all = Objects.ToArray();
        foreach (var o in all)
          o.Draw(g);
      };
    }
  }

  public abstract class ObjectABC
  {
    protected int x, y, width, height;

    public Color Color { get; set; }

    /// The left-top corner.
    public Point Position => new Point(x, y);

    protected ObjectABC(int x, int y, int w, int h, Color c)
    {
      this.x = x;
      this.y = y;
      width = w;
      height = h;
      Color = c;
      lock (ABCObjects.Objects)
        ABCObjects.Objects.Add(this);
    }

    public void MoveTo(int x, int y)
    {
      this.x = x;
      this.y = y;
    }

    /// True where the two objects' images share a pixel.
    public bool Intersect(ObjectABC other)
    {
      int left = System.Math.Max(x, other.x), right = System.Math.Min(x + width, other.x + other.width);
      int top = System.Math.Max(y, other.y), bottom = System.Math.Min(y + height, other.y + other.height);
      for (int py = top; py < bottom; py++)
        for (int px = left; px < right; px++)
          if (Covers(px - x, py - y) && other.Covers(px - other.x, py - other.y))
            return true;
      return false;
    }

    /// Whether the object's own pixel (px, py) is part of its image: white and fully
    /// transparent pixels are not.
    protected abstract bool Covers(int px, int py);

    internal abstract void Draw(Graphics g);

    protected static bool IsInk(int argb) => (argb >> 24) != 0 && (argb & 0xFFFFFF) != 0xFFFFFF;
  }

  public class RectangleABC : ObjectABC
  {
    public RectangleABC(int x, int y, int w, int h, Color c) : base(x, y, w, h, c)
    {
    }

    protected override bool Covers(int px, int py) => IsInk(Color.ToArgb());

    internal override void Draw(Graphics g)
    {
      using (var brush = new SolidBrush(Color))
        g.FillRectangle(brush, x, y, width, height);
    }
  }

  public class PictureABC : ObjectABC
  {
    readonly Bitmap image;
    readonly int[] pixels;

    public PictureABC(int x, int y, string fileName) : this(x, y, LoadImage(fileName))
    {
    }

    PictureABC(int x, int y, Bitmap b) : base(x, y, b.Width, b.Height, Color.Black)
    {
      image = b;
      pixels = new int[b.Width * b.Height];
      var data = b.LockBits(new Rectangle(0, 0, b.Width, b.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
      for (int row = 0; row < b.Height; row++)
        Marshal.Copy(data.Scan0 + row * data.Stride, pixels, row * b.Width, b.Width);
      b.UnlockBits(data);
    }

    /// The program writes paths with '\' separators; they are read on any system.
    static Bitmap LoadImage(string fileName) =>
      new Bitmap(fileName.Replace('\\', Path.DirectorySeparatorChar));

    protected override bool Covers(int px, int py) => IsInk(pixels[py * width + px]);

    internal override void Draw(Graphics g) => g.DrawImage(image, x, y, width, height);
  }
}
