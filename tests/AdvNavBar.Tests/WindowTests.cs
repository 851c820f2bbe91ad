using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using AdvNavBar;
using Borland.Vcl.Forms;
using Xunit;

// Bar.nfm in a window: a 250x400 bar with 3 panels, 2 of them caption tabs (y 303-336 and 335-368) above the
// bottom row (y 367-400); the splitter is at y 297-303 and the popup indicator at the row's right end.
public class WindowTests
{
  [Fact]
  public void PaintShowsTheStyleColours()
  {
    TForm Form = Vcl.Load();
    TAdvNavBar Bar = Vcl.Bar(Form);
    // Index 0 makes Mail active. Its bottom-row button is at x 215.
    Bar.ActiveTabIndex = 0;
    Vcl.Show(Form);
    // Y 297 is the splitter's top line, and y 336 lies on a caption tab.
    Vcl.Near(Bar.CaptionColor, Vcl.Pixel(Bar, 5, 1));
    Vcl.Near(Bar.SplitterColor, Vcl.Pixel(Bar, 5, 297));
    Vcl.Near(Bar.DefaultTabColor, Vcl.Pixel(Bar, 200, 336));
    Vcl.Near(Bar.ActiveColor, Vcl.Pixel(Bar, 215, 368));
    Vcl.Near(Bar.SectionColor, Vcl.Pixel(Bar.ActivePanel, 200, 1));
    Form.Free();
  }

  [Fact]
  public void ClicksOnCaptionTabsAndBottomButtonsActivateTheirPanelAndHoverShowsItsHint()
  {
    TForm Form = Vcl.Load();
    TAdvNavBar Bar = Vcl.Bar(Form);
    List<string> Changes = new List<string>();
    Bar.OnChange += Sender => Changes.Add(Bar.ActivePanel.Caption);
    Vcl.Show(Form);
    // Hovering over a bottom-row button sets the bar's Hint to that panel's hint.
    Vcl.MoveTo(Bar, 215, 385);
    Assert.Equal("Read mail", Bar.Hint);
    Vcl.Click(Bar, 215, 385);
    // The tab at y 320 is Tasks, so the two clicks give two OnChange calls in order.
    Vcl.Click(Bar, 200, 320);
    Assert.Equal(new[] { "Mail", "Tasks" }, Changes);
    Assert.True(Bar.ActivePanel.Visible);
    Form.Free();
  }

  [Fact]
  public void DraggingTheSplitterMovesTabsAndAFullBottomRowScrolls()
  {
    TForm Form = Vcl.Load();
    TAdvNavBar Bar = Vcl.Bar(Form);
    Bar.Width = 90;
    List<string> Moves = new List<string>();
    Bar.OnSpliterMove += (Sender, OldPosition, NewPosition) => Moves.Add(OldPosition + ">" + NewPosition);
    Vcl.Show(Form);
    // Y 300 is inside the splitter at y 297 to 303.
    Vcl.MoveTo(Bar, 45, 300);
    Assert.Equal(Borland.Vcl.Forms.Unit.Screen.get_Cursors(-7), System.Windows.Forms.Control.FromHandle(Bar.Handle).Cursor.Handle);
    // A 35-pixel drag up makes room for one more caption tab, so 2 becomes 3. The 32-pixel drag
    // back returns it to 2.
    Vcl.Drag(Bar, 45, 300, 265);
    Assert.Equal(3, Bar.SpliterPosition);
    Vcl.Drag(Bar, 45, 268, 300);
    Assert.Equal(new[] { "2>3", "3>2" }, Moves);

    // Down to no caption tab: the row of 90 pixels can't hold 3 buttons, so it scrolls.
    Vcl.Drag(Bar, 45, 300, 365);
    Assert.Equal(0, Bar.SpliterPosition);
    // With three buttons in the row, x 37 is index 2. After one click at x 10, the same spot is
    // index 1.
    Vcl.Click(Bar, 37, 385);
    Assert.Equal(2, Bar.ActiveTabIndex);
    Vcl.Click(Bar, 10, 385);
    Vcl.Click(Bar, 37, 385);
    Assert.Equal(1, Bar.ActiveTabIndex);
    Form.Free();

    // In a bar of 200 pixels the splitter can go no higher: panels added at run time join the bottom row, which scrolls.
    Form = Vcl.Load();
    Bar = Vcl.Bar(Form);
    Bar.Width = 90;
    Bar.Height = 200;
    Vcl.Show(Form);
    new TAdvNavBarPanel(Form).AdvNavBar = Bar;
    new TAdvNavBarPanel(Form).AdvNavBar = Bar;
    // With two added panels, two clicks at x 10 bring index 0 under x 37.
    Vcl.Click(Bar, 10, 185);
    Vcl.Click(Bar, 10, 185);
    Vcl.Click(Bar, 37, 185);
    Assert.Equal(0, Bar.ActiveTabIndex);
    // Dragging it higher all the same leaves the row where it was scrolled.
    Vcl.Drag(Bar, 45, 100, 40);
    Vcl.Click(Bar, 37, 185);
    Assert.Equal(0, Bar.ActiveTabIndex);
    Form.Free();
  }

  [Fact]
  public void PopupIndicatorClickRaisesOnPopupMenuClickUnlessTurnedOff()
  {
    TForm Form = Vcl.Load();
    TAdvNavBar Bar = Vcl.Bar(Form);
    int Clicks = 0;
    Bar.OnPopupMenuClick += Sender => Clicks++;
    Vcl.Show(Form);
    // X 240 is the popup indicator at the right end of the bottom row.
    Vcl.Click(Bar, 240, 385);
    Assert.Equal(1, Clicks);
    Bar.PopupIndicator = false;
    Vcl.Click(Bar, 240, 385);
    Assert.Equal(1, Clicks);
    Form.Free();
  }

