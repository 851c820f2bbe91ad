// Test helpers: reads the test form file as the program does, shows it under X, and drives the real
// mouse with xdotool, so that the stand-in's windows get the clicks a person makes.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AdvNavBar;
using Borland.Vcl.Classes;
using Borland.Vcl.Forms;
using Borland.Vcl.Graphics;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Vcl
{
  /// <summary>
  /// Read once, from the test output folder; tests needing a variant edit this text with Replace
  /// and pass it to Load.
  /// </summary>
  public static string FormText = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Bar.nfm"));

  /// <summary>
  /// Registers the run-time classes and reads the text into an ownerless form with no designer, so
  /// nothing is csDesigning; the caller frees the form.
  /// </summary>
  public static TForm Load(string Text = null)
  {
    AdvNavBarReg.Unit.Register();
    TForm Form = new TForm(null);
    new TReader(Text ?? FormText).ReadRootComponent(Form);
    return Form;
  }

  public static TAdvNavBar Bar(TForm Form)
  {
    return Form.FindComponent("AdvNavBar1") as TAdvNavBar;
  }

  // The bar's panels in their order, found through the bar's own FindNextPanel.
  public static List<TAdvNavBarPanel> Panels(TAdvNavBar Bar)
  {
    List<TAdvNavBarPanel> L = new List<TAdvNavBarPanel>();
    // The walk starts at the active panel and stops when FindNextPanel gives null or a panel
    // already listed; with no active panel the list is empty.
    for (TAdvNavBarPanel P = Bar.ActivePanel; P != null && !L.Contains(P); P = Bar.FindNextPanel(P, true)) L.Add(P);
    int k = Bar.ActiveTabIndex;
    // Rotates the list so index 0 comes first: with index 1 active, L is Calendar, Tasks, Mail;
    // Skip(2) gives Mail and Take(2) gives Calendar, Tasks.
    return L.Skip(L.Count - k).Concat(L.Take(L.Count - k)).ToList();
  }

  public static void Show(TForm Form)
  {
    Form.Show();
    // Moves the pointer to a fixed screen point, and Mouse pumps messages so the form is painted
    // before the test goes on.
    Mouse("mousemove 700 500");
  }

  public static void Pump(int Ms = 150)
  {
    // Processes window messages for about Ms milliseconds so paints and the X server's input reach
    // the controls.
    DateTime End = DateTime.Now.AddMilliseconds(Ms);
    while (DateTime.Now < End)
    {
      Application.DoEvents();
      Thread.Sleep(5);
    }
  }

  public static void Mouse(string Args)
  {
    Pump(50);
    // Waits for xdotool to exit; the pumps before and after let earlier messages settle and the
    // new input arrive before the caller checks.
    Process.Start(new ProcessStartInfo("xdotool", Args) { UseShellExecute = false }).WaitForExit();
    Pump();
  }

  static Point Screen(Borland.Vcl.Controls.TWinControl Control, int X, int Y)
  {
    return System.Windows.Forms.Control.FromHandle(Control.Handle).PointToScreen(new Point(X, Y));
  }

  public static void MoveTo(Borland.Vcl.Controls.TWinControl Control, int X, int Y)
  {
    Point P = Screen(Control, X, Y);
    Mouse("mousemove " + P.X + " " + P.Y);
  }

  public static void Click(Borland.Vcl.Controls.TWinControl Control, int X, int Y)
  {
    MoveTo(Control, X, Y);
    Mouse("click 1");
  }

  public static void Drag(Borland.Vcl.Controls.TWinControl Control, int X, int Y1, int Y2)
  {
    MoveTo(Control, X, Y1);
    Mouse("mousedown 1");
    // Passing through the midpoint gives the control a move between press and release, not a
    // single jump.
    MoveTo(Control, X, (Y1 + Y2) / 2);
    MoveTo(Control, X, Y2);
    Mouse("mouseup 1");
  }

  public static Color Pixel(Borland.Vcl.Controls.TWinControl Control, int X, int Y)
  {
    Pump();
    Point P = Screen(Control, X, Y);
    using (Bitmap B = new Bitmap(1, 1))
    using (Graphics G = Graphics.FromImage(B))
    {
      // Copies from the screen, not the control, so the form must be shown and uncovered.
      G.CopyFromScreen(P.X, P.Y, 0, 0, new Size(1, 1));
      return B.GetPixel(0, 0);
    }
  }

  public static void Near(TColor Expected, Color Actual)
  {
    int C = Borland.Vcl.Graphics.Unit.ColorToRGB(Expected);
    // ColorToRGB puts red in the low byte and blue in the third; each channel may differ by up to
    // 8.
    Assert.True(Math.Abs((C & 0xFF) - Actual.R) <= 8 && Math.Abs(((C >> 8) & 0xFF) - Actual.G) <= 8 && Math.Abs(((C >> 16) & 0xFF) - Actual.B) <= 8,
      "expected " + (C & 0xFF) + "," + ((C >> 8) & 0xFF) + "," + ((C >> 16) & 0xFF) + " but the screen shows " + Actual);
  }
}
