// Stand-in for the PABCSystem runtime unit, which no package registry serves: only the members
// path_finding_2 calls, written from its callers.
using System;
using System.Collections.Generic;

namespace PABCSystem
{
  public static class PABCSystem
  {
    /// Settings the program adds to before the modules start ("locale", "full_locale").
    public static object __CONFIG__ = new Dictionary<string, object>();

    public static void __InitModule__()
    {
    }

    public static void __FinalizeModule__()
    {
      Console.Out.Flush();
    }

    public static double Sqrt(double x) => Math.Sqrt(x);

    public static int Sqr(int x) => x * x;

    public static double Sqr(double x) => x * x;

    /// Halves are rounded away from zero: 2.5 gives 3, -2.5 gives -3.
    public static int Round(double x) => (int)Math.Round(x, MidpointRounding.AwayFromZero);

    public static void Sleep(int ms) => System.Threading.Thread.Sleep(ms);
  }
}

namespace __RedirectIOMode
{
  /// Stand-in for the unit that redirects console input and output; this program's text stays on
  /// the console, so there is nothing to redirect.
  public static class __RedirectIOMode
  {
    public static void __InitModule__()
    {
    }
  }
}

namespace PABCExtensions
{
  /// Stand-in for the extension-method unit; the program calls none of its extensions.
  public static class PABCExtensions
  {
    public static void __InitModule__()
    {
    }
  }
}
