/*
 * Places the navigation bar on the BRIRENEX palette page and registers the panel class so it can
 * be found by name.
 */
using AdvNavBar;

namespace AdvNavBarReg
{
  public class Unit
  {
    public static void Register()
    {
      Borland.Vcl.Classes.Unit.RegisterComponents("BRIRENEX", new Borland.Delphi.System.TClass[] { TAdvNavBar.ClassRef.Instance });
      Borland.Vcl.Classes.Unit.RegisterClass(TAdvNavBarPanel.ClassRef.Instance);
    }
    public static void AdvNavBarReg()
    {
    }
  }
}
