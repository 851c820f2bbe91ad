/*
 * Drives the design-time editors of the bar and its panels through a form designer, and checks how
 * the bar routes the mouse while csDesigning. Design registers both packages and wraps an
 * ownerless TForm in a TFormDesigner before Open reads Bar.nfm into it. Editor then looks up the
 * editor registered for the component's class or its nearest base. Each test frees its form, so
 * the next one starts fresh.
 */
using System.Linq;
using AdvNavBar;
using AdvNavBarRegDE;
using Borland.Vcl.Design;
using Borland.Vcl.Design.DesignEditors;
using Borland.Vcl.Forms;
using Xunit;

public class DesignTests
{
  static TForm Design(out TFormDesigner Designer)
  {
    // Register runs in every test; RegisterComponentEditor assigns into a dictionary keyed by
    // type, so a repeat overwrites the entry with the same editor.
    AdvNavBarReg.Unit.Register();
    AdvNavBarRegDE.Unit.Register();
    TForm Form = new TForm(null);
    // The designer comes before Open, so the form is already csDesigning and knows its designer
    // when the reader builds its contents.
    Designer = new TFormDesigner(Form);
    Designer.Open(Vcl.FormText);
    return Form;
  }

  static TDefaultEditor Editor(object Component, TFormDesigner Designer)
  {
    return Borland.Vcl.Design.DesignIntf.Unit.GetComponentEditor(Component as System.ComponentModel.Component, Designer);
  }

  [Fact]
  public void BarEditorAddsPanelsMovesTheActiveOneAndSetsTheLooks()
  {
    TFormDesigner Designer;
    TForm Form = Design(out Designer);
    TAdvNavBar Bar = Vcl.Bar(Form);
    TDefaultEditor E = Editor(Bar, Designer);
    Assert.IsType<TAdvNavBarEditor>(E);
    // Verbs 0 to 2 add and step between panels, and 3 to 6 set the four styles, which the loop
    // below reaches as 3 + i.
    Assert.Equal(new[] { "Add panel", "Previous Panel", "Next Panel", "Outlook 2003 Blue look", "Outlook 2003 Silver look", "Outlook 2003 Olive look", "Outlook 2003 Classic look" },
      Enumerable.Range(0, E.GetVerbCount()).Select(E.GetVerb));

    E.ExecuteVerb(0);
    // The expected name is the class name without its T plus the first number the form doesn't
    // hold yet; the new panel is active at index 3, after the three panels read from the file.
    Assert.Equal("AdvNavBarPanel1", Bar.ActivePanel.Name);
    Assert.Equal("AdvNavBarPanel1", Bar.ActivePanel.Caption);
    Assert.Equal(3, Bar.ActiveTabIndex);
    E.ExecuteVerb(0);
    Assert.Equal("AdvNavBarPanel2", Bar.ActivePanel.Caption);
    // With five panels, Previous from the second added panel lands on 3, and two Nexts step to 4
    // and then wrap to 0.
    E.ExecuteVerb(1);
    Assert.Equal(3, Bar.ActiveTabIndex);
    E.ExecuteVerb(2);
    E.ExecuteVerb(2);
    Assert.Equal(0, Bar.ActiveTabIndex);

    // Expected CaptionColor for styles 0 to 3 in enum order; verb 3 + i must select style i.
    int[] CaptionColors = { 14059353, 12428453, 8569007, 8421504 };
    for (int i = 0; i < 4; i++)
    {
      E.ExecuteVerb(3 + i);
      Assert.Equal((TAdvNavBarStyle)i, Bar.Style);
      Assert.Equal(CaptionColors[i], (int)Bar.CaptionColor);
    }
    Form.Free();
  }

  [Fact]
  public void PanelEditorAddsToItsBarAndDeletesItself()
  {
    TFormDesigner Designer;
    TForm Form = Design(out Designer);
    TAdvNavBar Bar = Vcl.Bar(Form);
    TAdvNavBarPanel Calendar = Bar.ActivePanel;
    TDefaultEditor E = Editor(Calendar, Designer);
    Assert.Equal(new[] { "Add panel", "Previous Panel", "Next Panel", "Delete Panel" }, Enumerable.Range(0, E.GetVerbCount()).Select(E.GetVerb));

    E.ExecuteVerb(0);
    Assert.Equal(4, Vcl.Panels(Bar).Count);
    Assert.Same(Bar, Bar.ActivePanel.AdvNavBar);

    // Calendar is made active again, so Delete Panel removes it; the panel after it, Tasks,
    // becomes active.
    Bar.ActivePanel = Calendar;
    E.ExecuteVerb(3);
    Assert.Equal(new[] { "Mail", "Tasks", "AdvNavBarPanel1" }, Vcl.Panels(Bar).Select(P => P.Caption));
    Assert.Equal("Tasks", Bar.ActivePanel.Caption);
    Assert.Null(Form.FindComponent("Calendar"));
    Form.Free();
  }

  [Fact]
  public void UnderTheDesignerTabsTakeClicksTheCaptionDoesNotAndSectionHeadersSize()
  {
    TFormDesigner Designer;
    TForm Form = Design(out Designer);
    TAdvNavBar Bar = Vcl.Bar(Form);
    int Downs = 0;
    Bar.set_OnMouseDown((Sender, Button, Shift, X, Y) => Downs++);
    Vcl.Show(Form);
    // The caption at y 10 doesn't reach OnMouseDown, but a caption tab at y 320 does, and it also
    // activates tab 2.
    Vcl.Click(Bar, 100, 10);
    Assert.Equal(0, Downs);
    Vcl.Click(Bar, 200, 320);
    Assert.Equal(1, Downs);
    Assert.Equal(2, Bar.ActiveTabIndex);

    Vcl.Click(Bar, 215, 385);
    TAdvNavBarPanel Mail = Bar.ActivePanel;
    Assert.Equal("Mail", Mail.Caption);
    // y 68 is on a section header edge of Mail; dragging it from 68 to 88 grows the first section
    // from its stored 60 to 60 + 20 = 80.
    Vcl.MoveTo(Mail, 100, 68);
    Assert.Equal(Borland.Vcl.Forms.Unit.Screen.get_Cursors(Borland.Vcl.Controls.Unit.crVSplit), System.Windows.Forms.Control.FromHandle(Mail.Handle).Cursor.Handle);
    Vcl.Drag(Mail, 100, 68, 88);
    Assert.Equal(80, (Mail.Sections.get_Items(0) as TAdvNavBarPanelSection).Height);
    Form.Free();
  }
}
