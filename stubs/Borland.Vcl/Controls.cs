// Stand-in for Borland.Vcl.Controls, Borland.Vcl.ExtCtrls, Borland.Vcl.Messages, Borland.Vcl.Windows and
// Borland.Vcl.Menus: each control lives on a System.Windows.Forms control, which gives it its bounds,
// parent, z-order, painting and mouse; window messages reach the control's [MessageMethod] handlers.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Borland.Delphi.System;
using Borland.Vcl.Classes;
using Borland.Vcl.Graphics;
using Borland.Vcl.Messages;
using Borland.Vcl.Types;

namespace Borland.Vcl.Messages
{
  public struct TMessage { public int Result; }
  public struct TWMMouse { public short XPos, YPos; public int Result; }
  public struct TWMSize { }
  public struct TWMSetCursor { }

  public class Unit
  {
    public const int WM_SIZE = 0x0005, WM_ERASEBKGND = 0x0014, WM_SETCURSOR = 0x0020, WM_CONTEXTMENU = 0x007B;
    public const int CM_MOUSELEAVE = 0xB014, CM_DESIGNHITTEST = 0xB01C;
  }
}

namespace Borland.Vcl.Windows
{
  public class Unit
  {
    public const int VK_LBUTTON = 1, VK_RBUTTON = 2, VK_MBUTTON = 4;
    internal static Control FCapture;

    public static bool GetCursorPos(out TPoint Point)
    {
      Point = Borland.Vcl.Types.Unit.Point(Control.MousePosition.X, Control.MousePosition.Y);
      return true;
    }

    // Shows the cursor over the window the mouse is in.
    public static IntPtr SetCursor(IntPtr hCursor)
    {
      Control W = Controls.TWindow.FMouseWindow;
      if (W == null) return IntPtr.Zero;
      IntPtr Old = W.Cursor.Handle;
      W.Cursor = Forms.TScreen.FindCursor(hCursor);
      return Old;
    }

    public static int PtInRect(ref TRect Rect, TPoint P)
    {
      return P.X >= Rect.Left && P.X < Rect.Right && P.Y >= Rect.Top && P.Y < Rect.Bottom ? 1 : 0;
    }

    /// <summary>
    /// Only the three mouse-button codes are answered; any other key gives 0. The low bit that
    /// Windows sets for a press since the last call is never set here.
    /// </summary>
    public static short GetAsyncKeyState(int vKey)
    {
      MouseButtons B = vKey == VK_LBUTTON ? MouseButtons.Left : vKey == VK_RBUTTON ? MouseButtons.Right : vKey == VK_MBUTTON ? MouseButtons.Middle : MouseButtons.None;
      return B != MouseButtons.None && (Control.MouseButtons & B) != 0 ? unchecked((short)0x8000) : (short)0;
    }

    public static IntPtr SetCapture(IntPtr hWnd)
    {
      IntPtr Old = FCapture == null ? IntPtr.Zero : FCapture.Handle;
      FCapture = Control.FromHandle(hWnd);
      FCapture.Capture = true;
      return Old;
    }

    public static bool ReleaseCapture()
    {
      if (FCapture != null) FCapture.Capture = false;
      FCapture = null;
      return true;
    }
  }
}

namespace Borland.Vcl.Menus
{
  /// <summary>
  /// This has no Items and no Popup method, unlike VCL's TPopupMenu, so this menu never shows
  /// anything.
  /// </summary>
  public class TPopupMenu : TComponent
  {
    public TPopupMenu(Component AOwner) : base(AOwner)
    {
    }
  }
}

namespace Borland.Vcl.Controls
{
  using Borland.Vcl.Menus;

  public enum TAlign { alNone, alTop, alBottom, alLeft, alRight, alClient, alCustom }

  // Valued as System.Windows.Forms' AnchorStyles, which the control's window is given.
  [Flags]
  public enum TAnchors { akLeft = AnchorStyles.Left, akTop = AnchorStyles.Top, akRight = AnchorStyles.Right, akBottom = AnchorStyles.Bottom }

