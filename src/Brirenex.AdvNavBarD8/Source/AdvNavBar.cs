/*
 * Holds the shared pieces of the navigation bar: layout size constants, a gradient painter that
 * fills a rectangle with solid color bands, the style and direction enums, event delegate types, a
 * min/max/position scroller model, and class-reference factories for the section, section
 * collection, panel and bar types. Each nested ClassRef keeps one shared Instance built by its
 * static constructor and records the concrete type handle, and its Create builds a new object of
 * that type. All but the scroller's ClassRef also record their parent class reference. The section
 * collection passes the section ClassRef to its base, so items are created through it.
 */
using System;
using System.ComponentModel;

namespace AdvNavBar
{
  public class Unit
  {
    /// <summary>
    /// Fixed layout sizes shared by the control; they are declared as byte, so each must stay
    /// within 0–255.
    /// </summary>
    public const byte CaptionHeight = 27;
    public const byte SpliterHeight = 7;
    public const byte ScrollerWidth = 20;
    public const byte FixedBtnWidth = 24;
    public const byte SectionHeight = 16;
    public const byte IndicatorWidth = 20;
    public static void AdvNavBar()
    {
      // Initialization
    }
    /// <summary>
    /// Fills R with solid bands stepping from FromColor toward ToColor, left to right when
    /// Direction is true and top to bottom otherwise. Each band is drawn with Canvas.Rectangle, so
    /// the canvas pen and brush are left set to the last band's color.
    /// </summary>
    internal static void DrawGradient(Borland.Vcl.Graphics.TCanvas Canvas,Borland.Vcl.Graphics.TColor FromColor, Borland.Vcl.Graphics.TColor ToColor, int Steps,Borland.Vcl.Types.TRect R,bool Direction)
    {
        // Zero steps is treated as a single band, so the per-step divisions below are always by at
        // least one.
        if (Steps == 0)
        {
            Steps = 1;
        }

        // ColorToRGB turns system colors into plain RGB values, so the byte masks below read real
        // channels.
        FromColor = (Borland.Vcl.Graphics.TColor)Borland.Vcl.Graphics.Unit.ColorToRGB(FromColor);
        ToColor = (Borland.Vcl.Graphics.TColor)Borland.Vcl.Graphics.Unit.ColorToRGB(ToColor);

        UInt16 Idx, SPos;
        int R1, R2, dR,
                    G1, G2, dG,
                    B1, B2, dB;

        // Red sits in the low byte, green in the next and blue in the third; for example
        // 0x00FF8000 gives R1=0, G1=0x80, B1=0xFF.
        R1 = ((int)FromColor & 0xFF);
        G1 = (((int)FromColor & 0xFF00) >> 8);
        B1 = (((int)FromColor & 0xFF0000) >> 16);
        R2 = ((int)ToColor & 0xFF);
        G2 = (((int)ToColor & 0xFF00) >> 8);
        B2 = (((int)ToColor & 0xFF0000) >> 16);
        dR = R2 - R1;
        dG = G2 - G1;
        dB = B2 - B1;

        double stepR = (double)dR / Steps,
                      stepG = (double)dG / Steps,
                      stepB = (double)dB / Steps;

        // Band thickness along the chosen axis; for example a width of 100 and Steps 4 give 25.
        double StepSize = Direction ? (double)(R.Right - R.Left) / Steps : (double)(R.Bottom - R.Top) / Steps;
        Idx = 0;
        // Steps is lowered by one and then compared with Steps+1, so Idx runs from 0 to the
        // original Steps-1, one pass per band.
        Steps -= 1;

        while (Idx != (UInt16)(Steps + 1))
        {
            // Each band's color is the start color plus Idx times the step, rounded. For red going
            // from 0 to 255 over 4 steps, stepR is 63.75 and the bands get 0, 64, 128 and 191, so
            // the last band stops one step before ToColor.
            R2 = (int)(R1 + (Int64)Math.Round(Idx * stepR));
            G2 = (int)(G1 + (Int64)Math.Round(Idx * stepG));
            B2 = (int)(B1 + (Int64)Math.Round(Idx * stepB));
            SPos = (UInt16)((Int64)Math.Round(Idx * StepSize));

            // Repacks the channels in the same byte order they were extracted in.
            Canvas.Pen.Color = (Borland.Vcl.Graphics.TColor)(R2 + (256 * G2) + (65536 * B2));
            // The brush matches the pen, so the outline and the fill of the band share one color.
            Canvas.Brush.Color = Canvas.Pen.Color;
            if (Direction)
            {
                // Each band reaches round(StepSize)+1 past its start and so overlaps the next band
                // by a pixel; with StepSize 25 the first band spans 0–26 and the next starts at
                // 25.
                Canvas.Rectangle(R.Left + SPos, R.Top, (int)(R.Left + SPos + (Int64)Math.Round(StepSize) + 1), R.Bottom);
            }
            else
            {
                Canvas.Rectangle(R.Left, R.Top + SPos, R.Right, (int)(R.Top + SPos + (Int64)Math.Round(StepSize) + 1));
            }

            ++Idx;
        }
    }
  }

