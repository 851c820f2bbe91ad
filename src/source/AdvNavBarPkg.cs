/*
 * Provides a design-time-editable panel that fills its owning TAdvNavBar and draws a stack of
 * titled sections over a solid or gradient background. Each TAdvNavBarPanelSection stores a
 * caption and a height and invalidates its owning panel whenever it is created, changed or
 * destroyed, so the panel repaints. Paint walks the sections top to bottom, and each section's
 * Height is the distance from its header strip to the next one. At design time, MouseDown,
 * MouseMove and MouseUp form a drag: pressing on any header except the first starts resizing the
 * section above it. The panel also keeps its bounds pinned to the nav bar's client rectangle.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using Borland.Vcl.Classes;
using Borland.Vcl.Controls;
using Borland.Vcl.ExtCtrls;
using Borland.Vcl.Graphics;
using Borland.Vcl.Messages;
using Borland.Vcl.Menus;
using Borland.Vcl.Types;

namespace AdvNavBar
{
	public partial class TAdvNavBarPanelSection : TCollectionItem
	{
		/// <summary>
		/// Distance in pixels from this section's header top to the next section's header top,
		/// header strip included; starts at 48.
		/// </summary>
		internal int FHeight;
		internal string FCaption;
		/// <summary>
		/// Each setter here and in SetHeight repaints only when the value actually changes, and
		/// assumes the collection's owner is a TAdvNavBarPanel.
		/// </summary>
		internal void SetCaption([In] string Value)
		{
			if (FCaption != Value)
			{
				FCaption = Value;
				(Collection.Owner() as TAdvNavBarPanel).Invalidate();
			}
		}

		internal void SetHeight([In] int Value)
		{
			if (FHeight != Value)
			{
				FHeight = Value;
				(Collection.Owner() as TAdvNavBarPanel).Invalidate();
			}
		}

		/// <summary>
		/// Invalidates the owning panel so a newly added section shows up at once.
		/// </summary>
		public TAdvNavBarPanelSection(TCollection Collection) : base(Collection)
		{
			FHeight = 48;
			(Collection.Owner() as TAdvNavBarPanel).Invalidate();
		}

		/// <summary>
		/// The owner is invalidated before base.Destroy runs; Disposed_ makes repeated calls do
		/// nothing.
		/// </summary>
		public override void Destroy()
		{
			if (!Disposed_)
			{
				(Collection.Owner() as TAdvNavBarPanel).Invalidate();
				base.Destroy();
				Disposed_ = true;
			}
		}

		[Browsable(true)]
		public string Caption
		{
			get
			{
				return FCaption;
			}
			set
			{
				SetCaption(value);
			}
		}

		[Browsable(true)]
		public int Height
		{
			get
			{
				return FHeight;
			}
			set
			{
				SetHeight(value);
			}
		}

		/// <summary>
		/// Runs Unit's static initialization first, so values such as Unit.SectionHeight are ready
		/// before any section is used.
		/// </summary>
		static TAdvNavBarPanelSection()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Unit).TypeHandle);
		}
	}

	public partial class TAdvNavBarPanel : TCustomPanel
	{
		private const int CM_DESIGNHITTEST = 0xB01C;
		private const int WM_SETCURSOR = 0x0020;
		private const int WM_SIZE = 0x0005;

		/// <summary>
		/// Host nav bar; while it is set, the panel's Parent is the same control and its bounds
		/// follow the bar's client area.
		/// </summary>
		internal TAdvNavBar FAdvNavBar;
		/// <summary>
		/// Zero means no color chosen yet, so SetAdvNavBar can replace it with the bar's
		/// DefaultTextColor.
		/// </summary>
		internal TColor FTextColor;
		internal int FImageIndex;
		internal int FPanelIndex;
		internal string FCaption;
		internal TColor FColorTo;
		internal TGradientDirection FGradientDirection;
		internal TAdvNavBarPanelSections FSections;
		/// <summary>
		/// FSizing through FSizeY hold the state of a design-time header drag: FSizeSection is the
		/// one-based index of the section being resized, FSizeHeight its height at mouse-down, and
		/// FSizeY the mouse-down Y.
		/// </summary>
		internal bool FSizing;
		internal int FSizeSection;
		internal int FSizeHeight;
		internal int FSizeY;
		/// <summary>
		/// Detaches from the old bar, then reparents and registers with the new one, in that order,
		/// so the panel is never listed in two bars; assigning null only detaches.
		/// </summary>
		internal void SetAdvNavBar(TAdvNavBar Value)
		{
			if (!object.Equals(Value, FAdvNavBar))
			{
				if (!object.Equals(FAdvNavBar, null)) FAdvNavBar.RemoveAdvNavBarPanel(this);
				FAdvNavBar = Value;
				base.Parent = FAdvNavBar;
				if (!object.Equals(FAdvNavBar, null))
				{
					Value.InsertAdvNavBarPanel(this);
					if (FTextColor == 0) FTextColor = FAdvNavBar.DefaultTextColor;
				}
			}
		}

		internal void SetTextColor([In] TColor Value)
		{
			FTextColor = Value;
			if (!object.Equals(FAdvNavBar, null)) FAdvNavBar.Invalidate();
		}

		internal string GetCaption()
		{
			return FCaption;
		}

		/// <summary>
		/// The caption is kept in FCaption and the inherited caption is blanked, so the panel's
		/// base painting never draws it and only the nav bar shows it.
		/// </summary>
		internal void SetCaption([In] string Value)
		{
			FCaption = Value;
			if (!object.Equals(FAdvNavBar, null)) FAdvNavBar.Invalidate();
			base.Caption = "";
			if ((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) != 0)
			{
				// At design time each child's width is shrunk by one pixel and restored, then the
				// child is invalidated, so every child goes through a resize and repaints.
				for (int i = 1, stop = ControlCount; i <= stop; i++)
				{
					get_Controls(i - 1).Width = get_Controls(i - 1).Width - 1;
					get_Controls(i - 1).Width = get_Controls(i - 1).Width + 1;
					get_Controls(i - 1).Invalidate();
				}
			}
		}

		internal void SetImageIndex([In] int Value)
		{
			FImageIndex = Value;
			if (!object.Equals(FAdvNavBar, null)) FAdvNavBar.Invalidate();
		}

		/// <summary>
		/// Only takes effect while the component is being loaded from a stream; assignments at any
		/// other time are ignored.
		/// </summary>
		internal void SetPanelIndex([In] int Value)
		{
			if ((TComponentHelper.get_ComponentState(this) & TComponentState.csLoading) != 0) FPanelIndex = Value;
		}

		internal void SetColorTo([In] TColor Value)
		{
			if (FColorTo != Value)
			{
				FColorTo = Value;
				Invalidate();
			}
		}

		internal void SetGradientDirection([In] TGradientDirection Value)
		{
			if (FGradientDirection != Value)
			{
				FGradientDirection = Value;
				Invalidate();
			}
		}

		/// <summary>
		/// Tells the designer to pass the mouse to the control (Result = 1) when the cursor lies
		/// inside the header strip of any section after the first, so a header drag can start
		/// there.
		/// </summary>
		[Borland.Delphi.System.MessageMethod(CM_DESIGNHITTEST)]
		public virtual void CMDesignHitTest(ref TWMMouse Msg)
		{
			TPoint P = default(TPoint);
			int H = 0;
			base.CMDesignHitTest(ref Msg);
			if ((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) != 0)
			{
				Borland.Vcl.Windows.Unit.GetCursorPos(out P);
				P = ScreenToClient(P);
				H = 0;
				for (int i = 1, stop = Sections.Count; i <= stop; i++)
				{
					// A header covers the rows strictly between H and H + SectionHeight, where H
					// is the sum of the heights of the sections above it.
					if ((P.Y > H) && (P.Y < (H + Unit.SectionHeight)))
					{
						if (i > 1)
						{
							Msg.Result = 1;
							return;
						}
					}
					H += (Sections.get_Items(i - 1) as TAdvNavBarPanelSection).Height;
				}
			}
			base.CMDesignHitTest(ref Msg);
		}

		/// <summary>
		/// At design time the panel's own cursor is set first, then replaced by the vertical-split
		/// cursor when the pointer is over a draggable header; the first header that contains the
		/// point ends the search.
		/// </summary>
		[Borland.Delphi.System.MessageMethod(WM_SETCURSOR)]
		public virtual void WMSetCursor(ref TWMSetCursor Message)
		{
			TPoint P = default(TPoint);
			int H = 0;
			base.WMSetCursor(ref Message);
			if (((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) != 0) && (Sections.Count > 0))
			{
				Borland.Vcl.Windows.Unit.GetCursorPos(out P);
				P = ScreenToClient(P);
				H = 0;
				Borland.Vcl.Windows.Unit.SetCursor(Borland.Vcl.Forms.Unit.Screen.get_Cursors((int)Cursor));
				for (int i = 1, stop = Sections.Count; i <= stop; i++)
				{
					if ((P.Y > H) && (P.Y < (H + Unit.SectionHeight)))
					{
						if (i > 1) Borland.Vcl.Windows.Unit.SetCursor(Borland.Vcl.Forms.Unit.Screen.get_Cursors(Borland.Vcl.Controls.Unit.crVSplit));
						break;
					}
					H += (Sections.get_Items(i - 1) as TAdvNavBarPanelSection).Height;
				}
			}
		}

		/// <summary>
		/// Without a nav bar the message is swallowed; with one, the panel snaps to the bar's
		/// client area before the base handling runs.
		/// </summary>
		[Borland.Delphi.System.MessageMethod(WM_SIZE)]
		public virtual void WMSize(ref TWMSize Message)
		{
			if (!object.Equals(FAdvNavBar, null))
			{
				SetPosInAdvNavBar();
				base.WMSize(ref Message);
			}
		}

		/// <summary>
		/// Resizes the section with D, the vertical distance moved since mouse-down. Example:
		/// section 1 is 48 high and a drag on header 2 moves down 10, so section 1 becomes 58. A
		/// new height that is not above SectionHeight is skipped.
		/// </summary>
		protected override void MouseMove(TShiftState Shift, int X, int Y)
		{
			base.MouseMove(Shift, X, Y);
			if (((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) != 0) && FSizing)
			{
				int D = Y - FSizeY;
				if ((FSizeHeight + D) > Unit.SectionHeight) (Sections.get_Items(FSizeSection - 1) as TAdvNavBarPanelSection).Height = FSizeHeight + D;
			}
		}

		/// <summary>
		/// Any button release ends a drag, even one that was never started.
		/// </summary>
		protected override void MouseUp(TMouseButton Button, TShiftState Shift, int X, int Y)
		{
			base.MouseUp(Button, Shift, X, Y);
			FSizing = false;
		}

		/// <summary>
		/// Pressing on header i (i &gt; 1) selects section i - 1, the section directly above that
		/// header, for resizing. A press on the first header, or outside all headers, starts
		/// nothing.
		/// </summary>
		protected override void MouseDown(TMouseButton Button, TShiftState Shift, int X, int Y)
		{
			int H = 0;
			base.MouseDown(Button, Shift, X, Y);
			H = 0;
			if (((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) != 0) && !FSizing)
			{
				for (int i = 1, stop = Sections.Count; i <= stop; i++)
				{
					if ((Y > H) && (Y < (H + Unit.SectionHeight)))
					{
						if (i > 1)
						{
							FSizeSection = i - 1;
							FSizeHeight = (Sections.get_Items(FSizeSection - 1) as TAdvNavBarPanelSection).Height;
							FSizing = true;
							FSizeY = Y;
						}
						break;
					}
					H += (Sections.get_Items(i - 1) as TAdvNavBarPanelSection).Height;
				}
			}
		}

		/// <summary>
		/// After streaming, a TAdvNavBar parent is assigned through the AdvNavBar property, so the
		/// panel is registered with the bar and not merely parented to it.
		/// </summary>
		protected override void ReadState(TReader Reader)
		{
			base.ReadState(Reader);
			if (Reader.Parent is TAdvNavBar) AdvNavBar = Reader.Parent as TAdvNavBar;
		}

		/// <summary>
		/// Needs FAdvNavBar and throws if it is null; it calls base.SetBounds directly to avoid
		/// recursing through the SetBounds override.
		/// </summary>
		protected internal void SetPosInAdvNavBar()
		{
			TRect R = default(TRect);
			if (object.Equals(FAdvNavBar, null)) throw (new Exception("No AdvNavBar is assigned."));
			R = FAdvNavBar.ClientRect;
			base.SetBounds(R.Left, R.Top, R.Right - R.Left, R.Bottom - R.Top);
		}

		/// <summary>
		/// With ColorTo equal to clNone the background is one solid color; otherwise it is a
		/// 128-step gradient from Color to ColorTo.
		/// </summary>
		protected override void Paint()
		{
			if (ColorTo == Borland.Vcl.Graphics.Unit.clNone)
			{
				Canvas.Brush.Color = Color;
				Canvas.Pen.Color = Color;
				Canvas.Rectangle(ClientRect);
			}
			else Unit.DrawGradient(Canvas, Color, ColorTo, 128, ClientRect, GradientDirection == TGradientDirection.gdVertical);
			int Y = 0;
			for (int i = 1, stop = Sections.Count; i <= stop; i++)
			{
				// Each header is a 16-step gradient band SectionHeight tall, with a BorderColor
				// line along its bottom and a SectionColorTo line along its top.
				Unit.DrawGradient(Canvas, AdvNavBar.SectionColor, AdvNavBar.SectionColorTo, 16, Borland.Vcl.Types.Unit.Rect(0, Y, Width, Y + Unit.SectionHeight), false);
				Canvas.Pen.Color = AdvNavBar.BorderColor;
				Canvas.MoveTo(0, Y + Unit.SectionHeight);
				Canvas.LineTo(Width, Y + Unit.SectionHeight);
				Canvas.Pen.Color = AdvNavBar.SectionColorTo;
				Canvas.MoveTo(0, Y);
				Canvas.LineTo(Width, Y);
				// A clear brush draws the caption over the gradient without filling a background
				// box behind the text.
				Canvas.Brush.Style = TBrushStyle.bsClear;
				Canvas.TextOut(4, Y + 2, (Sections.get_Items(i - 1) as TAdvNavBarPanelSection).Caption);
				Y += (Sections.get_Items(i - 1) as TAdvNavBarPanelSection).Height;
			}
		}

		public TAdvNavBarPanel(Component AOwner) : base(AOwner)
		{
			Align = TAlign.alNone;
			BevelOuter = TBevelCut.bvNone;
			// Text color 0 is the unset marker that SetAdvNavBar checks.
			FTextColor = 0;
			FImageIndex = 0;
			DoubleBuffered = true;
			Color = Borland.Vcl.Graphics.Unit.clWhite;
			ColorTo = Borland.Vcl.Graphics.Unit.clNone;
			FSections = new TAdvNavBarPanelSections(this);
			FSizing = false;
		}

		public override void Destroy()
		{
			if (!Disposed_)
			{
				// The sections collection is freed before the base teardown.
				FSections.Free();
				base.Destroy();
				Disposed_ = true;
			}
		}

		/// <summary>
		/// Only a real change of bounds does anything. With a nav bar assigned, the requested
		/// values are ignored and the panel snaps back to the bar's client area. Without one, the
		/// requested bounds are applied.
		/// </summary>
		public override void SetBounds(int ALeft, int ATop, int AWidth, int AHeight)
		{
			if ((ALeft != Left) || (ATop != Top) || (AWidth != Width) || (AHeight != Height))
			if (!object.Equals(FAdvNavBar, null)) SetPosInAdvNavBar();
			else base.SetBounds(ALeft, ATop, AWidth, AHeight);
		}

		[Browsable(false)]
		public TAdvNavBar AdvNavBar
		{
			get
			{
				return FAdvNavBar;
			}
			set
			{
				SetAdvNavBar(value);
			}
		}

		[Browsable(true)]
		public new string Caption
		{
			get
			{
				return GetCaption();
			}
			set
			{
				SetCaption(value);
			}
		}

		public new TColor Color
		{
			get
			{
				return base.Color;
			}
			set
			{
				base.Color = value;
			}
		}

		/// <summary>
		/// This and the other stored_ methods forward the inherited storage decision used when
		/// streaming the matching property.
		/// </summary>
		public bool stored_Color()
		{
			return base.stored_Color();
		}

		[Browsable(true), DefaultValue(536870911)]
		public TColor ColorTo
		{
			get
			{
				return FColorTo;
			}
			set
			{
				SetColorTo(value);
			}
		}

		[Browsable(true)]
		public TGradientDirection GradientDirection
		{
			get
			{
				return FGradientDirection;
			}
			set
			{
				SetGradientDirection(value);
			}
		}

		public new TFont Font
		{
			get
			{
				return base.Font;
			}
			set
			{
				base.Font = value;
			}
		}

		public bool stored_Font()
		{
			return base.stored_Font();
		}

		public new string Hint
		{
			get
			{
				return base.Hint;
			}
			set
			{
				base.Hint = value;
			}
		}

		public bool stored_Hint()
		{
			return base.stored_Hint();
		}

		[Browsable(true)]
		public int ImageIndex
		{
			get
			{
				return FImageIndex;
			}
			set
			{
				SetImageIndex(value);
			}
		}

		[Browsable(true)]
		public int PanelIndex
		{
			get
			{
				return FPanelIndex;
			}
			set
			{
				SetPanelIndex(value);
			}
		}

		[Browsable(true)]
		public new TPopupMenu PopupMenu
		{
			get
			{
				return base.PopupMenu;
			}
			set
			{
				base.PopupMenu = value;
			}
		}

		[Browsable(true)]
		public TAdvNavBarPanelSections Sections
		{
			get
			{
				return FSections;
			}
			set
			{
				// Replaces the collection reference itself without freeing the previous
				// collection.
				FSections = value;
			}
		}

		public new bool ShowHint
		{
			get
			{
				return base.ShowHint;
			}
			set
			{
				base.ShowHint = value;
			}
		}

		public bool stored_ShowHint()
		{
			return base.stored_ShowHint();
		}

		[Browsable(true)]
		public TColor TextColor
		{
			get
			{
				return FTextColor;
			}
			set
			{
				SetTextColor(value);
			}
		}

		/// <summary>
		/// These event properties republish inherited events unchanged; Synchronized makes each
		/// accessor lock on the panel instance.
		/// </summary>
		public new TMouseEvent OnMouseDown
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			get
			{
				return base.OnMouseDown;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				base.OnMouseDown = value;
			}
		}

		public new TMouseMoveEvent OnMouseMove
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			get
			{
				return base.OnMouseMove;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				base.OnMouseMove = value;
			}
		}

		public new TMouseEvent OnMouseUp
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			get
			{
				return base.OnMouseUp;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				base.OnMouseUp = value;
			}
		}

		public new TKeyEvent OnKeyDown
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			get
			{
				return base.OnKeyDown;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				base.OnKeyDown = value;
			}
		}

		public new TKeyPressEvent OnKeyPress
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			get
			{
				return base.OnKeyPress;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				base.OnKeyPress = value;
			}
		}

		public new TKeyEvent OnKeyUp
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			get
			{
				return base.OnKeyUp;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				base.OnKeyUp = value;
			}
		}

		public new Borland.Vcl.Classes.TNotifyEvent OnClick
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			get
			{
				return base.OnClick;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				base.OnClick = value;
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public bool stored_OnClick()
		{
			return base.stored_OnClick();
		}

		public new Borland.Vcl.Classes.TNotifyEvent OnDblClick
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			get
			{
				return base.OnDblClick;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				base.OnDblClick = value;
			}
		}

		public new TDragDropEvent OnDragDrop
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			get
			{
				return base.OnDragDrop;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				base.OnDragDrop = value;
			}
		}

		public new TDragOverEvent OnDragOver
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			get
			{
				return base.OnDragOver;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				base.OnDragOver = value;
			}
		}

		public new Borland.Vcl.Classes.TNotifyEvent OnExit
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			get
			{
				return base.OnExit;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				base.OnExit = value;
			}
		}

		public new Borland.Vcl.Classes.TNotifyEvent OnEnter
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			get
			{
				return base.OnEnter;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				base.OnEnter = value;
			}
		}

		public new Borland.Vcl.Classes.TNotifyEvent OnResize
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			get
			{
				return base.OnResize;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				base.OnResize = value;
			}
		}

		public new TStartDragEvent OnStartDrag
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			get
			{
				return base.OnStartDrag;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				base.OnStartDrag = value;
			}
		}

		public new TContextPopupEvent OnContextPopup
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			get
			{
				return base.OnContextPopup;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				base.OnContextPopup = value;
			}
		}

		/// <summary>
		/// Like the section class, forces Unit's static initialization before the panel type is
		/// first used.
		/// </summary>
		static TAdvNavBarPanel()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Unit).TypeHandle);
		}
	}
}