  [Flags]
  public enum TControlStyle { csNoDesignVisible = 0x400 }

  public enum TCursor : short { }

  public enum TMouseButton { mbLeft, mbRight, mbMiddle }

  public delegate void TMouseEvent(object Sender, TMouseButton Button, TShiftState Shift, int X, int Y);
  public delegate void TMouseMoveEvent(object Sender, TShiftState Shift, int X, int Y);
  public delegate void TKeyEvent(object Sender, ref ushort Key, TShiftState Shift);
  public delegate void TKeyPressEvent(object Sender, ref char Key);
  public delegate void TDragDropEvent(object Sender, object Source, int X, int Y);
  public delegate void TDragOverEvent(object Sender, object Source, int X, int Y, ref bool Accept);
  public delegate void TStartDragEvent(object Sender, ref object DragObject);
  public delegate void TContextPopupEvent(object Sender, TPoint MousePos, ref bool Handled);
  public delegate void TCanResizeEvent(object Sender, ref int NewWidth, ref int NewHeight, ref bool Resize);

  public class Unit
  {
    public const int crVSplit = -15;
  }

  /// <summary>
  /// This has no MinWidth, MinHeight, MaxWidth or MaxHeight, so no control's size is limited by
  /// constraints here, unlike VCL.
  /// </summary>
  public class TSizeConstraints : TPersistent
  {
  }

  public class TControl : TComponent
  {
    internal Control FWindow;
    internal TWinControl FParent;
    internal ToolTip FToolTip;
    internal bool FVisible = true;
    internal string FCaption = "";
    internal string FHint = "";
    internal bool FShowHint;
    internal TColor FColor = (TColor)(-16777201);
    internal TFont FFont = new TFont();
    TAlign FAlign;
    TAnchors FAnchors = TAnchors.akLeft | TAnchors.akTop;
    static readonly DockStyle[] FDocks = { DockStyle.None, DockStyle.Top, DockStyle.Bottom, DockStyle.Left, DockStyle.Right, DockStyle.Fill, DockStyle.None };

    public TControlStyle ControlStyle;
    public TCursor Cursor;
    public TSizeConstraints Constraints = new TSizeConstraints();

    public TControl(Component AOwner) : base(AOwner)
    {
      FWindow = CreateWindow();
    }

    internal virtual Control CreateWindow()
    {
      return new TWindow(this);
    }

    public TWinControl Parent
    {
      get { return FParent; }
      set { SetParent(value); }
    }

    // A control put on a parent goes on top of its siblings, as in VCL.
    internal void SetParent(TWinControl AParent)
    {
      if (FParent == AParent) return;
      if (FParent != null) FParent.FControls.Remove(this);
      FParent = AParent;
      if (FParent != null) FParent.FControls.Add(this);
      FWindow.Parent = FParent == null ? null : FParent.FWindow;
      FWindow.BringToFront();
    }

    public TAlign Align
    {
      get { return FAlign; }
      set { FAlign = value; SetAnchoring(); }
    }

    public TAnchors Anchors
    {
      get { return FAnchors; }
      set { FAnchors = value; SetAnchoring(); }
    }

    // An aligned control docks in its parent, as VCL aligns it; an unaligned one keeps the distances to its anchored edges.
    void SetAnchoring()
    {
      FWindow.Dock = FDocks[(int)FAlign];
      if (FWindow.Dock == DockStyle.None) FWindow.Anchor = (AnchorStyles)FAnchors;
    }

    public int Left { get { return FWindow.Left; } set { SetBounds(value, Top, Width, Height); } }
    public int Top { get { return FWindow.Top; } set { SetBounds(Left, value, Width, Height); } }
    public int Width { get { return FWindow.Width; } set { SetBounds(Left, Top, value, Height); } }
    public int Height { get { return FWindow.Height; } set { SetBounds(Left, Top, Width, value); } }

