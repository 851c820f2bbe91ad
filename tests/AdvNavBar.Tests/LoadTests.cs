/*
 * Reads Bar.nfm into an ownerless form without a designer and checks the bar's run-time behavior
 * from code: panel order, the tab and splitter values stored in the file, switching and its
 * events, adding and removing panels, and values out of range. Each test loads its own form and
 * frees it at the end. Panel order comes from Vcl.Panels, which follows the bar's own
 * FindNextPanel.
 */
using System;
using System.Linq;
using AdvNavBar;
using Borland.Vcl.Classes;
using Borland.Vcl.Forms;
using Borland.Vcl.ImgList;
using Xunit;

public class LoadTests
{
  [Fact]
  public void FormFileLoadsPanelsInPanelIndexOrderWithStoredTabAndSplitter()
  {
    TForm Form = Vcl.Load();
    TAdvNavBar Bar = Vcl.Bar(Form);
    Assert.Equal(new[] { "Mail", "Calendar", "Tasks" }, Vcl.Panels(Bar).Select(P => P.Caption));
    // Tab index 1 from the file makes Calendar active and visible.
    Assert.Equal(1, Bar.ActivePanel.PanelIndex);
    Assert.True(Bar.ActivePanel.Visible);
    Assert.Equal(2, Bar.SpliterPosition);
    TAdvNavBarPanelSections S = Vcl.Panels(Bar)[0].Sections;
    Assert.Equal(new[] { "Favorites", "Folders", "Search" }, Enumerable.Range(0, S.Count).Select(i => (S.get_Items(i) as TAdvNavBarPanelSection).Caption));
    // Section heights as stored; the design test's header drag starts from the first one's 60.
    Assert.Equal(new[] { 60, 48, 40 }, Enumerable.Range(0, S.Count).Select(i => (S.get_Items(i) as TAdvNavBarPanelSection).Height));
    Form.Free();
  }

  [Fact]
  public void PanelsSwitchFromCodeAndRaiseOnChange()
  {
    TForm Form = Vcl.Load();
    TAdvNavBar Bar = Vcl.Bar(Form);
    var Panels = Vcl.Panels(Bar);
    int Changes = 0;
    Bar.OnChange += Sender => Changes++;
    Bar.ActiveTabIndex = 0;
    Assert.Same(Panels[0], Bar.ActivePanel);
    Assert.True(Panels[0].Visible);
    Assert.False(Panels[1].Visible);
    Bar.ActivePanel = Panels[2];
    Assert.Equal(2, Bar.ActiveTabIndex);
    // Setting ActiveTabIndex and setting ActivePanel each raise OnChange once, giving 2.
    Assert.Equal(2, Changes);

    // From index 2 of 3 panels, Next wraps to 0 and Previous wraps back to 2.
    Bar.SelectNextPanel();
    Assert.Equal(0, Bar.ActiveTabIndex);
    Bar.SelectPreviousPanel();
    Assert.Equal(2, Bar.ActiveTabIndex);

    int Old = -2, New = -2;
    // The handler refuses every switch, so the active panel stays at index 2; Changes still goes
    // from 2 to 4, so OnChange fires for refused switches too. Old and New hold the last attempt,
    // 2 to 0.
    Bar.OnPanelActivate += (object Sender, int OldActivePanel, int NewActivePanel, ref bool Allow) => { Old = OldActivePanel; New = NewActivePanel; Allow = false; };
    Bar.ActiveTabIndex = 1;
    Bar.ActivePanel = Panels[0];
    Assert.Equal(2, Old);
    Assert.Equal(0, New);
    Assert.Same(Panels[2], Bar.ActivePanel);
    Assert.Equal(4, Changes);

    TForm Other = Vcl.Load();
    // A panel that belongs to another form's bar is rejected with this message; Other is an
    // ownerless form of its own and is freed separately.
    Exception E = Assert.ThrowsAny<Exception>(() => Bar.ActivePanel = Vcl.Bar(Other).ActivePanel);
    Assert.Equal("Invalid AdvNavBarPanel", E.Message);
    Other.Free();
    Form.Free();
  }

