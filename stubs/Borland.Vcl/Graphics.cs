// Stand-in for Borland.Vcl.Graphics and Borland.Vcl.ImgList: colours, pens, brushes, fonts, the canvas,
// bitmaps and image lists, drawing with System.Drawing the way VCL's GDI canvas draws.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using Borland.Vcl.Classes;
using Borland.Vcl.Types;

namespace Borland.Vcl.Graphics
{
  public enum TColor : int { }

  public enum TBrushStyle { bsSolid, bsClear }

  [Flags]
  public enum TFontStyles { fsBold = 1, fsItalic = 2, fsUnderline = 4, fsStrikeOut = 8 }

  public class Unit
  {
    public const TColor clNone = (TColor)0x1FFFFFFF;
    public const TColor clWhite = (TColor)0xFFFFFF;

    // Windows' COLOR_ indexes, which VCL's system colours (clBtnFace = -16777201) carry in their low byte.
    static readonly KnownColor[] FSysColors = {
      KnownColor.ScrollBar, KnownColor.Desktop, KnownColor.ActiveCaption, KnownColor.InactiveCaption,
      KnownColor.Menu, KnownColor.Window, KnownColor.WindowFrame, KnownColor.MenuText, KnownColor.WindowText,
      KnownColor.ActiveCaptionText, KnownColor.ActiveBorder, KnownColor.InactiveBorder, KnownColor.AppWorkspace,
      KnownColor.Highlight, KnownColor.HighlightText, KnownColor.Control, KnownColor.ControlDark, KnownColor.GrayText,
      KnownColor.ControlText, KnownColor.InactiveCaptionText, KnownColor.ControlLightLight, KnownColor.ControlDarkDark,
      KnownColor.ControlLight, KnownColor.InfoText, KnownColor.Info };

    public static int ColorToRGB(TColor Color)
    {
      if ((int)Color >= 0) return (int)Color;
      // A system colour whose low byte is past 24, such as clHotLight with index 26, runs off this
      // 25-entry table and throws, unlike VCL, whose ColorToRGB asks Windows' GetSysColor for any
      // index.
      Color C = System.Drawing.Color.FromKnownColor(FSysColors[(int)Color & 0xFF]);
      return C.R | (C.G << 8) | (C.B << 16);
    }

    internal static Color ToColor(TColor Color)
    {
      int C = ColorToRGB(Color);
      return System.Drawing.Color.FromArgb(C & 0xFF, (C >> 8) & 0xFF, (C >> 16) & 0xFF);
    }
  }

  public class TPen : TPersistent
  {
    public TColor Color;
    public int Width = 1;
  }

  public class TBrush : TPersistent
  {
    TColor FColor = Unit.clWhite;
    public TBrushStyle Style;

    // As in VCL, giving a clear brush a colour makes it solid.
    public TColor Color
    {
      get { return FColor; }
      set { FColor = value; if (Style == TBrushStyle.bsClear) Style = TBrushStyle.bsSolid; }
    }
  }

  public class TFont : TPersistent
  {
    public TColor Color = (TColor)(-16777208);
    public string Name = "MS Sans Serif";
    public int Size = 8;
    public TFontStyles Style;

    public void Assign(TFont Source)
    {
      Color = Source.Color; Name = Source.Name; Size = Source.Size; Style = Source.Style;
    }

    internal Font CreateFont()
    {
      // Size goes straight in as points, so a negative Size throws in the Font constructor, unlike
      // VCL, which reads a negative Size as a height in pixels.
      return new Font(Name, Size, (FontStyle)Style, GraphicsUnit.Point);
    }
  }

  // Draws on the Graphics of the paint under way or of a bitmap; outside a paint, straight on the window.
  public class TCanvas : TPersistent
  {
    internal System.Drawing.Graphics FGraphics;
    internal System.Drawing.Graphics FWindowGraphics;
    internal System.Windows.Forms.Control FWindow;
    TPen FPen = new TPen();
    TBrush FBrush = new TBrush();
    TFont FFont = new TFont();
    int FPenX, FPenY;

    public TPen Pen { get { return FPen; } }
    public TBrush Brush { get { return FBrush; } }
    public TFont Font { get { return FFont; } }

    internal System.Drawing.Graphics G
    {
      get
      {
        if (FGraphics != null) return FGraphics;
        if (FWindowGraphics == null && FWindow != null && FWindow.IsHandleCreated) FWindowGraphics = FWindow.CreateGraphics();
        return FWindowGraphics;
      }
    }

    internal void ReleaseWindowGraphics()
    {
      if (FWindowGraphics != null) FWindowGraphics.Dispose();
      FWindowGraphics = null;
    }

    void Fill(TColor Color, int X, int Y, int W, int H)
    {
      if (G == null || W <= 0 || H <= 0) return;
      using (SolidBrush B = new SolidBrush(Unit.ToColor(Color))) G.FillRectangle(B, X, Y, W, H);
    }

    // GDI's Rectangle: filled with the brush and outlined with the pen, right and bottom edges excluded.
    public void Rectangle(int X1, int Y1, int X2, int Y2)
    {
      if (Brush.Style != TBrushStyle.bsClear) Fill(Brush.Color, X1, Y1, X2 - X1, Y2 - Y1);
      int W = Pen.Width;
      Fill(Pen.Color, X1, Y1, X2 - X1, W);
      Fill(Pen.Color, X1, Y2 - W, X2 - X1, W);
      Fill(Pen.Color, X1, Y1, W, Y2 - Y1);
      Fill(Pen.Color, X2 - W, Y1, W, Y2 - Y1);
    }