    // Windows makes a negative width or height zero.
    public virtual void SetBounds(int ALeft, int ATop, int AWidth, int AHeight)
    {
      FWindow.SetBounds(ALeft, ATop, System.Math.Max(AWidth, 0), System.Math.Max(AHeight, 0));
    }

    public bool Visible
    {
      get { return FVisible; }
      set { FVisible = value; FWindow.Visible = value; }
    }

    public string Hint
    {
      get { return FHint; }
      set { FHint = value; UpdateHint(); }
    }

    public bool ShowHint
    {
      get { return FShowHint; }
      set { FShowHint = value; UpdateHint(); }
    }

    void UpdateHint()
    {
      if (FToolTip == null) FToolTip = new ToolTip { ShowAlways = true };
      // VCL also needs Application.ShowHint to be on before a hint appears; here the control's
      // ShowHint alone decides.
      FToolTip.SetToolTip(FWindow, FShowHint ? FHint : null);
    }

    public TRect ClientRect
    {
      get { return GetClientRect(); }
    }

    protected internal virtual TRect GetClientRect()
    {
      return Borland.Vcl.Types.Unit.Rect(0, 0, Width, Height);
    }

    public void Invalidate()
    {
      FWindow.Invalidate();
    }

    public void BringToFront()
    {
      FWindow.BringToFront();
    }

    public void SendToBack()
    {
      FWindow.SendToBack();
    }

    public TPoint ScreenToClient(TPoint Point)
    {
      System.Drawing.Point P = FWindow.PointToClient(new System.Drawing.Point(Point.X, Point.Y));
      return Borland.Vcl.Types.Unit.Point(P.X, P.Y);
    }

    protected string Caption
    {
      get { return FCaption; }
      set { FCaption = value; FWindow.Text = value; }
    }

    protected TColor Color
    {
      get { return FColor; }
      set { FColor = value; FWindow.BackColor = Borland.Vcl.Graphics.Unit.ToColor(value); }
    }

    protected TFont Font
    {
      get { return FFont; }
      set { FFont.Assign(value); }
    }

    /// <summary>
    /// Nothing here shows PopupMenu on a right click, and nothing raises OnDragDrop, OnDragOver or
    /// OnStartDrag. VCL pops up the menu when OnContextPopup leaves the message unhandled, and it
    /// raises the drag events.
    /// </summary>
    protected TPopupMenu PopupMenu { get; set; }
    protected TMouseEvent OnMouseDown { get; set; }
    protected TMouseMoveEvent OnMouseMove { get; set; }
    protected TMouseEvent OnMouseUp { get; set; }
    protected internal TNotifyEvent OnClick { get; set; }
    protected internal TNotifyEvent OnDblClick { get; set; }
    protected TDragDropEvent OnDragDrop { get; set; }
    protected TDragOverEvent OnDragOver { get; set; }
    protected TStartDragEvent OnStartDrag { get; set; }
    protected internal TContextPopupEvent OnContextPopup { get; set; }
    protected TNotifyEvent OnResize { get; set; }
    protected internal TCanResizeEvent OnCanResize { get; set; }

    // What VCL stores in a form file: with no Parent* properties here, each of these is always stored.
    protected bool stored_Color() { return true; }
    protected bool stored_Font() { return true; }
    protected bool stored_Hint() { return true; }
    protected bool stored_ShowHint() { return true; }
    protected bool stored_OnClick() { return true; }
    protected bool stored_Anchors() { return true; }
    protected bool stored_Visible() { return true; }

    protected internal virtual void MouseDown(TMouseButton Button, TShiftState Shift, int X, int Y)
    {
      if (OnMouseDown != null) OnMouseDown(this, Button, Shift, X, Y);
    }

    protected internal virtual void MouseMove(TShiftState Shift, int X, int Y)
    {
      if (OnMouseMove != null) OnMouseMove(this, Shift, X, Y);
    }

    protected internal virtual void MouseUp(TMouseButton Button, TShiftState Shift, int X, int Y)
    {
      if (OnMouseUp != null) OnMouseUp(this, Button, Shift, X, Y);
    }

