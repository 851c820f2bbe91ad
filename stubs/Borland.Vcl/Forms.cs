// Stand-in for Borland.Vcl.Forms: the screen's cursors, the application (hints, message loop) and a
// plain form, each handed on to System.Windows.Forms.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Borland.Vcl.Controls;

namespace Borland.Vcl.Forms
{
  /// <summary>
  /// TApplication.Run here takes the main form as an argument and hands it to System.Windows.Forms,
  /// unlike VCL, whose Run has no parameters and uses the form made by CreateForm.
  /// </summary>
  public class TScreen
  {
    // VCL's standard cursors (crDefault 0, crSizeNS -7, crVSplit -15 ...) and the System.Windows.Forms ones they show.
    static readonly Dictionary<int, Cursor> FCursors = new Dictionary<int, Cursor> {
      { 0, Cursors.Default }, { -2, Cursors.Arrow }, { -3, Cursors.Cross }, { -4, Cursors.IBeam },
      { -6, Cursors.SizeNESW }, { -7, Cursors.SizeNS }, { -8, Cursors.SizeNWSE }, { -9, Cursors.SizeWE },
      { -11, Cursors.WaitCursor }, { -14, Cursors.VSplit }, { -15, Cursors.HSplit }, { -21, Cursors.Hand }, { -22, Cursors.SizeAll } };
    TCursor FCursor;

    public TCursor Cursor
    {
      get { return FCursor; }
      set
      {
        FCursor = value;
        Borland.Vcl.Windows.Unit.SetCursor(get_Cursors((int)value));
      }
    }

    public IntPtr get_Cursors(int Index)
    {
      Cursor C;
      return (FCursors.TryGetValue(Index, out C) ? C : Cursors.Default).Handle;
    }

    internal static Cursor FindCursor(IntPtr Handle)
    {
      foreach (Cursor C in FCursors.Values)
        if (C.Handle == Handle) return C;
      return Cursors.Default;
    }
  }

  public class TApplication
  {
    // Hides the hint shown for the control under the mouse.
    public void CancelHint()
    {
      TWindow W = TWindow.FMouseWindow;
      if (W != null && W.FControl.FToolTip != null) W.FControl.FToolTip.Hide(W);
    }

    public void Run(TForm MainForm)
    {
      System.Windows.Forms.Application.Run(MainForm.FWindow as Form);
    }
  }

  public class TForm : TWinControl
  {
    internal Borland.Vcl.Design.TFormDesigner FDesigner;

    public TForm(Component AOwner) : base(AOwner)
    {
      FVisible = false;
    }

    internal override Control CreateWindow()
    {
      Form F = new Form();
      F.StartPosition = FormStartPosition.Manual;
      return F;
    }

    public new string Caption
    {
      get { return base.Caption; }
      set { base.Caption = value; }
    }

    public void Show()
    {
      // Show here only sets Visible, unlike VCL, whose Show also brings the form to the front.
      Visible = true;
    }
  }

  public class Unit
  {
    public static TScreen Screen = new TScreen();
    public static TApplication Application = new TApplication();
  }
}