  /// <summary>
  /// The design-time editor maps verbs 3–6 onto these values by subtracting 3, so reordering them
  /// changes which look each verb applies.
  /// </summary>
  public enum TAdvNavBarStyle : byte
  {
    esOffice2003Blue = 0,
    esOffice2003Silver = 1,
    esOffice2003Olive = 2,
    esOffice2003Classic = 3,
  }

  public enum TGradientDirection : byte
  {
    gdVertical = 0,
    gdHorizontal = 1,
  }

  public enum TBottomIconAlign : byte
  {
    biLeft = 0,
    biRight = 1,
  }

  /// <summary>
  /// Allow is passed by ref, so a handler's change to it reaches the caller.
  /// </summary>
  public delegate void TOnPanelActivate(object Sender, int OldActivePanel, int NewActivePanel, ref bool Allow);

  public delegate void TSpliterMove(object Sender, int OldSplitterPosition, int NewSplitterPosition);

  /// <summary>
  /// Holds a Min..Max range, a Position and a visibility flag. The setters keep Min no greater than
  /// Max by ignoring a crossing value, while Position is stored unchecked, so CanGoForward and
  /// CanGoBack only compare it against the bounds.
  /// </summary>
  public class TExchangeScroller
  {
    internal int FMin;
    internal int FMax;
    internal int FPosition;
    internal bool FVisible;

    public TExchangeScroller()
    {
      FMin = 0;
      FMax = 0;
      FPosition = 0;
      FVisible = false;
    }

    /// <summary>
    /// Ignored when Value is below Min. With both bounds at 0, setting Min to 5 first is dropped,
    /// so set Max before raising Min.
    /// </summary>
    internal void SetMax(int Value)
    {
      if (Value >= FMin)
        FMax = Value;
    }

    internal void SetMin(int Value)
    {
      if (Value <= FMax)
        FMin = Value;
    }

    internal void SetPosition(int Value)
    {
      FPosition = Value;
    }

    internal void SetVisible(bool Value)
    {
      FVisible = Value;
    }

    public bool CanGoForward()
    {
      return Position < Max;
    }

    public bool CanGoBack()
    {
      return Position > Min;
    }

    /// <summary>
    /// Browsable(false) hides these properties from the property browser.
    /// </summary>
    [Browsable(false)]
    public int Min
    {
      get { return FMin; }
      set { SetMin(value); }
    }

    [Browsable(false)]
    public int Max
    {
      get { return FMax; }
      set { SetMax(value); }
    }

    [Browsable(false)]
    public int Position
    {
      get { return FPosition; }
      set { SetPosition(value); }
    }

    [Browsable(false)]
    public bool Visible
    {
      get { return FVisible; }
      set { SetVisible(value); }
    }