  [Fact]
  public void EachStylePaintsItsOwnCaptionColour()
  {
    TForm Form = Vcl.Load();
    TAdvNavBar Bar = Vcl.Bar(Form);
    Vcl.Show(Form);
    List<Color> Seen = new List<Color>();
    // Blue comes last, so the bar ends in the default style. All four pixels must differ.
    foreach (TAdvNavBarStyle Style in new[] { TAdvNavBarStyle.esOffice2003Silver, TAdvNavBarStyle.esOffice2003Olive, TAdvNavBarStyle.esOffice2003Classic, TAdvNavBarStyle.esOffice2003Blue })
    {
      Bar.Style = Style;
      Seen.Add(Vcl.Pixel(Bar, 5, 1));
      Vcl.Near(Bar.CaptionColor, Seen.Last());
    }
    Assert.Equal(4, Seen.Distinct().Count());
    Form.Free();
  }

  [Fact]
  public void ABarAlignedLeftFollowsItsFormClicksReachAPanelAndOnCanResizeCanSayNo()
  {
    // The Align line goes into the form text just before ActiveTabIndex, inside the bar's block.
    TForm Form = Vcl.Load(Vcl.FormText.Replace("ActiveTabIndex = 1", "Align = alLeft\n    ActiveTabIndex = 1"));
    TAdvNavBar Bar = Vcl.Bar(Form);
    List<string> Clicks = new List<string>();
    Bar.ActivePanel.OnClick = Sender => Clicks.Add((Sender as TAdvNavBarPanel).Caption);
    Vcl.Show(Form);
    int Height = Bar.Height, PanelHeight = Bar.ActivePanel.Height;
    Form.Height += 60;
    Vcl.Pump();
    Assert.Equal(Height + 60, Bar.Height);
    Assert.Equal(PanelHeight + 60, Bar.ActivePanel.Height);
    Vcl.Click(Bar.ActivePanel, 100, 100);
    Assert.Equal(new[] { "Calendar" }, Clicks);
    Bar.set_OnCanResize((object Sender, ref int NewWidth, ref int NewHeight, ref bool Resize) => Resize = false);
    // OnCanResize refuses, so the width stays at the loaded 250.
    Bar.Width = 120;
    Assert.Equal(250, Bar.Width);
    Form.Free();
  }

  // Anchored to the bottom, the bar keeps its distance to the form's bottom edge.
  // A right click is no click: OnContextPopup gets the position in the panel, and only what the panel leaves
  // unhandled goes on to the bar. A double click raises OnDblClick; the clicked panel has the focus and the keys, as
  // virtual-key codes, until the focus leaves it.
  [Fact]
  public void AnchorsFromTheFormFileAndTheMouseKeyAndFocusEventsReachTheirControl()
  {
    TForm Form = Vcl.Load(Vcl.FormText.Replace("ActiveTabIndex = 1", "Anchors = [akLeft, akTop, akBottom]\n    ActiveTabIndex = 1"));
    TAdvNavBar Bar = Vcl.Bar(Form);
    TAdvNavBarPanel Panel = Bar.ActivePanel;
    List<string> Events = new List<string>();
    Panel.OnClick = Sender => Events.Add("click");
    Panel.OnDblClick = Sender => Events.Add("dblclick");
    Panel.OnContextPopup = (object Sender, Borland.Vcl.Types.TPoint Pos, ref bool Handled) => { Events.Add("panel popup " + Pos.X + "," + Pos.Y); Handled = Pos.Y > 150; };
    Bar.set_OnContextPopup((object Sender, Borland.Vcl.Types.TPoint Pos, ref bool Handled) => { Events.Add("bar popup " + Pos.X + "," + Pos.Y); Handled = true; });
    Panel.OnEnter = Sender => Events.Add("enter");
    Panel.OnExit = Sender => Events.Add("exit");
    Panel.OnKeyDown = (object Sender, ref ushort Key, Borland.Vcl.Classes.TShiftState Shift) => Events.Add("down " + Key + " " + Shift);
    Panel.OnKeyPress = (object Sender, ref char Key) => Events.Add("press " + Key);
    Vcl.Show(Form);
    Form.Height += 60;
    Vcl.Pump();
    // The loaded height of 400 grows by the form's extra 60.
    Assert.Equal(460, Bar.Height);
    Vcl.MoveTo(Panel, 100, 100);
    Vcl.Mouse("click 3");
    Vcl.MoveTo(Panel, 100, 200);
    Vcl.Mouse("click 3");
    Vcl.Mouse("click --repeat 2 --delay 80 1");
    Vcl.Mouse("key shift+a");
    Vcl.Click(Bar, 200, 10);
    // The panel leaves the popup at y 100 unhandled, so the bar gets it in its own coordinates,
    // 1,27 further on. The double click enters the panel and gives one click before the dblclick.
    // Shift and a arrive as keys 16 and 65, and the caption click at y 10 moves the focus out.
    Assert.Equal(new[] { "panel popup 100,100", "bar popup 101,127", "panel popup 100,200", "enter", "click", "dblclick", "down 16 ssShift", "down 65 ssShift", "press A", "exit" }, Events);
    Form.Free();
  }
}