    public void Rectangle(TRect Rect)
    {
      Rectangle(Rect.Left, Rect.Top, Rect.Right, Rect.Bottom);
    }

    public void MoveTo(int X, int Y)
    {
      FPenX = X; FPenY = Y;
    }

    // GDI's LineTo: from the pen position up to, but not including, the end point.
    public void LineTo(int X, int Y)
    {
      if (Y == FPenY) Fill(Pen.Color, X < FPenX ? X + 1 : FPenX, Y, System.Math.Abs(X - FPenX), Pen.Width);
      else if (X == FPenX) Fill(Pen.Color, X, Y < FPenY ? Y + 1 : FPenY, Pen.Width, System.Math.Abs(Y - FPenY));
      else if (G != null)
        using (System.Drawing.Pen P = new System.Drawing.Pen(Unit.ToColor(Pen.Color), Pen.Width)) G.DrawLine(P, FPenX, FPenY, X, Y);
      MoveTo(X, Y);
    }

    public void TextOut(int X, int Y, string Text)
    {
      if (G == null || string.IsNullOrEmpty(Text)) return;
      using (Font F = Font.CreateFont())
      using (SolidBrush B = new SolidBrush(Unit.ToColor(Font.Color)))
      {
        if (Brush.Style != TBrushStyle.bsClear)
        {
          SizeF S = G.MeasureString(Text, F, PointF.Empty, StringFormat.GenericTypographic);
          Fill(Brush.Color, X, Y, (int)System.Math.Ceiling(S.Width), TextHeight(Text));
        }
        G.DrawString(Text, F, B, X, Y, StringFormat.GenericTypographic);
      }
    }

    public int TextHeight(string Text)
    {
      using (Font F = Font.CreateFont()) return G == null ? F.Height : (int)System.Math.Ceiling(F.GetHeight(G));
    }

    public void set_Pixels(int X, int Y, TColor Value)
    {
      Fill(Value, X, Y, 1, 1);
    }

    public void StretchDraw(TRect Rect, TBitmap Graphic)
    {
      if (G == null || Graphic.FBitmap == null) return;
      using (Bitmap B = Graphic.GetImage())
        G.DrawImage(B, new Rectangle(Rect.Left, Rect.Top, Rect.Right - Rect.Left, Rect.Bottom - Rect.Top));
    }
  }

  public class TBitmap : TPersistent
  {
    internal Bitmap FBitmap;
    TCanvas FCanvas = new TCanvas();
    int FWidth, FHeight;

    public bool Transparent;

    public TBitmap()
    {
    }

    public int Width
    {
      get { return FWidth; }
      set { SetSize(value, FHeight); }
    }

    public int Height
    {
      get { return FHeight; }
      set { SetSize(FWidth, value); }
    }

    public TCanvas Canvas
    {
      get { return FCanvas; }
    }

    // A new bitmap is white, as VCL's is.
    void SetSize(int AWidth, int AHeight)
    {
      FWidth = AWidth; FHeight = AHeight;
      FreeImage();
      if (FWidth <= 0 || FHeight <= 0) return;
      FBitmap = new Bitmap(FWidth, FHeight);
      FCanvas.FGraphics = System.Drawing.Graphics.FromImage(FBitmap);
      FCanvas.FGraphics.Clear(Color.White);
    }

    // The picture drawn so far; a Transparent bitmap keys out the colour of its bottom-left pixel.
    internal Bitmap GetImage()
    {
      FCanvas.FGraphics.Flush();
      Bitmap B = new Bitmap(FBitmap);
      if (Transparent) B.MakeTransparent(B.GetPixel(0, B.Height - 1));
      return B;
    }

    void FreeImage()
    {
      if (FCanvas.FGraphics != null) FCanvas.FGraphics.Dispose();
      if (FBitmap != null) FBitmap.Dispose();
      FCanvas.FGraphics = null;
      FBitmap = null;
    }

    public override void Destroy()
    {
      FreeImage();
      base.Destroy();
    }
  }
}

namespace Borland.Vcl.ImgList
{
  using Borland.Vcl.Graphics;

  public class TCustomImageList : TComponent
  {
    List<Bitmap> FImages = new List<Bitmap>();

    public int Width = 16;
    public int Height = 16;

    public TCustomImageList(Component AOwner) : base(AOwner)
    {
    }

    // Adds a picture drawn on a bitmap; its pixels of MaskColor stay transparent.
    public int AddMasked(TBitmap Image, TColor MaskColor)
    {
      // The whole bitmap becomes one image, which Draw scales to Width by Height. VCL's AddMasked
      // instead cuts a bitmap wider than Width into several images and returns the index of the
      // first.
      Bitmap B = Image.GetImage();
      B.MakeTransparent(Borland.Vcl.Graphics.Unit.ToColor(MaskColor));
      FImages.Add(B);
      return FImages.Count - 1;
    }

    public void Draw(TCanvas Canvas, int X, int Y, int Index, bool Enabled)
    {
      System.Drawing.Graphics G = Canvas.G;
      if (G == null || Index < 0 || Index >= FImages.Count) return;
      if (Enabled) G.DrawImage(FImages[Index], X, Y, Width, Height);
      else System.Windows.Forms.ControlPaint.DrawImageDisabled(G, FImages[Index], X, Y, Color.Transparent);
    }
  }
}