    // TControl leaves CM_DESIGNHITTEST unanswered (Result 0): the designer keeps the mouse.
    protected void CMDesignHitTest(ref TWMMouse Msg)
    {
    }

    protected internal override void ReadState(TReader Reader)
    {
      if (Reader.Parent is TWinControl) Parent = Reader.Parent as TWinControl;
      base.ReadState(Reader);
    }

    public override void Destroy()
    {
      SetParent(null);
      FWindow.Dispose();
      base.Destroy();
    }
  }

  public class TWinControl : TControl
  {
    internal System.Collections.Generic.List<TControl> FControls = new System.Collections.Generic.List<TControl>();

    public TWinControl(Component AOwner) : base(AOwner)
    {
    }

    public IntPtr Handle
    {
      get { return FWindow.Handle; }
    }

    public bool DoubleBuffered
    {
      get { return (FWindow as TWindow).DoubleBuffer; }
      set { (FWindow as TWindow).DoubleBuffer = value; }
    }

    public int ControlCount
    {
      get { return FControls.Count; }
    }

    public TControl get_Controls(int Index)
    {
      return FControls[Index];
    }

    protected internal TNotifyEvent OnEnter { get; set; }
    protected internal TNotifyEvent OnExit { get; set; }
    protected internal TKeyEvent OnKeyDown { get; set; }
    protected internal TKeyPressEvent OnKeyPress { get; set; }
    protected internal TKeyEvent OnKeyUp { get; set; }

    // Screen.Cursor, when set, wins over the control's own Cursor.
    [MessageMethod(Borland.Vcl.Messages.Unit.WM_SETCURSOR)]
    protected void WMSetCursor(ref TWMSetCursor Message)
    {
      TCursor C = Borland.Vcl.Forms.Unit.Screen.Cursor;
      Borland.Vcl.Windows.Unit.SetCursor(Borland.Vcl.Forms.Unit.Screen.get_Cursors((int)(C != 0 ? C : Cursor)));
    }

    [MessageMethod(Borland.Vcl.Messages.Unit.WM_SIZE)]
    protected void WMSize(ref TWMSize Message)
    {
      if (OnResize != null) OnResize(this);
    }

    public override void Destroy()
    {
      while (FControls.Count > 0) FControls[0].SetParent(null);
      base.Destroy();
    }
  }

  public class TCustomControl : TWinControl
  {
    TCanvas FCanvas = new TCanvas();

    public TCustomControl(Component AOwner) : base(AOwner)
    {
      FCanvas.FWindow = FWindow;
    }

    protected TCanvas Canvas
    {
      get { return FCanvas; }
    }

    protected internal virtual void Paint()
    {
    }

    internal void PaintWindow(System.Drawing.Graphics Graphics)
    {
      FCanvas.ReleaseWindowGraphics();
      FCanvas.FGraphics = Graphics;
      try { Paint(); }
      finally { FCanvas.FGraphics = null; }
    }

    internal void ReleaseCanvas()
    {
      FCanvas.ReleaseWindowGraphics();
    }

    public class ClassRef : TClass
    {
      public static ClassRef Instance = new ClassRef();

      public ClassRef()
      {
        FInstanceTypeHandle = typeof(TCustomControl).TypeHandle;
      }

      public virtual object Create(Component AOwner)
      {
        return new TCustomControl(AOwner);
      }
    }
  }

  // The System.Windows.Forms window of a control: hands its size, painting, mouse, keys and focus on to
  // the control as VCL's messages and events, and under the form designer lets the control have only the
  // mouse it asks for.
  internal class TWindow : Control
  {
    internal static TWindow FMouseWindow;
    internal TControl FControl;
    bool FDesignMouse;
    bool FClicked;

    // A TWinControl's TabStop is False: the form gives it no focus when shown.
    public TWindow(TControl AControl)
    {
      FControl = AControl;
      TabStop = false;
      SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw, true);
    }

    internal bool DoubleBuffer
    {
      get { return DoubleBuffered; }
      set { DoubleBuffered = value; }
    }

