/*
 * Implements a navigation bar control that stacks its panels vertically. From top to bottom it
 * draws a caption strip, the active panel's client area, a draggable splitter, a column of
 * full-width caption tabs, and a bottom bar of small icon buttons for the panels that are not
 * shown as tabs. Panels sit in an ordered list whose position is the tab index, and
 * FDisplayCaptionTabsCount decides how many of the last panels appear as caption tabs. The
 * remaining panels become bottom-bar buttons, which an exchange scroller pages through when they
 * do not all fit. Mouse handlers keep hover, pressed and drag state in fields and redraw single
 * tabs directly. Panels added while loading are queued and put into place by Loaded, which also
 * applies the stored active index and splitter position.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Borland.Vcl;
using Borland.Vcl.Controls;
using Borland.Vcl.Graphics;
using Borland.Vcl.Types;
using Borland.Vcl.Classes;
using Borland.Vcl.Menus;
using Borland.Vcl.ImgList;
using Borland.Vcl.Windows;
using Borland.Vcl.Messages;
using Borland.Vcl.Forms;
using Borland.Vcl.Math;
using Borland.Vcl.SysUtils;
using Borland.Delphi.System;

using Borland.Delphi;
namespace AdvNavBar {
  #region TAdvNavBar

  public partial class TAdvNavBar : TCustomControl
  {
    /// <summary>
    /// Panels in display order; a panel's position in this list is its tab index, which every
    /// drawing and hit-test method uses.
    /// </summary>
    internal TList FAdvNavBarPanel;
    /// <summary>
    /// Holds panels inserted while the form is still loading; Loaded drains it into FAdvNavBarPanel
    /// in ascending PanelIndex order.
    /// </summary>
    internal TList FTempAdvNavBarPanel;
    /// <summary>
    /// Y coordinate of the splitter's centre line; the splitter band spans 3 px above and below it,
    /// and the client area ends 3 px above it.
    /// </summary>
    internal int FSeparatorLine;
    internal int FCaptionTabHeight;
    internal TColor FActiveColor;
    internal TColor FActiveColorTo;
    internal TColor FDefaultTabColor;
    internal TColor FDefaultTabColorTo;
    internal TColor FDefaultTextColor;
    /// <summary>
    /// -1 means no active panel; assign it through SetActiveTabIndex so that panel visibility and
    /// the events follow.
    /// </summary>
    internal int FActiveTabIndex;
    /// <summary>
    /// Index under the mouse and index pressed, each -1 when none; they only select gradient colors
    /// when a tab or button is redrawn.
    /// </summary>
    internal int FHoverTabIndex;
    internal int FDownTabIndex;
    internal TColor FSplitterColor;
    internal TColor FSplitterColorTo;
    /// <summary>
    /// Cursor saved when the splitter captures the mouse and restored when capture is released.
    /// </summary>
    internal TCursor FOldCursor;
    /// <summary>
    /// True while the mouse is captured over the splitter; FCheckForSpliterMove becomes true once
    /// the left button goes down there, which turns mouse moves into splitter drags.
    /// </summary>
    internal bool FMouseCaptured;
    internal bool FCheckForSpliterMove;
    /// <summary>
    /// Number of panels, counted back from the end of the list, that are drawn as caption tabs; all
    /// lower indices appear as bottom-bar buttons.
    /// </summary>
    internal int FDisplayCaptionTabsCount;
    internal TColor FHoverTabColor;
    internal TColor FHoverTabColorTo;
    internal TColor FDownTabColorTo;
    internal TColor FDownTabColor;
    internal TCustomImageList FImages;
    internal int FMinClientHeight;
    internal TGradientDirection FDefaultGradientDirection;
    /// <summary>
    /// Left and right inset of the bottom-bar buttons; ShowScrollButtons adds ScrollerWidth and
    /// HideScrollButtons removes it, so while the scroller is visible the margin includes the
    /// arrows' space.
    /// </summary>
    internal int FFixedBtnMargin;
    internal TBottomIconAlign FBottomIconAlign;
    /// <summary>
    /// Set to FDisplayCaptionTabsCount after each splitter move; FTempSpliterPos holds the streamed
    /// value until Loaded applies it.
    /// </summary>
    internal int FSpliterPosition;
    internal int FTempSpliterPos;
    /// <summary>
    /// Set in Loaded; after that, insertions and splitter changes take effect immediately instead
    /// of being deferred.
    /// </summary>
    internal bool FPropertiesLoaded;
    /// <summary>
    /// Tracks how far the bottom bar is scrolled; its Position is subtracted from the highest
    /// visible button index.
    /// </summary>
    internal TExchangeScroller FScroller;
    internal bool FScrollerHoverLeftBtn;
    internal bool FScrollerDownLeftBtn;
    internal bool FScrollerHoverRightBtn;
    internal bool FScrollerDownRightBtn;
    internal bool FPopupIndicatorHover;
    internal bool FPopupIndicatorDown;
    internal TAdvNavBarPanel FActivePanel;
    internal bool FPropertiesCreated;
    internal Borland.Vcl.Classes.TNotifyEvent FOnChange;
    internal TColor FCaptionColor;
    internal TColor FCaptionColorTo;
    internal TFont FCaptionFont;
    internal TColor FBorderColor;
    internal TAdvNavBarStyle FStyle;
    internal TColor FSectionColorTo;
    internal TColor FSectionColor;
    internal TOnPanelActivate FOnPanelActivate;
    internal TSpliterMove FOnSpliterMove;
    internal bool FPopupIndicator;
    internal Borland.Vcl.Classes.TNotifyEvent FOnPopupMenuClick;
    /// <summary>
    /// The control's hint as captured in Loaded; hovering a bottom-bar button swaps in that panel's
    /// hint, and this value restores it.
    /// </summary>
    internal String FOriginalHint;
    /// <summary>
    /// True inside Loaded so that the splitter changes made there do not raise OnSpliterMove.
    /// </summary>
    internal bool FSpliterInternalCall;

    internal void SetCaptionTabHeight(int Value) {
      if ( Value != FCaptionTabHeight ) {
        FCaptionTabHeight = Value;
        Invalidate();
      }
    }

    /// <summary>
    /// Shows the panel at PanelIndex and raises it above sibling panels so it covers whichever
    /// panel shared its area; there is no bounds check, so PanelIndex must be a valid list index.
    /// </summary>
    internal void ShowAdvNavBarPanel(int PanelIndex) {
        (FAdvNavBarPanel.get_Items(PanelIndex) as TAdvNavBarPanel).Visible = true;
        (FAdvNavBarPanel.get_Items(PanelIndex) as TAdvNavBarPanel).BringToFront();
    }

    /// <summary>
    /// Recomputes the splitter line, then has each panel recompute its own bounds. With no caption
    /// tabs, Height 300 and tab height 32, the line is 300-3-1-32 = 264, which is 3 px above the
    /// bottom bar's top at 267. Otherwise the line sits 3 px above the topmost caption tab, which
    /// belongs to the last panel.
    /// </summary>
    internal void SetAllAdvNavBarPanelPosition() {
      int i;

      if ( FDisplayCaptionTabsCount <= 0 )
        FSeparatorLine = Height - 3 - 1 - CaptionTabHeight;
      else
        FSeparatorLine = CaptionTabRect(FAdvNavBarPanel.Count-1).Top - 3;
      for ( i = 0; i <= FAdvNavBarPanel.Count-1; i++ )
        SetAdvNavBarPanelPosition(FAdvNavBarPanel.get_Items(i) as TAdvNavBarPanel);
    }

    /// <summary>
    /// Draws only the caption-tab range, indices Count-FDisplayCaptionTabsCount through Count-1;
    /// lower indices are drawn as bottom-bar buttons instead.
    /// </summary>
    internal void DrawAllCaptionTabs() {
      int i;

      for ( i = FAdvNavBarPanel.Count - FDisplayCaptionTabsCount; i <= FAdvNavBarPanel.Count-1; i++ )
        DrawCaptionTab(i);
    }

    /// <summary>
    /// Picks the tab's colors. An active tab uses the active colors, or the down colors while it is
    /// hovered. Another hovered tab uses the down colors while pressed and the hover colors
    /// otherwise. All remaining tabs use the default colors.
    /// </summary>
    internal void DrawCaptionTab(int Index) {
      TColor TopColor, BottomColor;
      TRect CaptionTabRct, FillRect;
      int ImgTopMargin;
      bool Vertical;


      CaptionTabRct = CaptionTabRect(Index);
      Canvas.Pen.Color = FBorderColor;
      Canvas.Brush.Style = TBrushStyle.bsClear;
      Canvas.Rectangle(CaptionTabRct);
      // The active tab also writes its caption into the top caption strip, centred vertically
      // using the text height of "gh", and draws a border line across the control at y 26.
      if ( Index == FActiveTabIndex ) {
        Canvas.Font.Assign(CaptionFont);
        Canvas.TextOut(8,(Unit.CaptionHeight-Canvas.TextHeight("gh"))/2,(FAdvNavBarPanel.get_Items(Index) as TAdvNavBarPanel).Caption);
        if ( Index == FHoverTabIndex ) {
          TopColor = FDownTabColor;
          BottomColor = FDownTabColorTo;
        }
        else {
          TopColor = ActiveColor;
          BottomColor = ActiveColorTo;
        }
        Canvas.Pen.Color = BorderColor;
        Canvas.Pen.Width = 1;
        Canvas.MoveTo(0,26);
	      Canvas.LineTo(Width,26);
      }
      else if ( Index == FHoverTabIndex ) {
        if ( Index == FDownTabIndex ) {
          TopColor = FDownTabColor;
          BottomColor = FDownTabColorTo;
        }
        else {
          TopColor = FHoverTabColor;
          BottomColor = FHoverTabColorTo;
	      }
      }
      else	{
        TopColor = DefaultTabColor;
        BottomColor = DefaultTabColorTo;
      }
      // Vertical is true when the direction setting is gdHorizontal and is passed as
      // DrawGradient's last argument; when it is false, the fill loses one more bottom row.
      Vertical = DefaultGradientDirection == TGradientDirection.gdHorizontal;
      // The gradient fill is inset 1 px inside the border rectangle drawn first, so the border
      // stays visible.
      FillRect = Borland.Vcl.Types.Unit.Rect(CaptionTabRct.Left+1,CaptionTabRct.Top+1,CaptionTabRct.Right-1,CaptionTabRct.Bottom-1);
      if ( !Vertical )
        FillRect.Bottom--;
      Unit.DrawGradient(Canvas,TopColor,BottomColor,16,FillRect,Vertical);
      // With images, the icon is centred vertically 5 px inside the tab's left edge, and FillRect
      // moves past it so the caption starts 5 px after the icon. Without images the caption starts
      // 5 px inside the inner fill rect.
      if ( FImages != null ) {
        ImgTopMargin = (CaptionTabRct.Bottom-CaptionTabRct.Top-FImages.Height) / 2;
        FImages.Draw(Canvas,CaptionTabRct.Left+5,CaptionTabRct.Top+ImgTopMargin,(FAdvNavBarPanel.get_Items(Index) as TAdvNavBarPanel).ImageIndex,true);
        FillRect = Borland.Vcl.Types.Unit.Rect(CaptionTabRct.Left+5+FImages.Width,CaptionTabRct.Top,CaptionTabRct.Right,CaptionTabRct.Bottom);
      }
      Canvas.Font.Assign(Font);
      Canvas.Brush.Style = TBrushStyle.bsClear;
      Canvas.Font.Color = (FAdvNavBarPanel.get_Items(Index) as TAdvNavBarPanel).TextColor;
      // ImgTopMargin is reused to centre the text; for example, a 32 px tab with a 13 px text
      // height gives (32-13)/2 = 9.
      ImgTopMargin = (CaptionTabRct.Bottom-CaptionTabRct.Top-Canvas.TextHeight("gh")) / 2;
      Canvas.TextOut(FillRect.Left+5,FillRect.Top+ImgTopMargin,(FAdvNavBarPanel.get_Items(Index) as TAdvNavBarPanel).Caption);
    }

    /// <summary>
    /// Fills the bottom bar with the default gradient first, because the buttons, scroller arrows
    /// and popup indicator are painted over that fill afterwards.
    /// </summary>
    internal void DrawFixedTab() {
      bool Vertical;
      TColor TopColor, BottomColor;
      TRect MouseRect, FillRect;

      MouseRect = GetFixedTabRect();
      Canvas.Pen.Color = FBorderColor;
      Canvas.Brush.Style = TBrushStyle.bsClear;
      Canvas.Rectangle(MouseRect);
	    TopColor = DefaultTabColor;
      BottomColor = DefaultTabColorTo;
      Vertical = DefaultGradientDirection == TGradientDirection.gdHorizontal;
      FillRect = Borland.Vcl.Types.Unit.Rect(MouseRect.Left+1,MouseRect.Top+1,MouseRect.Right-1,MouseRect.Bottom-1);
      if ( !Vertical )
        FillRect.Bottom --;
      Unit.DrawGradient(Canvas,TopColor,BottomColor,16,FillRect,Vertical);
      DrawAllFixedTabButtons();
      DrawPopupIndicator();
    }

    /// <summary>
    /// A CaptionColorTo of clNone selects a flat fill; any other value draws a 64-step gradient
    /// over the strip from (1,1) down to CaptionHeight.
    /// </summary>
    internal void DrawCaption() {
      if ( FCaptionColorTo != Borland.Vcl.Graphics.Unit.clNone )
        Unit.DrawGradient(Canvas,FCaptionColor,FCaptionColorTo,64,
                     Borland.Vcl.Types.Unit.Rect(1,1,Width-1,Unit.CaptionHeight),DefaultGradientDirection == TGradientDirection.gdHorizontal);
      else {
        Canvas.Brush.Color = FCaptionColor;
        Canvas.Rectangle(1,1,Width-1,Unit.CaptionHeight);
      }
    }

    /// <summary>
    /// Buttons are drawn from the highest visible index down to the lowest; the scroller arrows
    /// come last so they overlay the button margins.
    /// </summary>
    internal void DrawAllFixedTabButtons() {
      int i, MinBtnIndex;
      int MaxBtnIndex;

      MaxBtnIndex = FixedBtnMaxIndex();
      MinBtnIndex = FixedBtnMinIndex();
      for ( i = MaxBtnIndex; i >= MinBtnIndex; i-- )
        DrawFixedTabButton(i);
      if ( FScroller.Visible )
        DrawScrollButtons();
    }

    /// <summary>
    /// Uses the same color selection as DrawCaptionTab, and the active button likewise writes its
    /// panel's caption into the top strip.
    /// </summary>
    internal void DrawFixedTabButton(int Index) {
      TBitmap Bmp;
      bool Vertical;
      TColor TopColor, BottomColor;
      TRect BtnRect, FillRect;

      BtnRect = FixedTabButtonRect(Index);
      if ( Index == FActiveTabIndex ) {
        Canvas.Font.Assign(CaptionFont);
        Canvas.Brush.Style = TBrushStyle.bsClear;
        Canvas.TextOut(8,(Unit.CaptionHeight-Canvas.TextHeight("gh"))/2,(FAdvNavBarPanel.get_Items(Index) as TAdvNavBarPanel).Caption);
        if ( Index == FHoverTabIndex ) {
          TopColor = DownTabColor;
          BottomColor = DownTabColorTo;
        }
        else {
          TopColor = ActiveColor;
          BottomColor = ActiveColorTo;
        }
      }
      else if ( Index == FHoverTabIndex ) {
        if ( Index == FDownTabIndex ) {
          TopColor = FDownTabColor;
          BottomColor = FDownTabColorTo;
        }
        else {
          TopColor = FHoverTabColor;
          BottomColor = FHoverTabColorTo;
        }
      }
      else	{
        TopColor = DefaultTabColor;
        BottomColor = DefaultTabColorTo;
      }
      Vertical = DefaultGradientDirection == TGradientDirection.gdHorizontal;
      FillRect = Borland.Vcl.Types.Unit.Rect(BtnRect.Left,BtnRect.Top+1,BtnRect.Right,BtnRect.Bottom-1);
      if ( !Vertical )
        FillRect.Bottom--;
      Unit.DrawGradient(Canvas,TopColor,BottomColor,16,FillRect,Vertical);
      // The image is rendered into a temporary transparent bitmap so that StretchDraw can scale it
      // into a 16x16 box at offset (4,8) inside the button; the bitmap is freed right after.
      if ( FImages != null ) {
        Bmp = new TBitmap();
        Bmp.Width = FImages.Width;
        Bmp.Height = FImages.Height;
        Bmp.Transparent = true;
        FImages.Draw(Bmp.Canvas,0,0,(FAdvNavBarPanel.get_Items(Index) as TAdvNavBarPanel).ImageIndex,true);
        Canvas.StretchDraw(Borland.Vcl.Types.Unit.Rect(BtnRect.Left+4,BtnRect.Top+8,BtnRect.Left+20,BtnRect.Top+24),Bmp);
        Bmp.Free();
      }
    }

    internal void DrawScrollButtons() {
      DrawScrollBtnLeft();
      DrawScrollBtnRight();
    }

    /// <summary>
    /// Which scroller test enables the left arrow depends on alignment: back with biLeft, forward
    /// otherwise, which matches what ScrollLeftBtnClick does.
    /// </summary>
    internal void DrawScrollBtnLeft() {
      bool Enabled;
      TRect MouseRect;

      if ( FScroller.Visible ) {
        if ( BottomIconAlign == TBottomIconAlign.biLeft )
          Enabled = FScroller.CanGoBack();
        else
          Enabled = FScroller.CanGoForward();
        // The arrow occupies ScrollerWidth pixels at the left end of the bottom bar, inset 1 px at
        // the top and left and 2 px at the bottom.
        MouseRect = GetFixedTabRect();
        MouseRect.Left = MouseRect.Left+1;
        MouseRect.Top = MouseRect.Top+1;
        MouseRect.Bottom = MouseRect.Bottom - 2;
        MouseRect.Right = MouseRect.Left+Unit.ScrollerWidth;
        if ( Enabled ) {
          if ( FScrollerHoverLeftBtn ) {
            if ( FScrollerDownLeftBtn )
              Unit.DrawGradient(Canvas,DownTabColor,DownTabColorTo,16,MouseRect,false);
            else
              Unit.DrawGradient(Canvas,HoverTabColor,HoverTabColorTo,16,MouseRect,false);
          }
          else
            Unit.DrawGradient(Canvas,DefaultTabColor,DefaultTabColorTo,16,MouseRect,false);
          // Two bold "<" glyphs 4 px apart form a double arrow; the enabled and disabled states
          // differ only in background and glyph color.
          Canvas.Brush.Style = TBrushStyle.bsClear;
          Canvas.Font.Style = TFontStyles.fsBold;
          Canvas.Font.Color = (TColor)0;
          Canvas.TextOut(MouseRect.Left+2,MouseRect.Top+8,"<");
          Canvas.TextOut(MouseRect.Left+6,MouseRect.Top+8,"<");
        }
        else {
          Unit.DrawGradient(Canvas,DefaultTabColor,DefaultTabColorTo,16,MouseRect,false);
          Canvas.Brush.Style = TBrushStyle.bsClear;
          Canvas.Font.Style = TFontStyles.fsBold;
          Canvas.Font.Color = (TColor)8421504;
          Canvas.TextOut(MouseRect.Left+2,MouseRect.Top+8,"<");
          Canvas.TextOut(MouseRect.Left+6,MouseRect.Top+8,"<");
        }
      }
    }

    /// <summary>
    /// Mirrors DrawScrollBtnLeft. The right arrow sits just left of the popup indicator when that
    /// is shown, and its enabling test is the reverse of the left arrow's for the same alignment.
    /// </summary>
    internal void DrawScrollBtnRight() {
      bool Enabled;
      TRect MouseRect;

      if ( FScroller.Visible ) {
        if ( BottomIconAlign == TBottomIconAlign.biLeft )
          Enabled = FScroller.CanGoForward();
        else
          Enabled = FScroller.CanGoBack();
        MouseRect = GetFixedTabRect();
        MouseRect.Top = MouseRect.Top+1;
        MouseRect.Bottom = MouseRect.Bottom - 2;
        if ( FPopupIndicator )
          MouseRect.Right = MouseRect.Right - Unit.IndicatorWidth;
        MouseRect.Left = MouseRect.Right - Unit.ScrollerWidth;
        MouseRect.Right = MouseRect.Right -1;
        if ( Enabled ) {
          if ( FScrollerHoverRightBtn ) {
            if ( FScrollerDownRightBtn )
              Unit.DrawGradient(Canvas,DownTabColor,DownTabColorTo,16,MouseRect,false);
            else
              Unit.DrawGradient(Canvas,HoverTabColor,HoverTabColorTo,16,MouseRect,false);
          }
          else
            Unit.DrawGradient(Canvas,DefaultTabColor,DefaultTabColorTo,16,MouseRect,false);
          Canvas.Brush.Style = TBrushStyle.bsClear;
          Canvas.Font.Name = "MS Sans Serif";
          Canvas.Font.Style = TFontStyles.fsBold;
          Canvas.Font.Color = (TColor)0;
          Canvas.Font.Size = 8;
          Canvas.TextOut(MouseRect.Right-Unit.ScrollerWidth+6,MouseRect.Top+8,">");
          Canvas.TextOut(MouseRect.Right-Unit.ScrollerWidth+10,MouseRect.Top+8,">");
        }
        else {
          Unit.DrawGradient(Canvas,DefaultTabColor,DefaultTabColorTo,16,MouseRect,false);
          Canvas.Brush.Style = TBrushStyle.bsClear;
          Canvas.Font.Name = "MS Sans Serif";
          Canvas.Font.Style = TFontStyles.fsBold;
          Canvas.Font.Color = (TColor)8421504;
          Canvas.Font.Size = 8;
          Canvas.TextOut(MouseRect.Right-Unit.ScrollerWidth+6,MouseRect.Top+8,">");
          Canvas.TextOut(MouseRect.Right-Unit.ScrollerWidth+10,MouseRect.Top+8,">");
        }
      }
    }

    /// <summary>
    /// The indicator occupies IndicatorWidth pixels at the right end of the bottom bar, with the
    /// same hover and pressed coloring as the arrows.
    /// </summary>
    internal void DrawPopupIndicator() {
      TRect MouseRect;

      if ( FPopupIndicator ) {
        MouseRect = GetFixedTabRect();
        MouseRect.Top = MouseRect.Top+1;
        MouseRect.Bottom = MouseRect.Bottom-2;
        MouseRect.Right = MouseRect.Right-1;
        MouseRect.Left = MouseRect.Right-Unit.IndicatorWidth;
        if ( FPopupIndicatorHover ) {
          if ( FPopupIndicatorDown )
            Unit.DrawGradient(Canvas,DownTabColor,DownTabColorTo,16,MouseRect,false);
          else
            Unit.DrawGradient(Canvas,HoverTabColor,HoverTabColorTo,16,MouseRect,false);
        }
        else
          Unit.DrawGradient(Canvas,DefaultTabColor,DefaultTabColorTo,16,MouseRect,false);
        // Four rows 7, 5, 3 and 1 px long (LineTo leaves out its end point) form a small downward
        // triangle below two ">" glyphs.
        Canvas.Pen.Color = (TColor)0;
        Canvas.MoveTo(MouseRect.Left+7,MouseRect.Bottom-10);
        Canvas.LineTo(MouseRect.Left+14,MouseRect.Bottom-10);
        Canvas.MoveTo(MouseRect.Left+8,MouseRect.Bottom-9);
        Canvas.LineTo(MouseRect.Left+13,MouseRect.Bottom-9);
        Canvas.MoveTo(MouseRect.Left+9,MouseRect.Bottom-8);
        Canvas.LineTo(MouseRect.Left+12,MouseRect.Bottom-8);
        Canvas.MoveTo(MouseRect.Left+10,MouseRect.Bottom-7);
        Canvas.LineTo(MouseRect.Left+11,MouseRect.Bottom-7);
        Canvas.Font.Name = "MS Sans Serif";
        Canvas.Brush.Style = TBrushStyle.bsClear;
        Canvas.Font.Style = TFontStyles.fsBold;
        Canvas.Font.Color = (TColor)0;
        Canvas.Font.Size = 8;
        Canvas.TextOut(MouseRect.Right-Unit.IndicatorWidth+6,MouseRect.Top+6,">");
        Canvas.TextOut(MouseRect.Right-Unit.IndicatorWidth+9,MouseRect.Top+6,">");
      }
    }

    /// <summary>
    /// Redraws one tab or button in place without invalidating the whole control, which gives the
    /// mouse handlers cheap hover and press feedback; an index in neither visible range draws
    /// nothing.
    /// </summary>
    internal void RefreshCaptionTabOrButton(int index) {
      int MaxIndexBtn, MinIndexBtn;

      MaxIndexBtn = FixedBtnMaxIndex();
      MinIndexBtn = FixedBtnMinIndex();
      if ( index <= MaxIndexBtn && index >= MinIndexBtn )
        DrawFixedTabButton(index);
      else if ( index >= FAdvNavBarPanel.Count - FDisplayCaptionTabsCount && index <= FAdvNavBarPanel.Count-1 )
        DrawCaptionTab(index);
    }

    /// <summary>
    /// Fills the splitter band, then draws a centred grip of nine dots. xp = (Width-34)/2 centres
    /// them because nine 2 px dots at a 4 px pitch span 8*4+2 = 34 px; with Width 250, xp is 108.
    /// </summary>
    internal void DrawSpliter() {
      int i, xp;
      TRect SpliterRect;

      SpliterRect = GetSpliterRect();
      Unit.DrawGradient(Canvas,FSplitterColor,FSplitterColorTo,16,SpliterRect,false);
      // Draws white dots 1 px right of and below the black dots drawn next. Each black dot then
      // overlaps its white one at a single pixel, which the last loop repaints in SplitterColorTo.
      Canvas.Pen.Color = Borland.Vcl.Graphics.Unit.clWhite;
      Canvas.Brush.Color = Borland.Vcl.Graphics.Unit.clWhite;
      SpliterRect.Top = SpliterRect.Top+2;
      xp = (Width-34) / 2;
      SpliterRect.Left = xp+1;
      for ( i = 1; i <= 9; i++ ) {
        Canvas.Rectangle(SpliterRect.Left,SpliterRect.Top,SpliterRect.Left+2,SpliterRect.Top+2);
        SpliterRect.Left = SpliterRect.Left+4;
      }
      Canvas.Pen.Color = (TColor)0;
      Canvas.Brush.Color = (TColor)0;
      SpliterRect.Top = SpliterRect.Top-1;
      SpliterRect.Left = xp;
      for ( i = 1 ; i <= 9; i++ ) {
        Canvas.Rectangle(SpliterRect.Left,SpliterRect.Top,SpliterRect.Left+2,SpliterRect.Top+2);
        SpliterRect.Left = SpliterRect.Left+4;
      }
      SpliterRect.Top = SpliterRect.Top+1;
      SpliterRect.Left = xp+1;
      for ( i = 1; i <= 9; i++ ) {
        Canvas.set_Pixels(SpliterRect.Left,SpliterRect.Top,FSplitterColorTo);
        SpliterRect.Left = SpliterRect.Left+4;
      }
    }

    internal void SetActiveColor(TColor Value) {
      if ( Value != FActiveColor ) {
        FActiveColor = Value;
        Invalidate();
      }
    }

    internal void SetActiveColorTo(TColor Value) {
      if ( Value != FActiveColorTo ) {
        FActiveColorTo = Value;
        Invalidate();
      }
    }

    internal void SetDefaultTabColor(TColor Value) {
      if ( Value != FDefaultTabColor ) {
        FDefaultTabColor = Value;
        Invalidate();
      }
    }

    internal void SetDefaultTabColorTo(TColor Value) {
      if ( Value != FDefaultTabColorTo ) {
        FDefaultTabColorTo = Value;
        Invalidate();
      }
    }

    internal void SetDefaultTextColor(TColor Value) {
      if ( Value != FDefaultTextColor ) {
        FDefaultTextColor = Value;
        Invalidate();
      }
    }

    /// <summary>
    /// While loading, only the index is recorded: after the first assignment Value equals
    /// FActiveTabIndex, so the activation branch is skipped and Loaded re-applies the index. A
    /// negative value clears the selection with no event or repaint, and an out-of-range value is
    /// ignored.
    /// </summary>
    internal void SetActiveTabIndex(int Value) {
      Boolean Allow;

      if ( (TComponentHelper.get_ComponentState(this) & TComponentState.csLoading) != 0 )
        FActiveTabIndex = Value;
      if ( Value < 0 ) {
        FActiveTabIndex = -1;
        FActivePanel = null;
      }
      else if ( Value != FActiveTabIndex && Value >= 0 && Value < FAdvNavBarPanel.Count ) {
        Allow = true;
        // OnPanelActivate receives the old and the new index and can veto the change by setting
        // Allow to false, in which case nothing changes.
        if ( FOnPanelActivate != null ) FOnPanelActivate(this,FActiveTabIndex,Value,ref Allow);
        if ( Allow ) {
          // The previous panel is hidden before the new one is shown, so only the active panel
          // stays visible in the client area.
          if ( FActiveTabIndex >= 0 && FActiveTabIndex < FAdvNavBarPanel.Count )
            (FAdvNavBarPanel.get_Items(FActiveTabIndex) as TAdvNavBarPanel).Visible = false;
          FActiveTabIndex = Value;
          FActivePanel = (FAdvNavBarPanel.get_Items(Value) as TAdvNavBarPanel);
          (FAdvNavBarPanel.get_Items(FActiveTabIndex) as TAdvNavBarPanel).Visible = true;
          ShowAdvNavBarPanel(Value);
         Invalidate();
          if ( FOnChange != null ) FOnChange(this);
        }
      }
    }

    /// <summary>
    /// A 6 px band centred on FSeparatorLine and inset 1 px from both side borders; it is used both
    /// for painting and for the cursor hit test.
    /// </summary>
    internal TRect GetSpliterRect() {
      int HalfHeightSplitter;

      HalfHeightSplitter = 3;
      return Borland.Vcl.Types.Unit.Rect(1,FSeparatorLine-HalfHeightSplitter,Width-1,FSeparatorLine+HalfHeightSplitter);
    }

    internal bool PtOnSpliter(TPoint P) {
      TRect r;

      r = GetSpliterRect();
      return Borland.Vcl.Windows.Unit.PtInRect(ref r,P) != 0;
    }

    /// <summary>
    /// Moves the splitter in whole-tab steps, because Distance/FCaptionTabHeight truncates toward
    /// zero. With tab height 32 and the mouse 70 px above the band top, -70/32 = -2 reveals up to
    /// two more caption tabs, while moves under one tab height do nothing. Returns true when at
    /// least one tab moved.
    /// </summary>
    internal bool MoveSplitterTo(int Y) {
      int Distance;
      bool ChangeValue;

      ChangeValue = false;
      Distance = Y - GetSpliterRect().Top;
      if ( Math.Abs(Distance) >= FCaptionTabHeight )
        ChangeValue = MoveSplitterInTabs(Distance/FCaptionTabHeight) > 0;
      return ChangeValue;
    }

    /// <summary>
    /// A negative TabCount moves the splitter up, turning bottom-bar buttons into caption tabs; a
    /// positive one moves it down, turning caption tabs back into buttons. Returns the number of
    /// tabs actually moved, or 0.
    /// </summary>
    internal int MoveSplitterInTabs(int TabCount) {
      int MoveCount, CurPos, ResultValue;

      ResultValue = 0;
      if ( TabCount != 0 ) {
        CurPos = FSpliterPosition;
        if ( TabCount < 0 )	{
          // When the separator is already close to the minimum client height, the count is forced
          // to 0, so the Min below yields 0 and no tab is added.
          if ( FSeparatorLine < Unit.CaptionHeight+CaptionTabHeight+3+2+MinClientHeight )
            TabCount = 0;
          // Only panels not yet shown as caption tabs can be added; when none are left, the method
          // returns before any repaint.
          MoveCount = FAdvNavBarPanel.Count - FDisplayCaptionTabsCount;
          if ( MoveCount <= 0 )
            return ResultValue;
          MoveCount = Borland.Vcl.Math.Unit.Min(MoveCount,Math.Abs(TabCount));
          FDisplayCaptionTabsCount = FDisplayCaptionTabsCount + MoveCount;
          FSpliterPosition = FDisplayCaptionTabsCount;
          SetAllAdvNavBarPanelPosition();
          // Sending the active panel to the back and then to the front re-raises it after the
          // reposition, so it stays on top of its siblings.
          if ( ActiveTabIndex >= 0 ) {
            (FAdvNavBarPanel.get_Items(ActiveTabIndex) as TAdvNavBarPanel).SendToBack();
            (FAdvNavBarPanel.get_Items(ActiveTabIndex) as TAdvNavBarPanel).BringToFront();
          }
          ResultValue = MoveCount;
        }
        else {
          // No tab is removed while the separator is within 10 px plus one tab height of the
          // bottom edge.
          if ( FSeparatorLine >= Height-10-CaptionTabHeight )
            return ResultValue;
          // At most the currently shown caption tabs can be removed; for example, with 2 shown and
          // TabCount 5, only 2 move.
          MoveCount = Borland.Vcl.Math.Unit.Min(FDisplayCaptionTabsCount,TabCount);
          FDisplayCaptionTabsCount = FDisplayCaptionTabsCount - MoveCount;
          FSpliterPosition = FDisplayCaptionTabsCount;
          SetAllAdvNavBarPanelPosition();
          if ( ActiveTabIndex >= 0 ) {
            (FAdvNavBarPanel.get_Items(ActiveTabIndex) as TAdvNavBarPanel).SendToBack();
            (FAdvNavBarPanel.get_Items(ActiveTabIndex) as TAdvNavBarPanel).BringToFront();
          }
          ResultValue = MoveCount;
        }
        // Re-evaluates the scroller. It is hidden once all buttons fit without it, reset to its
        // start after any move, and its range is resized to the buttons that don't fit. If it was
        // hidden, it is shown again as soon as they no longer fit.
        if ( FScroller.Visible ) {
          if ( GetFixedTabButtonMaxCount() >= FAdvNavBarPanel.Count-FDisplayCaptionTabsCount )
            HideScrollButtons();
          if ( ResultValue > 0 )
            FScroller.Position = FScroller.Min;
          FScroller.Max = FAdvNavBarPanel.Count-FDisplayCaptionTabsCount-GetFixedTabButtonCount();
        }
        else if ( GetFixedTabButtonMaxCount() < FAdvNavBarPanel.Count-FDisplayCaptionTabsCount )
          ShowScrollButtons();
        Invalidate();
        // Reports the old and new position, but only when the position actually changed and not
        // during Loaded.
        if ( FOnSpliterMove != null && CurPos != FSpliterPosition && !FSpliterInternalCall )
          FOnSpliterMove(this,CurPos,FSpliterPosition);
      }
      return ResultValue;
    }

    /// <summary>
    /// The bottom bar is CaptionTabHeight+1 px tall, full width, at the bottom edge.
    /// </summary>
    internal TRect GetFixedTabRect() {
      return Borland.Vcl.Types.Unit.Rect(0,Height-CaptionTabHeight-1,Width,Height);
    }

    /// <summary>
    /// Returns an empty rect for indices not currently visible as buttons. With biLeft, the highest
    /// visible index sits leftmost at the margin. Otherwise it sits at the right end, left of the
    /// popup indicator, and lower indices step leftward by FixedBtnWidth.
    /// </summary>
    internal TRect FixedTabButtonRect(int index) {
      int MaxIndexBtn, MinIndexBtn, LeftPos;
      TRect ResultRect, R;

      ResultRect = Borland.Vcl.Types.Unit.Rect(0,0,0,0);
      MaxIndexBtn = FixedBtnMaxIndex();
      MinIndexBtn = FixedBtnMinIndex();
      if ( index <= MaxIndexBtn && index >= MinIndexBtn ) {
        R = GetFixedTabRect();
        if ( FPopupIndicator )
          R.Right = R.Right-Unit.IndicatorWidth;
        if ( BottomIconAlign == TBottomIconAlign.biLeft )
          LeftPos = FFixedBtnMargin + Math.Abs(FixedBtnMaxIndex()-index)*Unit.FixedBtnWidth;
        else {
          LeftPos = R.Right-FFixedBtnMargin-Unit.FixedBtnWidth;
          LeftPos = LeftPos - Math.Abs(FixedBtnMaxIndex()-index)*Unit.FixedBtnWidth;
        }
        ResultRect = Borland.Vcl.Types.Unit.Rect(LeftPos,R.Top,LeftPos+Unit.FixedBtnWidth,R.Bottom);
      }
      return ResultRect;
    }

    /// <summary>
    /// Lowest button index that still fits; for example, a maximum index of 5 with room for 4
    /// buttons gives 5+1-4 = 2, so buttons 5 down to 2 are shown. The result is clamped at 0.
    /// </summary>
    internal int FixedBtnMinIndex() {
      return Borland.Vcl.Math.Unit.Max(FixedBtnMaxIndex()+1-GetFixedTabButtonCount(),0);
    }

    /// <summary>
    /// Buttons stand for panels 0 through Count-1-FDisplayCaptionTabsCount, and scrolling by
    /// Position lowers the highest visible index: 8 panels, 2 caption tabs and Position 1 give
    /// 8-1-2-1 = 4.
    /// </summary>
    internal int FixedBtnMaxIndex() {
      int ResultVal;

      ResultVal = FAdvNavBarPanel.Count-1-FDisplayCaptionTabsCount;
      if ( FScroller.Visible )
        ResultVal = ResultVal-FScroller.Position;
      return ResultVal;
    }

    /// <summary>
    /// Number of buttons that fit: the bar width, minus the popup indicator when shown, minus the
    /// margin on both sides (the shift by 1 doubles it), divided by FixedBtnWidth with truncation.
    /// </summary>
    internal int GetFixedTabButtonCount() {
      int WidthTmpRect, ResultVal;
      TRect TmpRect;

      TmpRect = GetFixedTabRect();
      if ( FPopupIndicator )
        TmpRect.Right = TmpRect.Right-Unit.IndicatorWidth-1;
      WidthTmpRect = TmpRect.Right-TmpRect.Left;
      ResultVal = (WidthTmpRect-(FFixedBtnMargin << 1)) / Unit.FixedBtnWidth;
      return ResultVal;
    }

    /// <summary>
    /// Capacity as if the scroller were hidden. The scroller's width is taken out of the margin for
    /// the computation and added back afterwards, so FFixedBtnMargin is unchanged on return.
    /// Callers compare this with the number of button panels to decide whether the scroller is
    /// needed.
    /// </summary>
    internal int GetFixedTabButtonMaxCount() {
      int ResultVal;

      if ( FScroller.Visible )
        FFixedBtnMargin = FFixedBtnMargin-Unit.ScrollerWidth;
      ResultVal = GetFixedTabButtonCount();
      if ( FScroller.Visible )
        FFixedBtnMargin = FFixedBtnMargin+Unit.ScrollerWidth;
      return ResultVal;
    }

    /// <summary>
    /// A purely geometric test against the leftmost ScrollerWidth pixels of the bottom bar; the
    /// CanGoBack and CanGoForward checks in the click handlers decide whether anything happens.
    /// </summary>
    internal bool PtOnScrollLeftBtn(int X, int Y) {
      TRect R;
      TPoint P;

      R = GetFixedTabRect();
      P = Borland.Vcl.Types.Unit.Point(X,Y);
      R.Right = R.Left+Unit.ScrollerWidth;
      return Borland.Vcl.Windows.Unit.PtInRect(ref R,P) != 0;
    }

    /// <summary>
    /// The right arrow's area ends 1 px left of the popup indicator when the indicator is shown.
    /// </summary>
    internal bool PtOnScrollRightBtn(int X, int Y) {
      TRect R;
      TPoint P;

      R = GetFixedTabRect();
      P = Borland.Vcl.Types.Unit.Point(X,Y);
      if ( FPopupIndicator )
        R.Right = R.Right-Unit.IndicatorWidth-1;
      R.Left = R.Right-Unit.ScrollerWidth;
      return Borland.Vcl.Windows.Unit.PtInRect(ref R,P) != 0;
    }

    /// <summary>
    /// Returns false whenever the indicator is turned off.
    /// </summary>
    internal bool PtOnPopupIndicator(int X, int Y) {
      TRect R;
      TPoint P;
      bool ResultVal;

      ResultVal = false;
      if ( FPopupIndicator ) {
        R = GetFixedTabRect();
        P = Borland.Vcl.Types.Unit.Point(X,Y);
        R.Left = R.Right - Unit.IndicatorWidth-1;
        ResultVal = Borland.Vcl.Windows.Unit.PtInRect(ref R,P) != 0;
      }
      return ResultVal;
    }

    /// <summary>
    /// Order matters here: the margin grows by the scroller width before GetFixedTabButtonCount
    /// runs, so Max becomes the number of button panels minus the buttons that fit beside the
    /// arrows; 10 button panels with room for 6 give a Max of 4.
    /// </summary>
    internal void ShowScrollButtons() {
      FScroller.Visible = true;
      FFixedBtnMargin = FFixedBtnMargin+Unit.ScrollerWidth;
      FScroller.Min = 0;
      FScroller.Position = 0;
      FScroller.Max = FAdvNavBarPanel.Count-FDisplayCaptionTabsCount-GetFixedTabButtonCount();
    }

    /// <summary>
    /// Only removes the margin reserved by ShowScrollButtons; calls must stay paired with it to
    /// keep FFixedBtnMargin consistent.
    /// </summary>
    internal void HideScrollButtons() {
      FScroller.Visible = false;
      FFixedBtnMargin = FFixedBtnMargin-Unit.ScrollerWidth;
    }

    /// <summary>
    /// The left arrow moves back with biLeft and forward otherwise, so the arrows follow the
    /// buttons' layout; only the bottom bar is redrawn.
    /// </summary>
    internal void ScrollLeftBtnClick() {
      if ( BottomIconAlign == TBottomIconAlign.biLeft ) {
        if ( FScroller.CanGoBack() ) {
          FScroller.Position = FScroller.Position-1;
          DrawAllFixedTabButtons();
        }
      }
      else if ( FScroller.CanGoForward() ) {
        FScroller.Position = FScroller.Position+1;
        DrawAllFixedTabButtons();
      }
    }

    /// <summary>
    /// Mirror of ScrollLeftBtnClick, with the directions swapped for each alignment.
    /// </summary>
    internal void ScrollRightBtnClick() {
      if ( BottomIconAlign == TBottomIconAlign.biLeft ){
        if ( FScroller.CanGoForward() ) {
          FScroller.Position = FScroller.Position + 1;
          DrawAllFixedTabButtons();
        }
      }
      else if ( FScroller.CanGoBack() ) {
        FScroller.Position = FScroller.Position - 1;
        DrawAllFixedTabButtons();
      }
    }

    /// <summary>
    /// The hover and down color setters store the value without repainting; a new color shows the
    /// next time a tab or button is redrawn.
    /// </summary>
    internal void SetHoverTabColor(TColor Value) {
      FHoverTabColor = Value;
    }

    internal void SetHoverTabColorTo(TColor Value) {
      FHoverTabColorTo = Value;
    }

    internal void SetDownTabColor(TColor Value) {
      FDownTabColor = Value;
    }

    internal void SetDownTabColorTo(TColor Value) {
      FDownTabColorTo = Value;
    }

    internal void SetImages(TCustomImageList Value) {
      if ( !(Value == FImages) ) {
        FImages = Value;
        Invalidate();
      }
    }

    /// <summary>
    /// Values of 20 or less are ignored. If the client area (caption strip to splitter) is shorter
    /// than the new minimum, the control grows by the difference; a client height of 40 with a
    /// minimum of 60 adds 20 px to Height.
    /// </summary>
    internal void SetMinClientHeight(int Value) {
      TRect ClRct;
      int nH;

      if ( Value > 20 ) {
        FMinClientHeight = Value;
        ClRct = GetClientRect();
        nH = ClRct.Bottom - ClRct.Top;
        if ( nH < FMinClientHeight ) {
          SetBounds(Left,Top,Width,Height + FMinClientHeight - nH);
        }
      }
    }

    internal void SetDefaultGradientDirection(TGradientDirection Value) {
      FDefaultGradientDirection = Value;
      Invalidate();
    }

    internal void SetBottomIconAlign(TBottomIconAlign Value) {
      if ( Value != FBottomIconAlign ) {
        FBottomIconAlign = Value;
        Invalidate();
      }
    }

    /// <summary>
    /// SpliterPosition counts caption tabs, so the move is FSpliterPosition - Value tabs; going
    /// from 1 to 3 calls MoveSplitterInTabs(-2) to show two more. While loading, the value is kept
    /// in FTempSpliterPos for Loaded, and negative values are ignored.
    /// </summary>
    internal void SetSpliterPosition(int Value) {
      if ( Value >= 0 )
        if ( ((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) != 0 && (TComponentHelper.get_ComponentState(this) & TComponentState.csLoading) == 0) || FPropertiesLoaded ) {
          MoveSplitterInTabs(FSpliterPosition - Value);
        }
        else if ( (TComponentHelper.get_ComponentState(this) & TComponentState.csLoading) != 0 && !FPropertiesLoaded )
          FTempSpliterPos = Value;
    }

    /// <summary>
    /// Selects by panel reference. Null clears the selection without events, a panel not in the
    /// list raises an exception, and OnPanelActivate can veto the change. Unlike SetActiveTabIndex,
    /// this does not make the previous panel invisible; the new panel is brought to the front
    /// instead.
    /// </summary>
    internal void SetActivePanel(TAdvNavBarPanel Value) {
      Boolean Allow;
      int SelValue;

      if ( Value == null ) {
        FActiveTabIndex = -1;
        FActivePanel = null;
      }
      else if ( !(Value == FActivePanel) ) {
        SelValue = FAdvNavBarPanel.IndexOf(Value);
        if ( SelValue < 0 ) throw new Exception("Invalid AdvNavBarPanel");
        Allow = true;
        if ( FOnPanelActivate != null ) FOnPanelActivate(this,FActiveTabIndex,SelValue,ref Allow);
        if ( Allow ) {
          FActiveTabIndex = SelValue;
          FActivePanel     = Value;
          ShowAdvNavBarPanel(FActiveTabIndex);
          Invalidate();
          if ( FOnChange != null ) FOnChange(this);
        }
      }
    }

    internal void SetCaptionColor(TColor Value) {
      if ( Value != FCaptionColor ) {
        FCaptionColor = Value;
        Invalidate();
      }
    }

    internal void SetCaptionColorTo(TColor Value) {
      if ( Value != FCaptionColorTo ) {
        FCaptionColorTo = Value;
        Invalidate();
      }
    }

    internal void SetBorderColor(TColor Value) {
      if ( FBorderColor != Value ) {
        FBorderColor = Value;
        Invalidate();
      }
    }

    /// <summary>
    /// Copies the given font's attributes into the owned FCaptionFont rather than keeping a
    /// reference to Value.
    /// </summary>
    internal void SetCaptionFont(TFont Value) {
      FCaptionFont.Assign(Value);
      Invalidate();
    }

    internal void SetSplitterColor(TColor Value) {
      if ( FSplitterColor != Value ) {
        FSplitterColor = Value;
        Invalidate();
      }
    }

    internal void SetSplitterColorTo(TColor Value) {
      if ( FSplitterColorTo != Value ) {
        FSplitterColorTo = Value;
        Invalidate();
      }
    }

    /// <summary>
    /// Assigns through the properties, so each changed color requests its own repaint; it also sets
    /// the caption font and tab font colors. Styles without a case leave all colors as they are.
    /// </summary>
    internal void SetStyle(TAdvNavBarStyle Value) {
      FStyle = Value;
      switch ( FStyle ) {
        case TAdvNavBarStyle.esOffice2003Blue:
          CaptionColor = (TColor)14059353;
          CaptionColorTo = (TColor)9648131;
          CaptionFont.Color = Borland.Vcl.Graphics.Unit.clWhite;
          Font.Color = (TColor)0;
          ActiveColor = (TColor)9758459;
          ActiveColorTo = (TColor)1414638;
          DefaultTabColor = (TColor)16572875;
          DefaultTabColorTo = (TColor)14722429;
          DownTabColor = (TColor)557032;
          DownTabColorTo = (TColor)8182519;
          HoverTabColor = (TColor)14483455;
          HoverTabColorTo = (TColor)6013175;
          SplitterColor = (TColor)14059353;
          SplitterColorTo = (TColor)9841920;
          BorderColor = (TColor)9841920;
          SectionColor = (TColor)16440004;
          SectionColorTo = (TColor)16105376;
          DefaultGradientDirection = TGradientDirection.gdVertical;
          break;
        case TAdvNavBarStyle.esOffice2003Olive:
          CaptionColor = (TColor)8569007;
          CaptionColorTo = (TColor)4487779;
          CaptionFont.Color = Borland.Vcl.Graphics.Unit.clWhite;
          Font.Color = (TColor)0;
          ActiveColor = (TColor)9758459;
          ActiveColorTo = (TColor)1414638;
          DefaultTabColor = (TColor)13627626;
          DefaultTabColorTo = (TColor)9224369;
          DownTabColor = (TColor)557032;
          DownTabColorTo = (TColor)8182519;
          HoverTabColor = (TColor)14483455;
          HoverTabColorTo = (TColor)6013175;
          SplitterColor = (TColor)7310968;
          SplitterColorTo = (TColor)5800032;
          BorderColor = (TColor)5800032;
          SectionColor = (TColor)15004146;
          SectionColorTo = (TColor)11197146;
          DefaultGradientDirection = TGradientDirection.gdVertical;
          break;
        case TAdvNavBarStyle.esOffice2003Silver:
          CaptionColor = (TColor)12428453;
          CaptionColorTo = (TColor)9794677;
          CaptionFont.Color = Borland.Vcl.Graphics.Unit.clWhite;
          Font.Color = (TColor)0;
          ActiveColor = (TColor)9758459;
          ActiveColorTo = (TColor)1414638;
          DefaultTabColor = (TColor)15524577;
          DefaultTabColorTo = (TColor)11769496;
          DownTabColor = (TColor)557032;
          DownTabColorTo = (TColor)8182519;
          HoverTabColor = (TColor)14483455;
          HoverTabColorTo = (TColor)6013175;
          SplitterColor = (TColor)12560296;
          SplitterColorTo = (TColor)9731196;
          BorderColor = (TColor)9731196;
          SectionColor = (TColor)16249843;
          SectionColorTo = (TColor)15128792;
          DefaultGradientDirection = TGradientDirection.gdVertical;
          break;
        case TAdvNavBarStyle.esOffice2003Classic:
          CaptionColor = (TColor)8421504;
          CaptionColorTo = (TColor)8421504;
          CaptionFont.Color = Borland.Vcl.Graphics.Unit.clWhite;
          Font.Color = (TColor)0;
          ActiveColor = (TColor)14210516;
          ActiveColorTo = (TColor)14210516;
          DefaultTabColor = Borland.Vcl.Graphics.Unit.clWhite;
          DefaultTabColorTo = (TColor)13226453;
          DownTabColor = (TColor)11899525;
          DownTabColorTo = (TColor)11899525;
          HoverTabColor = (TColor)13811126;
          HoverTabColorTo = (TColor)13811126;
          SplitterColor = (TColor)13160660;
          SplitterColorTo = (TColor)9211278;
          BorderColor = (TColor)8421504;
          SectionColor = (TColor)16053750;
          SectionColorTo = (TColor)13292246;
          DefaultGradientDirection = TGradientDirection.gdVertical;
          break;
        default:
          break;
      }
    }

    /// <summary>
    /// The section colors are only stored; nothing in this class draws with them or repaints when
    /// they change.
    /// </summary>
    internal void SetSectionColor(TColor Value) {
      if ( FSectionColor != Value )
        FSectionColor = Value;
    }

    internal void SetSectionColorTo(TColor Value) {
      if ( FSectionColorTo != Value )
        FSectionColorTo = Value;
    }

    internal void SetPopupIndicator(bool Value) {
      FPopupIndicator = Value;
      Invalidate();
    }

    /// <summary>
    /// Caption tabs stack upward from the bottom bar, with the first displayed index directly above
    /// it. With Height 300, tab height 32, 5 panels and 2 shown, index 3 gets top 300-2*32-1 = 235
    /// and bottom 268, and index 4 sits one tab higher with top 203. Hidden indices get an empty
    /// rect, which no point hits.
    /// </summary>
    protected internal TRect CaptionTabRect(int Index) {
      TRect CaptionRect;
      int FirstTabIndex;

      CaptionRect = Borland.Vcl.Types.Unit.Rect(0,0,0,0);
      FirstTabIndex = Math.Abs(FAdvNavBarPanel.Count-FDisplayCaptionTabsCount);
      if ( Index >= FirstTabIndex ) {
        Index = Math.Abs(FAdvNavBarPanel.Count-FDisplayCaptionTabsCount-Index);
        CaptionRect = Borland.Vcl.Types.Unit.Rect(0,Height-(Index+1+1)*CaptionTabHeight-1,Width,
                                    Height-(Index+1+1)*CaptionTabHeight+CaptionTabHeight);
      }
      return CaptionRect;
    }

    /// <summary>
    /// At design time, a left-button press at or below the splitter line returns 1 so the control
    /// handles the mouse itself and tab clicks select panels in the designer; elsewhere the
    /// designer's default handling applies.
    /// </summary>
    [MessageMethod(Borland.Vcl.Messages.Unit.CM_DESIGNHITTEST)]
    public virtual void CMDesignHitTest(ref TWMMouse Msg) {
      if ( Msg.YPos >= FSeparatorLine && Borland.Vcl.Windows.Unit.GetAsyncKeyState(Borland.Vcl.Windows.Unit.VK_LBUTTON) != 0 )
        Msg.Result = 1;
      else
        base.CMDesignHitTest(ref Msg);
    }

    /// <summary>
    /// Drops the image list when it is being freed, and removes any panel being freed unless the
    /// bar itself is being destroyed. The loop does not advance after a removal, because removing
    /// shifts the later panels down one place.
    /// </summary>
    protected override void Notification(Component AComponent, TOperation AOperation) {
      int i;

      if ( AOperation == TOperation.opRemove && object.Equals(AComponent,FImages) ) {
        FImages = null;
        Invalidate();
      }
      if ( (AOperation == TOperation.opRemove) && (TComponentHelper.get_ComponentState(this) & TComponentState.csDestroying) == 0 ) {
        i = 0;
        while ( (i < FAdvNavBarPanel.Count) ) {
          if ( object.Equals(FAdvNavBarPanel.get_Items(i),AComponent) )
            RemoveAdvNavBarPanel(AComponent as TAdvNavBarPanel);
          else
            i++;
        }
      }
      base.Notification(AComponent,AOperation);
    }

    /// <summary>
    /// Ends a splitter drag by restoring the cursor and releasing capture. Otherwise, including
    /// right after such a release, a release over a tab or button activates it. In the bottom bar,
    /// a release on an arrow or on the popup indicator clears its pressed state and performs its
    /// action.
    /// </summary>
    protected override void MouseUp(TMouseButton Button, TShiftState Shift, int X, int Y) {
      int Val;

      base.MouseUp(Button,Shift,X,Y);
      if ( FMouseCaptured && FCheckForSpliterMove ) {
        Borland.Vcl.Forms.Unit.Screen.Cursor = FOldCursor;
        FCheckForSpliterMove = false;
        Borland.Vcl.Windows.Unit.ReleaseCapture();
        FMouseCaptured = false;
      }
      if ( !FMouseCaptured && !FCheckForSpliterMove ) {
        Val = IndexOfTabAt(X,Y);
        if ( Val >= 0 )
          ActiveTabIndex = Val;
        if ( Y > GetFixedTabRect().Top && Val < 0 ) {
          if ( PtOnScrollLeftBtn(X,Y) ) {
            FScrollerDownLeftBtn = false;
            ScrollLeftBtnClick();
          }
          else if ( PtOnScrollRightBtn(X,Y) ) {
            FScrollerDownRightBtn = false;
            ScrollRightBtnClick();
          }
          if ( PtOnPopupIndicator(X,Y) ) {
            FPopupIndicatorDown = false;
            DrawPopupIndicator();
            if ( FOnPopupMenuClick != null ) FOnPopupMenuClick(this);
          }
        }
      }
    }

    /// <summary>
    /// In the designer a press selects the tab immediately. At run time a left press only marks the
    /// tab or button as pressed and redraws it, leaving activation to MouseUp. A press while the
    /// splitter holds the mouse capture starts a drag.
    /// </summary>
    protected override void MouseDown(TMouseButton Button, TShiftState Shift, int X, int Y) {
      int Value;

      base.MouseDown(Button,Shift,X,Y);
      if ( (TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) != 0 ) {
        Value = IndexOfTabAt(X,Y);
        if ( Value >= 0 )
          ActiveTabIndex = Value;
      }
      else if ( Button == TMouseButton.mbLeft ) {
        Value = IndexOfTabAt(X,Y);
        if ( Value >= 0 ) {
          FDownTabIndex = Value;
          RefreshCaptionTabOrButton(Value);
        }
        if ( FMouseCaptured )
          FCheckForSpliterMove = true;
        // The bottom-bar checks start 10 px above the bar, but the PtOn tests compare against the
        // exact rects.
        if ( Y > GetFixedTabRect().Top - 10 ) {
          if ( PtOnScrollLeftBtn(X,Y) ) {
            FScrollerDownLeftBtn = true;
            DrawScrollBtnLeft();
          }
          if ( PtOnScrollRightBtn(X,Y) ) {
            FScrollerDownRightBtn = true;
            DrawScrollBtnRight();
          }
          if ( PtOnPopupIndicator(X,Y) ) {
            FPopupIndicatorDown = true;
           DrawPopupIndicator();
          }
        }
      }
    }

    /// <summary>
    /// Runs only at run time. Entering the splitter band captures the mouse and changes the cursor,
    /// and leaving it without dragging releases both. During a drag the splitter follows Y. Without
    /// capture, a hover change redraws only the old and the new tab, plus any arrow or indicator
    /// whose hover state changed.
    /// </summary>
    protected override void MouseMove(TShiftState Shift, int X, int Y) {
      int Value, TempIndex;

      base.MouseMove(Shift,X,Y);
      if ( (TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) == 0 ) {
        if ( PtOnSpliter(Borland.Vcl.Types.Unit.Point(X,Y)) ) {
          if ( !FMouseCaptured ) {
            FOldCursor = Borland.Vcl.Forms.Unit.Screen.Cursor;
            Borland.Vcl.Forms.Unit.Screen.Cursor = unchecked((TCursor)(-7));
            Borland.Vcl.Windows.Unit.SetCapture(Handle);
            FMouseCaptured = true;
          }
        }
        else if ( FMouseCaptured && !FCheckForSpliterMove ) {
          Borland.Vcl.Forms.Unit.Screen.Cursor = FOldCursor;
          Borland.Vcl.Windows.Unit.ReleaseCapture();
          FMouseCaptured = false;
        }
        if ( FMouseCaptured && FCheckForSpliterMove )
          MoveSplitterTo(Y);
        if ( !FMouseCaptured && !FCheckForSpliterMove )	{
          Value = IndexOfTabAt(X,Y);
          if ( Value >= 0 && Value != FHoverTabIndex ) {
            if ( FHoverTabIndex >= 0 ) {
              TempIndex = FHoverTabIndex;
              FHoverTabIndex = -1;
              RefreshCaptionTabOrButton(TempIndex);
              if ( Hint != FOriginalHint ) {
                Borland.Vcl.Forms.Unit.Application.CancelHint();
                Hint = FOriginalHint;
              }
            }
            FHoverTabIndex = Value;
            RefreshCaptionTabOrButton(Value);
            // Only bottom-bar buttons, which draw an image but no caption text, swap in their
            // panel's hint; CancelHint hides any hint already showing.
            if ( Y > GetFixedTabRect().Top ) {
              Hint = (FAdvNavBarPanel.get_Items(Value) as TAdvNavBarPanel).Hint;
              Borland.Vcl.Forms.Unit.Application.CancelHint();
            }
          }
          else if ( Value < 0 && FHoverTabIndex >= 0 ) {
            TempIndex = FHoverTabIndex;
            FHoverTabIndex = -1;
            RefreshCaptionTabOrButton(TempIndex);
            if ( Hint != FOriginalHint ) {
              Borland.Vcl.Forms.Unit.Application.CancelHint();
              Hint = FOriginalHint;
            }
          }
          if ( Y > GetFixedTabRect().Top - 10 ) {
            if ( PtOnScrollLeftBtn(X,Y) ) {
              if ( !FScrollerHoverLeftBtn ) {
                FScrollerHoverLeftBtn = true;
                DrawScrollBtnLeft();
              }
            }
            else if ( FScrollerHoverLeftBtn ) {
              FScrollerHoverLeftBtn = false;
              DrawScrollBtnLeft();
            }
            if ( PtOnScrollRightBtn(X,Y) ) {
              if ( !FScrollerHoverRightBtn ) {
                FScrollerHoverRightBtn = true;
                DrawScrollBtnRight();
              }
            }
            else if ( FScrollerHoverRightBtn ) {
              FScrollerHoverRightBtn = false;
              DrawScrollBtnRight();
            }
            if ( PtOnPopupIndicator(X,Y) ) {
              if ( !FPopupIndicatorHover ) {
                FPopupIndicatorHover = true;
                DrawPopupIndicator();
              }
            }
            else if ( FPopupIndicatorHover ) {
              FPopupIndicatorHover = false;
              DrawPopupIndicator();
            }
          }
        }
      }
    }

    /// <summary>
    /// Clears all hover state when the mouse leaves, including a pressed popup indicator, and
    /// restores the original hint.
    /// </summary>
    [MessageMethod(Borland.Vcl.Messages.Unit.CM_MOUSELEAVE)]
    public virtual void CMMouseLeave(ref TMessage Message) {
      if ( (TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) == 0 ) {
        if ( FHoverTabIndex >= 0 ) {
          int TempIndex;

          TempIndex = FHoverTabIndex;
          FHoverTabIndex = -1;
          RefreshCaptionTabOrButton(TempIndex);
        }
        if ( FScrollerHoverLeftBtn || FScrollerHoverRightBtn ) {
          FScrollerHoverLeftBtn = false;
          FScrollerHoverRightBtn = false;
          DrawScrollButtons();
        }
        if ( FPopupIndicatorHover || FPopupIndicatorDown ) {
          FPopupIndicatorHover = false;
          FPopupIndicatorDown = false;
          DrawPopupIndicator();
        }
        if ( Hint != FOriginalHint )
          Hint = FOriginalHint;
      }
    }

    /// <summary>
    /// Reports the background as already erased so it is not cleared before Paint, which draws the
    /// whole surface itself.
    /// </summary>
    [MessageMethod(Borland.Vcl.Messages.Unit.WM_ERASEBKGND)]
    public virtual void WMEraseBkGnd(ref TMessage Message) {
      Message.Result = 1;
    }

    /// <summary>
    /// Panel bounds depend on Height and the separator line, so every resize re-places the panels.
    /// </summary>
    [MessageMethod(Borland.Vcl.Messages.Unit.WM_SIZE)]
    public virtual void WMSize(ref TWMSize Message) {
      SetAllAdvNavBarPanelPosition();
    }

    /// <summary>
    /// The brush is solid only when there are no panels, which gives the empty control a filled
    /// background; otherwise the outline is drawn hollow. Caption, splitter, caption tabs and
    /// bottom bar then follow, each painted over the previous ones.
    /// </summary>
    protected override void Paint() {
      Canvas.Pen.Color = FBorderColor;
      Canvas.Pen.Width = 1;
      if ( (FAdvNavBarPanel.Count == 0) ) {
          Canvas.Brush.Style = TBrushStyle.bsSolid;
          Canvas.Brush.Color = unchecked((TColor)(-16777201));
      }
      else
          Canvas.Brush.Style = TBrushStyle.bsClear;
      Canvas.Rectangle(0,0,Width,Height);
      DrawCaption();
      DrawSpliter();
      DrawAllCaptionTabs();
      DrawFixedTab();
    }

    /// <summary>
    /// Runs once streaming has finished. It records the hint and switches to immediate mode. It
    /// then moves the queued panels into the main list by repeatedly picking the smallest
    /// PanelIndex; ties keep queue order because the scan uses a strict less-than. Finally it
    /// re-applies the active index and the splitter position with OnSpliterMove suppressed.
    /// </summary>
    protected override void Loaded() {
      int CurValue, i, TempIndex;

      base.Loaded();
      FOriginalHint = Hint;
      FPropertiesLoaded = true;
      FSpliterInternalCall = true;
      while ( FTempAdvNavBarPanel.Count > 0)	{
        TempIndex = 0;
        CurValue = (FTempAdvNavBarPanel.get_Items(0) as TAdvNavBarPanel).PanelIndex;
        for ( i = 0; i <= FTempAdvNavBarPanel.Count-1; i++ ) {
          if ( (FTempAdvNavBarPanel.get_Items(i) as TAdvNavBarPanel).PanelIndex < CurValue ) {
            CurValue = (FTempAdvNavBarPanel.get_Items(i) as TAdvNavBarPanel).PanelIndex;
            TempIndex = i;
          }
        }
        FAdvNavBarPanel.Add(FTempAdvNavBarPanel.get_Items(TempIndex) as TAdvNavBarPanel);
        (FTempAdvNavBarPanel.get_Items(TempIndex) as TAdvNavBarPanel).FAdvNavBar = this;
        SetAdvNavBarPanelPosition(FTempAdvNavBarPanel.get_Items(TempIndex) as TAdvNavBarPanel);
        FTempAdvNavBarPanel.Delete(TempIndex);
      }
      // FActiveTabIndex is reset to -1 so the setter sees a change, shows the panel and fires its
      // events.
      TempIndex = FActiveTabIndex;
      FActiveTabIndex = -1;
      ActiveTabIndex = TempIndex;
      SetAllAdvNavBarPanelPosition();
      if ( FSpliterPosition != FTempSpliterPos )
        SpliterPosition = FTempSpliterPos;
      FSpliterInternalCall = false;
    }

    protected internal void SetAdvNavBarPanelPosition(TAdvNavBarPanel aAdvNavBarPanel) {
      aAdvNavBarPanel.SetPosInAdvNavBar();
    }

    protected internal int CaptionTabHeight {
      get { return FCaptionTabHeight; }
      set { SetCaptionTabHeight(value); }
    }

    /// <summary>
    /// The client area is the band between the caption strip and the splitter. Bottom reduces to
    /// FSeparatorLine-3 because CaptionHeight cancels out, so a separator at 200 and Width 250 give
    /// Bottom 197 and Right 249.
    /// </summary>
    protected override TRect GetClientRect() {
      TRect Result;

      base.GetClientRect();
      Result = new TRect();
      Result.Left = 1;
      Result.Top = Unit.CaptionHeight;
      Result.Right = Result.Left+Width-2;
      Result.Bottom = Result.Top+FSeparatorLine-3-Unit.CaptionHeight;
      return Result;
    }

    /// <summary>
    /// Style is assigned last and overwrites most of the colors set above with its palette;
    /// FCaptionFont must already exist at that point, because SetStyle sets its color.
    /// </summary>
    public TAdvNavBar(Component AOwner) : base(AOwner) {
      Height = 300;
      Width = 250;
      FBorderColor = (TColor)8421504;
      FAdvNavBarPanel = new TList();
      FTempAdvNavBarPanel = new TList();
      FSeparatorLine = 0;
      FSpliterPosition = 0;
      FTempSpliterPos = 0;
      FCaptionTabHeight = 32;
      FCaptionColor = (TColor)8421504;
      FCaptionColorTo = Borland.Vcl.Graphics.Unit.clNone;
      FDefaultTextColor = (TColor)0;
      FDefaultTabColor = Borland.Vcl.Graphics.Unit.clWhite;
      FDefaultTabColorTo = unchecked((TColor)(-16777201));
      FActiveColor = (TColor)12632256;
      FActiveColorTo = (TColor)12632256;
      FHoverTabColor = (TColor)12298658;
      FHoverTabColorTo = (TColor)12298658;
      FDownTabColor = (TColor)10981255;
      FDownTabColorTo = (TColor)10981255;
      FActivePanel = null;
      FActiveTabIndex = -1;
      FHoverTabIndex = -1;
      FDownTabIndex = -1;
      FPopupIndicator = true;
      FSplitterColor = (TColor)12632256;
      FSplitterColorTo = (TColor)8421504;
      FMouseCaptured = false;
      FCheckForSpliterMove = false;
      FSpliterInternalCall = false;
      FDisplayCaptionTabsCount = 0;
      FFixedBtnMargin = 1;
      FBottomIconAlign = TBottomIconAlign.biRight;
      FPropertiesLoaded = false;
      FScroller = new TExchangeScroller();
      FScrollerHoverLeftBtn = false;
      FScrollerDownLeftBtn = false;
      FScrollerHoverRightBtn = false;
      FScrollerDownRightBtn = false;
      FOriginalHint = "";
      ShowHint = true;
      FMinClientHeight = 60;
      FPropertiesCreated = true;
      FCaptionFont = new TFont();
      FCaptionFont.Size = 11;
      FCaptionFont.Color = Borland.Vcl.Graphics.Unit.clWhite;
      FCaptionFont.Name = "Tahoma";
      FCaptionFont.Style = TFontStyles.fsBold;
      Style = TAdvNavBarStyle.esOffice2003Blue;
    }

    /// <summary>
    /// Guarded by Disposed_, so a second call does nothing; the owned panels are freed before the
    /// lists that hold them.
    /// </summary>
    public override void Destroy() {
      int i;

      if ( !this.Disposed_ ) {
        for ( i = 0; i <= FAdvNavBarPanel.Count-1; i++ )
          (FAdvNavBarPanel.get_Items(i) as TAdvNavBarPanel).Free();
        FAdvNavBarPanel.Free();
        FTempAdvNavBarPanel.Free();
        FCaptionFont.Free();
        FScroller.Free();
        base.Destroy();
        Disposed_ = true;
      }
    }

    /// <summary>
    /// At design time outside loading, or after Loaded, the panel is appended, shown as a new
    /// caption tab, positioned and made active, and its FPanelIndex is set to its list index.
    /// During loading it is only queued for Loaded.
    /// </summary>
    public void InsertAdvNavBarPanel(TAdvNavBarPanel Value) {
      int Index;

      if ( ((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) != 0 && (TComponentHelper.get_ComponentState(this) & TComponentState.csLoading) == 0) || FPropertiesLoaded ) {
        Index = FAdvNavBarPanel.Add(Value);
        Value.FAdvNavBar = this;
        MoveSplitterInTabs(-1);
        SetAdvNavBarPanelPosition(Value);
        ActiveTabIndex = Index;
        Value.FPanelIndex = Index;
      }
      else if ( !FPropertiesLoaded )
        FTempAdvNavBarPanel.Add(Value);
    }

    /// <summary>
    /// Chooses the panel to select afterwards: the next one, wrapping, if the active panel is being
    /// removed, or none if it was the only panel. One caption tab is hidden before the removal. If
    /// the selection stays on the same panel, its index is re-read because later panels shifted
    /// down; otherwise ActivePanel activates the new choice.
    /// </summary>
    public void RemoveAdvNavBarPanel(TAdvNavBarPanel Value) {
      TAdvNavBarPanel SelPanel;

      SelPanel = ActivePanel;
      if ( object.Equals(Value,ActivePanel) )
        SelPanel = FindNextPanel(Value,true);
      if ( object.Equals(SelPanel,Value) )
        SelPanel = null;
      MoveSplitterInTabs(1);
      FAdvNavBarPanel.Remove(Value);
      Value.FAdvNavBar = null;
      if ( object.Equals(SelPanel,FActivePanel) )
        FActiveTabIndex = FAdvNavBarPanel.IndexOf(SelPanel);
      ActivePanel = SelPanel;
     Invalidate();
    }

    /// <summary>
    /// Wraps around at the ends; nothing changes when there is no selection or fewer than two
    /// panels.
    /// </summary>
    public void SelectNextPanel() {
      ActiveTabIndex = FindNextPanelIndex(ActiveTabIndex,true);
    }

    public void SelectPreviousPanel() {
      ActiveTabIndex = FindNextPanelIndex(ActiveTabIndex,false);
    }

    public override void SetBounds(int ALeft, int ATop, int AWidth, int AHeight) {
      base.SetBounds(ALeft,ATop,AWidth,AHeight);
    }

    /// <summary>
    /// Points within the bottom bar's Y range are tested only against buttons and all other points
    /// only against caption tabs; the result is -1 when nothing is hit.
    /// </summary>
    public int IndexOfTabAt(int X, int Y) {
      if ( Y >= GetFixedTabRect().Top )
        if ( Y <= GetFixedTabRect().Bottom )
          return IndexOfBtnAt(X,Y);
      return IndexOfCaptionTabAt(X,Y);
    }

    public int IndexOfCaptionTabAt(int X, int Y) {
      int ResultVal, i;
      TPoint Pos;
      TRect TabRect;

      ResultVal = -1;
      Pos = Borland.Vcl.Types.Unit.Point(X,Y);
      for ( i = 0; i <= FAdvNavBarPanel.Count-1; i++ ) {
        TabRect = CaptionTabRect(i);
        // Hidden panels have an empty caption rect, so only displayed tabs can match here.
        if ( Borland.Vcl.Windows.Unit.PtInRect(ref TabRect,Pos) != 0 ) {
          ResultVal = i;
          break;
        }
      }
      return ResultVal;
    }

    public int IndexOfBtnAt(int X, int Y) {
      int ResultVal, i, MinIndex, MaxIndex;
      TPoint Pos;
      TRect TabRect;

      ResultVal = -1;
      Pos = Borland.Vcl.Types.Unit.Point(X,Y);
      if ( Y >= GetFixedTabRect().Top )
        if ( Y <= GetFixedTabRect().Bottom ) {
          MaxIndex = FixedBtnMaxIndex();
          MinIndex = FixedBtnMinIndex();
          for ( i = MaxIndex; i >= MinIndex; i-- ) {
            TabRect = FixedTabButtonRect(i);
            if ( Borland.Vcl.Windows.Unit.PtInRect(ref TabRect,Pos) != 0 ) {
              ResultVal = i;
              break;
            }
          }
        }
      return ResultVal;
    }

    /// <summary>
    /// With 4 panels, index 3 going forward gives 0 and index 0 going backward gives 3; with fewer
    /// than two panels or a negative index, the input is returned unchanged.
    /// </summary>
    public int FindNextPanelIndex(int CurIndex, bool GoForward) {
      int ResultVal;

      ResultVal = CurIndex;
      if ( FAdvNavBarPanel.Count > 1 && CurIndex >= 0 ) {
        if ( GoForward ) {
          CurIndex = CurIndex+1;
          if ( CurIndex >= FAdvNavBarPanel.Count )
            CurIndex = 0;
        }
        else {
          CurIndex = CurIndex-1;
          if ( CurIndex < 0 )
            CurIndex = FAdvNavBarPanel.Count-1;
        }
        ResultVal = CurIndex;
      }
      return ResultVal;
    }

    /// <summary>
    /// A panel not in the list yields index -1, which FindNextPanelIndex passes through, so the
    /// result is null; a null panel is returned as it is.
    /// </summary>
    public TAdvNavBarPanel FindNextPanel(TAdvNavBarPanel CurPanel, bool GoForward) {
      int Index;
      TAdvNavBarPanel ResultVal;

      ResultVal = CurPanel;
      if ( CurPanel != null) {
        Index = FAdvNavBarPanel.IndexOf(CurPanel);
        Index = FindNextPanelIndex(Index,GoForward);
        if ( Index >= 0 )
          ResultVal = (FAdvNavBarPanel.get_Items(Index) as TAdvNavBarPanel);
        else
          ResultVal = null;
      }
      return ResultVal;
    }

    [Browsable(false)]
    public TAdvNavBarPanel ActivePanel {
      get { return FActivePanel; }
      set { SetActivePanel(value); }
    }

    [Browsable(false)]
    public TAdvNavBarStyle Style {
      get { return FStyle; }
      set { SetStyle(value); }
    }

    [Browsable(true),DefaultValue((short)TAlign.alNone)]
    public new TAlign Align {
      get { return base.Align;  }
      set { base.Align = value; }
    }

    public new TAnchors Anchors {
      get { return base.Anchors;  }
      set { base.Anchors = value; }
    }
    public bool stored_Anchors() { return base.stored_Anchors();	}

    [Browsable(true),DefaultValue(-16777201)]
    public TColor ActiveColor {
      get { return FActiveColor; }
      set { SetActiveColor(value); }
    }

    [Browsable(true),DefaultValue(536870911)]
    public TColor ActiveColorTo {
      get { return FActiveColorTo; }
      set { SetActiveColorTo(value); }
    }

    [Browsable(true)]
    public int ActiveTabIndex {
      get { return FActiveTabIndex; }
      set { SetActiveTabIndex(value); }
    }

    [Browsable(true),DefaultValue(8421504)]
    public TColor BorderColor {
      get { return FBorderColor; }
      set { SetBorderColor(value); }
    }

    [Browsable(true),DefaultValue((short)TBottomIconAlign.biRight)]
    public TBottomIconAlign BottomIconAlign {
      get { return FBottomIconAlign; }
      set { SetBottomIconAlign(value); }
    }

    [Browsable(true),DefaultValue(8421504)]
    public TColor CaptionColor {
      get { return FCaptionColor; }
      set  { SetCaptionColor(value); }
    }

    [Browsable(true),DefaultValue(536870911)]
    public TColor CaptionColorTo {
      get { return FCaptionColorTo; }
      set { SetCaptionColorTo(value); }
    }

    [Browsable(true)]
    public TFont CaptionFont {
      get { return FCaptionFont; }
      set { SetCaptionFont(value); }
    }

    [Browsable(true)]
    public new TSizeConstraints Constraints {
      get { return base.Constraints;  }
      set { base.Constraints = value; }
    }

    [Browsable(true)]
    public TGradientDirection DefaultGradientDirection {
      get { return FDefaultGradientDirection; }
      set { SetDefaultGradientDirection(value); }
    }

    [Browsable(true),DefaultValue(0)]
    public TColor DefaultTextColor {
      get { return FDefaultTextColor; }
      set { SetDefaultTextColor(value); }
    }

    [Browsable(true),DefaultValue(16777215)]
    public TColor DefaultTabColor {
      get { return FDefaultTabColor; }
      set { SetDefaultTabColor(value); }
    }

    [Browsable(true),DefaultValue(-16777201)]
    public TColor DefaultTabColorTo {
      get { return FDefaultTabColorTo; }
      set { SetDefaultTabColorTo(value); }
    }

    [Browsable(true)]
    public TColor DownTabColor {
      get { return FDownTabColor; }
      set { SetDownTabColor(value); }
    }

    [Browsable(true)]
    public TColor DownTabColorTo {
      get { return FDownTabColorTo; }
      set { SetDownTabColorTo(value); }
    }

    public new TFont Font {
      get { return base.Font;  }
      set { base.Font = value; }
    }
    public bool stored_Font() {	return base.stored_Font(); }

    [Browsable(true)]
    public TColor HoverTabColor {
      get { return FHoverTabColor; }
      set { SetHoverTabColor(value); }
    }

    [Browsable(true)]
    public TColor HoverTabColorTo {
      get { return FHoverTabColorTo; }
      set { SetHoverTabColorTo(value); }
    }

    [Browsable(true)]
    public int MinClientHeight {
      get { return FMinClientHeight; }
      set { SetMinClientHeight(value); }
    }

    [Browsable(true)]
    public TCustomImageList Images {
      get { return FImages; }
      set { SetImages(value); }
    }

    [Browsable(true),DefaultValue((short)(-1))]
    public bool PopupIndicator {
      get { return FPopupIndicator; }
      set { SetPopupIndicator(value); }
    }

    [Browsable(true)]
    public TPopupMenu PopupMenu {
      get { return base.PopupMenu;  }
      set { base.PopupMenu = value; }
    }

    [Browsable(true)]
    public TColor SectionColor {
      get { return FSectionColor;}
      set { SetSectionColor(value); }
    }

    [Browsable(true)]
    public TColor SectionColorTo {
      get { return FSectionColorTo; }
      set { SetSectionColorTo(value); }
    }

    [Browsable(true)]
    public int SpliterPosition {
      get { return FSpliterPosition; }
      set { SetSpliterPosition(value); }
    }

    [Browsable(true)]
    public TColor SplitterColor {
      get { return FSplitterColor; }
      set { SetSplitterColor(value); }
    }

    [Browsable(true)]
    public TColor SplitterColorTo {
      get { return FSplitterColorTo; }
      set { SetSplitterColorTo(value);}
    }

    public new bool Visible {
      get { return base.Visible;  }
      set { base.Visible = value; }
    }
    public bool stored_Visible() { return base.stored_Visible(); }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public Borland.Vcl.Classes.TNotifyEvent get_OnChange() { return FOnChange; }
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void set_OnChange(Borland.Vcl.Classes.TNotifyEvent Value) { FOnChange = Value; }

    /// <summary>
    /// Holds a single handler: adding replaces any previous one, and removing clears it only if the
    /// same delegate is passed. Synchronized locks on the instance.
    /// </summary>
    public event Borland.Vcl.Classes.TNotifyEvent OnChange {
      [MethodImpl(MethodImplOptions.Synchronized)]
      add {
        set_OnChange(value);
      }
      [MethodImpl(MethodImplOptions.Synchronized)]
      remove {
        if ( (object)get_OnChange() == (object)value )
          set_OnChange(null);
      }
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public AdvNavBar.TOnPanelActivate get_OnPanelActivate() { return FOnPanelActivate; }
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void set_OnPanelActivate(AdvNavBar.TOnPanelActivate Value) { FOnPanelActivate = Value; }

    /// <summary>
    /// Raised by SetActiveTabIndex and SetActivePanel before a change; setting its ref Allow to
    /// false cancels the change.
    /// </summary>
    public event AdvNavBar.TOnPanelActivate OnPanelActivate {
      [MethodImpl(MethodImplOptions.Synchronized)]
      add {
        set_OnPanelActivate(value);
      }
      [MethodImpl(MethodImplOptions.Synchronized)]
      remove {
        if ( (object)get_OnPanelActivate() == (object)value )
          set_OnPanelActivate(null);
      }
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public AdvNavBar.TSpliterMove get_OnSpliterMove() { return FOnSpliterMove; }
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void set_OnSpliterMove(AdvNavBar.TSpliterMove Value) { FOnSpliterMove = Value; }

    /// <summary>
    /// Raised by MoveSplitterInTabs with the old and new caption-tab counts.
    /// </summary>
    public event AdvNavBar.TSpliterMove OnSpliterMove {
      [MethodImpl(MethodImplOptions.Synchronized)]
      add {
        set_OnSpliterMove(value);
      }
      [MethodImpl(MethodImplOptions.Synchronized)]
      remove {
        if ( (object)get_OnSpliterMove() == (object)value )
          set_OnSpliterMove(null);
      }
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public Borland.Vcl.Classes.TNotifyEvent get_OnPopupMenuClick() { return FOnPopupMenuClick; }
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void set_OnPopupMenuClick(Borland.Vcl.Classes.TNotifyEvent Value) { FOnPopupMenuClick = Value; }

    /// <summary>
    /// Raised from MouseUp when the button is released over the popup indicator.
    /// </summary>
    public event Borland.Vcl.Classes.TNotifyEvent OnPopupMenuClick {
      [MethodImpl(MethodImplOptions.Synchronized)]
      add {
        set_OnPopupMenuClick(value);
      }
      [MethodImpl(MethodImplOptions.Synchronized)]
      remove {
        if ( (object)get_OnPopupMenuClick() == (object)value )
          set_OnPopupMenuClick(null);
      }
    }

    /// <summary>
    /// These accessors pass straight through to the inherited mouse, key and other control events.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public TMouseEvent get_OnMouseDown() { return base.OnMouseDown; }
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void set_OnMouseDown(TMouseEvent Value) { base.OnMouseDown = Value; }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public TMouseMoveEvent get_OnMouseMove() { return base.OnMouseMove; }
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void set_OnMouseMove(TMouseMoveEvent Value) { base.OnMouseMove = Value; }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public TMouseEvent get_OnMouseUp() { return base.OnMouseUp; }
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void set_OnMouseUp(TMouseEvent Value) { base.OnMouseUp = Value; }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public TKeyEvent get_OnKeyDown() { return base.OnKeyDown; }
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void set_OnKeyDown(TKeyEvent Value) { base.OnKeyDown = Value; }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public TKeyPressEvent get_OnKeyPress() { return base.OnKeyPress; }
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void set_OnKeyPress(TKeyPressEvent Value) { base.OnKeyPress = Value; }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public TKeyEvent get_OnKeyUp() { return base.OnKeyUp; }
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void set_OnKeyUp(TKeyEvent Value) { base.OnKeyUp = Value; }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public Borland.Vcl.Classes.TNotifyEvent get_OnClick() { return base.OnClick; }
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void set_OnClick(Borland.Vcl.Classes.TNotifyEvent Value) { base.OnClick = Value; }
    [MethodImpl(MethodImplOptions.Synchronized)]
    public bool stored_OnClick() { return base.stored_OnClick(); }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public Borland.Vcl.Classes.TNotifyEvent get_OnDblClick() { return base.OnDblClick; }
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void set_OnDblClick(Borland.Vcl.Classes.TNotifyEvent Value) { base.OnDblClick = Value; }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public TDragDropEvent get_OnDragDrop() { return base.OnDragDrop; }
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void set_OnDragDrop(TDragDropEvent Value) { base.OnDragDrop = Value; }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public TDragOverEvent get_OnDragOver() { return base.OnDragOver; }
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void set_OnDragOver(TDragOverEvent Value) { base.OnDragOver = Value; }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public Borland.Vcl.Classes.TNotifyEvent get_OnExit() { return base.OnExit; }
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void set_OnExit(Borland.Vcl.Classes.TNotifyEvent Value) { base.OnExit = Value; }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public Borland.Vcl.Classes.TNotifyEvent get_OnEnter() { return base.OnEnter; }
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void set_OnEnter(Borland.Vcl.Classes.TNotifyEvent Value) { base.OnEnter = Value; }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public TStartDragEvent get_OnStartDrag() { return base.OnStartDrag; }
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void set_OnStartDrag(TStartDragEvent Value) { base.OnStartDrag = Value; }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public TContextPopupEvent get_OnContextPopup() { return base.OnContextPopup; }
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void set_OnContextPopup(TContextPopupEvent Value) { base.OnContextPopup = Value; }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public Borland.Vcl.Classes.TNotifyEvent get_OnResize() { return base.OnResize; }
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void set_OnResize(Borland.Vcl.Classes.TNotifyEvent Value) { base.OnResize = Value; }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public TCanResizeEvent get_OnCanResize() { return base.OnCanResize; }
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void set_OnCanResize(TCanResizeEvent Value) { base.OnCanResize = Value; }
  }

  #endregion
}