  [Fact]
  public void RegisterPutsTheBarOnThePaletteAndUnregisteredClassesFailByName()
  {
    AdvNavBarReg.Unit.Register();
    Assert.Contains(TAdvNavBar.ClassRef.Instance, Borland.Vcl.Classes.Unit.Palette["BRIRENEX"]);
    // Swapping the panel class for a name that was never registered makes the reader fail with
    // that name in its message.
    Exception E = Assert.ThrowsAny<Exception>(() => Vcl.Load(Vcl.FormText.Replace("TAdvNavBarPanel", "TButtonPanel")));
    Assert.Contains("TButtonPanel", E.Message);
  }

  [Fact]
  public void PanelsAddedAndRemovedAtRunTime()
  {
    TForm Form = Vcl.Load();
    TAdvNavBar Bar = Vcl.Bar(Form);
    TAdvNavBarPanel Added = new TAdvNavBarPanel(Form);
    // Attaching a new panel appends it as the fourth and makes it active.
    Added.AdvNavBar = Bar;
    Assert.Equal(4, Vcl.Panels(Bar).Count);
    Assert.Same(Added, Bar.ActivePanel);

    Bar.ActiveTabIndex = 1;
    TAdvNavBarPanel Calendar = Bar.ActivePanel;
    // Detaching the active panel at index 1 activates the panel that moves into that index, Tasks;
    // the added panel has no caption, hence null.
    Calendar.AdvNavBar = null;
    Assert.Equal(new[] { "Mail", "Tasks", null }, Vcl.Panels(Bar).Select(P => P.Caption));
    Assert.Equal("Tasks", Bar.ActivePanel.Caption);

    // Freeing the active panel detaches it as well: Mail and Added remain, and Added, now at index
    // 1, is active.
    Bar.ActivePanel.Free();
    Assert.Equal(2, Vcl.Panels(Bar).Count);
    Assert.Same(Added, Bar.ActivePanel);

    // Removing a panel before the active one leaves that one active, at its new index.
    Vcl.Panels(Bar)[0].AdvNavBar = null;
    Assert.Equal(0, Bar.ActiveTabIndex);
    Assert.Same(Added, Bar.ActivePanel);

    TCustomImageList Images = new TCustomImageList(Form);
    Bar.Images = Images;
    // Freeing an image list clears the bar's Images reference to it.
    Images.Free();
    Assert.Null(Bar.Images);
    Form.Free();
  }

  [Fact]
  public void IndexesOutOfRangeAndPanelIndexAfterLoadAreIgnoredAndNoPanelLeavesNoneActive()
  {
    TForm Form = Vcl.Load();
    TAdvNavBar Bar = Vcl.Bar(Form);
    // Tab 3 of 3 panels is ignored and 1 stays, PanelIndex 7 after loading is ignored, and
    // splitter 10 stops at 3 with 3 panels.
    Bar.ActiveTabIndex = 3;
    Assert.Equal(1, Bar.ActiveTabIndex);
    Bar.ActivePanel.PanelIndex = 7;
    Assert.Equal(1, Bar.ActivePanel.PanelIndex);
    Bar.SpliterPosition = 10;
    Assert.Equal(3, Bar.SpliterPosition);
    // Index -1 leaves no panel active.
    Bar.ActiveTabIndex = -1;
    Assert.Null(Bar.ActivePanel);
    Bar.ActiveTabIndex = 0;
    // Panels returns a new list, so detaching panels in the loop doesn't change what it iterates;
    // with every panel gone, none is active.
    foreach (TAdvNavBarPanel P in Vcl.Panels(Bar)) P.AdvNavBar = null;
    Assert.Null(Bar.ActivePanel);
    Form.Free();
  }
}
