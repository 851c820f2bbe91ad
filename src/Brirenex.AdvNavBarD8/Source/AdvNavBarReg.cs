using AdvNavBar;

namespace AdvNavBarReg
{
  public class Unit
  {
    public static void Register()
    {
      string Page = "BRIRENEX";
      Borland.Delphi.System.TClass[] Classes = new Borland.Delphi.System.TClass[1];
      Classes[0] = TAdvNavBar.ClassRef.Instance;
      Borland.Vcl.Classes.Unit.RegisterComponents(Page, Classes);
      Borland.Vcl.Classes.Unit.RegisterClass(TAdvNavBarPanel.ClassRef.Instance);
    }
    public static void AdvNavBarReg()
    {
    }
  }
}