    object Perform(int Msg, object Message)
    {
      object Result = TObjectHelper.Dispatch(FControl, Msg, Message);
      if (FControl is TCustomControl) (FControl as TCustomControl).ReleaseCanvas();
      return Result;
    }

    protected override void OnHandleCreated(EventArgs e)
    {
      base.OnHandleCreated(e);
      Perform(Borland.Vcl.Messages.Unit.WM_SIZE, new TWMSize());
    }

    // As VCL's TControl.SetBounds (and so its alignment), a change of size is asked of OnCanResize first.
    protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
    {
      bool Resize = true;
      if ((width != Width || height != Height) && FControl.OnCanResize != null) FControl.OnCanResize(FControl, ref width, ref height, ref Resize);
      if (Resize) base.SetBoundsCore(x, y, width, height, specified);
    }

    protected override void OnSizeChanged(EventArgs e)
    {
      base.OnSizeChanged(e);
      if (IsHandleCreated) Perform(Borland.Vcl.Messages.Unit.WM_SIZE, new TWMSize());
    }

    protected override void OnPaintBackground(PaintEventArgs e)
    {
      if (((TMessage)Perform(Borland.Vcl.Messages.Unit.WM_ERASEBKGND, new TMessage())).Result == 0) base.OnPaintBackground(e);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      if (FControl is TCustomControl) (FControl as TCustomControl).PaintWindow(e.Graphics);
    }

    protected override void OnMouseLeave(EventArgs e)
    {
      base.OnMouseLeave(e);
      Perform(Borland.Vcl.Messages.Unit.CM_MOUSELEAVE, new TMessage());
    }

    protected override void OnEnter(EventArgs e) { base.OnEnter(e); Notify((FControl as TWinControl).OnEnter); }
    protected override void OnLeave(EventArgs e) { base.OnLeave(e); Notify((FControl as TWinControl).OnExit); }
    protected override void OnKeyDown(KeyEventArgs e) { base.OnKeyDown(e); Key((FControl as TWinControl).OnKeyDown, e); }
    protected override void OnKeyUp(KeyEventArgs e) { base.OnKeyUp(e); Key((FControl as TWinControl).OnKeyUp, e); }

    protected override void OnKeyPress(KeyPressEventArgs e)
    {
      base.OnKeyPress(e);
      char Key = e.KeyChar;
      if ((FControl as TWinControl).OnKeyPress != null) (FControl as TWinControl).OnKeyPress(FControl, ref Key);
    }

    void Notify(TNotifyEvent Event)
    {
      if (Event != null) Event(FControl);
    }

    // OnKeyDown and OnKeyUp get the virtual-key code.
    void Key(TKeyEvent Event, KeyEventArgs e)
    {
      ushort Key = (ushort)e.KeyValue;
      if (Event != null) Event(FControl, ref Key, KeyShift());
    }

    static TShiftState KeyShift()
    {
      TShiftState Shift = 0;
      if ((ModifierKeys & Keys.Shift) != 0) Shift |= TShiftState.ssShift;
      if ((ModifierKeys & Keys.Alt) != 0) Shift |= TShiftState.ssAlt;
      if ((ModifierKeys & Keys.Control) != 0) Shift |= TShiftState.ssCtrl;
      return Shift;
    }

    // WM_CONTEXTMENU comes after a right click; OnContextPopup gets the mouse position in the control, and
    // what it leaves unhandled goes on to the parent. The designer has the right click for its verbs.
    protected override void WndProc(ref Message m)
    {
      if (m.Msg == Borland.Vcl.Messages.Unit.WM_CONTEXTMENU && (FControl.FComponentState & TComponentState.csDesigning) == 0 && FControl.OnContextPopup != null)
      {
        bool Handled = false;
        long P = m.LParam.ToInt64();
        // A menu called up from the keyboard carries -1 in both halves of LParam. VCL hands that
        // point to OnContextPopup unchanged, while here it also goes through ScreenToClient.
        FControl.OnContextPopup(FControl, FControl.ScreenToClient(Borland.Vcl.Types.Unit.Point((short)P, (short)(P >> 16))), ref Handled);
        if (Handled) return;
      }
      base.WndProc(ref m);
    }