    /// <summary>
    /// Unlike the other class references, this one sets no parent class and its Create takes no
    /// arguments.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    [CLSCompliant(false)]
    public class ClassRef : Borland.Delphi.System.TClass
    {
      public static ClassRef Instance;

      public ClassRef()
      {
        FInstanceTypeHandle = typeof(TExchangeScroller).TypeHandle;
      }

      static ClassRef()
      {
        Instance = new ClassRef();
      }

      public virtual object Create()
      {
        return new TExchangeScroller();
      }
    }
  }

  public partial class TAdvNavBarPanelSection : Borland.Vcl.Classes.TCollectionItem
  {
    [CLSCompliant(false)]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class ClassRef : Borland.Vcl.Classes.TCollectionItem.ClassRef
    {
      public static ClassRef Instance;

      public ClassRef()
      {
        FInstanceTypeHandle = typeof(TAdvNavBarPanelSection).TypeHandle;
        FClassParent = Borland.Vcl.Classes.TCollectionItem.ClassRef.Instance;
      }

      static ClassRef()
      {
        Instance = new ClassRef();
      }

      public override object Create(Borland.Vcl.Classes.TCollection Collection)
      {
        return new TAdvNavBarPanelSection(Collection);
      }
    }
  }

  /// <summary>
  /// Collection of panel sections whose items are built through the section ClassRef passed to the
  /// base constructor.
  /// </summary>
  public class TAdvNavBarPanelSections : Borland.Vcl.Classes.TCollection
  {
    internal TAdvNavBarPanel FOwner;

    public TAdvNavBarPanelSections(TAdvNavBarPanel AOwner) : base(TAdvNavBarPanelSection.ClassRef.Instance)
    {
      FOwner = AOwner;
    }

    /// <summary>
    /// Reports the panel given to the constructor as the collection's owner.
    /// </summary>
    protected override System.MarshalByRefObject GetOwner()
    {
      return FOwner;
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    [CLSCompliant(false)]
    public class ClassRef : Borland.Vcl.Classes.TCollection.ClassRef
    {
      public static ClassRef Instance;

      public ClassRef()
      {
        FInstanceTypeHandle = typeof(TAdvNavBarPanelSections).TypeHandle;
        FClassParent = Borland.Vcl.Classes.TCollection.ClassRef.Instance;
      }

      static ClassRef()
      {
        Instance = new ClassRef();
      }

      public virtual object Create(TAdvNavBarPanel AOwner)
      {
        return new TAdvNavBarPanelSections(AOwner);
      }
    }
  }

  public partial class TAdvNavBarPanel : Borland.Vcl.ExtCtrls.TCustomPanel
  {
    [CLSCompliant(false)]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class ClassRef : Borland.Vcl.ExtCtrls.TCustomPanel.ClassRef
    {
      public static ClassRef Instance;

      public ClassRef()
      {
        FInstanceTypeHandle = typeof(TAdvNavBarPanel).TypeHandle;
        FClassParent = Borland.Vcl.ExtCtrls.TCustomPanel.ClassRef.Instance;
      }

      static ClassRef()
      {
        Instance = new ClassRef();
      }

      public override object Create(System.ComponentModel.Component AOwner)
      {
        return new TAdvNavBarPanel(AOwner);
      }
    }
  }

  public partial class TAdvNavBar : Borland.Vcl.Controls.TCustomControl
  {
    [CLSCompliant(false)]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class ClassRef : Borland.Vcl.Controls.TCustomControl.ClassRef
    {
      public static ClassRef Instance;

      public ClassRef()
      {
        FInstanceTypeHandle = typeof(TAdvNavBar).TypeHandle;
        FClassParent = Borland.Vcl.Controls.TCustomControl.ClassRef.Instance;
      }

      static ClassRef()
      {
        Instance = new ClassRef();
      }

      public override object Create(System.ComponentModel.Component AOwner)
      {
        return new TAdvNavBar(AOwner);
      }
    }
  }
}