    protected override void OnMouseDown(MouseEventArgs e) { base.OnMouseDown(e); Mouse(0, e); }
    protected override void OnMouseMove(MouseEventArgs e) { base.OnMouseMove(e); Mouse(1, e); }
    protected override void OnMouseUp(MouseEventArgs e) { base.OnMouseUp(e); Mouse(2, e); }

    void Mouse(int Kind, MouseEventArgs e)
    {
      TMouseButton Button = e.Button == MouseButtons.Right ? TMouseButton.mbRight : e.Button == MouseButtons.Middle ? TMouseButton.mbMiddle : TMouseButton.mbLeft;
      TShiftState Shift = KeyShift();
      if ((MouseButtons & MouseButtons.Left) != 0) Shift |= TShiftState.ssLeft;
      if ((MouseButtons & MouseButtons.Right) != 0) Shift |= TShiftState.ssRight;
      if ((MouseButtons & MouseButtons.Middle) != 0) Shift |= TShiftState.ssMiddle;
      if (Kind == 1)
      {
        FMouseWindow = this;
        Perform(Borland.Vcl.Messages.Unit.WM_SETCURSOR, new TWMSetCursor());
      }
      if ((FControl.FComponentState & TComponentState.csDesigning) != 0 && !FDesignMouse)
      {
        TWMMouse M = new TWMMouse();
        M.XPos = (short)e.X;
        M.YPos = (short)e.Y;
        if (((TWMMouse)Perform(Borland.Vcl.Messages.Unit.CM_DESIGNHITTEST, M)).Result == 0)
        {
          Borland.Vcl.Design.TFormDesigner D = Borland.Vcl.Design.TFormDesigner.Of(FControl);
          if (Kind == 0 && e.Button == MouseButtons.Right && D != null) D.ShowVerbs(FControl, this, e.Location);
          return;
        }
        FDesignMouse = Kind == 0;
      }
      // As VCL: the left button's second press is a double click; a release over the control after a single
      // press is a click, raised before OnMouseUp.
      if (Kind == 0 && Button == TMouseButton.mbLeft)
      {
        FClicked = e.Clicks == 1;
        if (!FClicked)
        {
          Shift |= TShiftState.ssDouble;
          Notify(FControl.OnDblClick);
        }
      }
      if (Kind == 0) FControl.MouseDown(Button, Shift, e.X, e.Y);
      else if (Kind == 1) FControl.MouseMove(Shift, e.X, e.Y);
      else
      {
        FDesignMouse = false;
        if (Button == TMouseButton.mbLeft)
        {
          if (FClicked && ClientRectangle.Contains(e.Location)) Notify(FControl.OnClick);
          FClicked = false;
        }
        FControl.MouseUp(Button, Shift, e.X, e.Y);
      }
      if (FControl is TCustomControl) (FControl as TCustomControl).ReleaseCanvas();
    }
  }
}

namespace Borland.Vcl.ExtCtrls
{
  using Borland.Vcl.Controls;

  public enum TBevelCut { bvNone, bvLowered, bvRaised, bvSpace }

  public class TCustomPanel : TCustomControl
  {
    public TBevelCut BevelOuter { get; set; }

    public TCustomPanel(Component AOwner) : base(AOwner)
    {
      // This panel draws no bevel and no caption, because it has no Paint of its own here; VCL's
      // panel paints both.
      BevelOuter = TBevelCut.bvRaised;
    }

    /// <summary>
    /// Create is inherited, so it builds a TCustomControl rather than a TCustomPanel. A Delphi
    /// class reference would create an instance of its own class.
    /// </summary>
    public new class ClassRef : TCustomControl.ClassRef
    {
      public static new ClassRef Instance = new ClassRef();

      public ClassRef()
      {
        FInstanceTypeHandle = typeof(TCustomPanel).TypeHandle;
      }
    }
  }
}
