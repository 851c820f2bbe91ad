// The host's part for the AdvNavBar example: the VCL application that reads the form file and runs it,
// or, with the argument design, the IDE that opens the same form file in its form designer.
using System;
using System.IO;
using System.Linq;
using AdvNavBar;
using Borland.Vcl.Classes;
using Borland.Vcl.Design;
using Borland.Vcl.Forms;
using Borland.Vcl.Graphics;
using Borland.Vcl.ImgList;

public class Program
{
  [STAThread]
  public static void Main(string[] Args)
  {
    string FormText = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Demo.nfm"));
    TForm Form = new TForm(null);
    AdvNavBarReg.Unit.Register();
    if (Args.Length > 0 && Args[0] == "design")
      Design(Form, FormText);
    else
      Run(Form, FormText);
    Form.Show();
    Borland.Vcl.Forms.Unit.Application.Run(Form);
  }

  // The application: the form read from its form file, with images and event handlers.
  static void Run(TForm Form, string FormText)
  {
    new TReader(FormText).ReadRootComponent(Form);
    TAdvNavBar Bar = Form.FindComponent("AdvNavBar1") as TAdvNavBar;
    Bar.Images = CreateIcons(Form);
    Bar.OnChange += Sender => Console.WriteLine("OnChange ActiveTabIndex={0} Caption={1}", Bar.ActiveTabIndex, Bar.ActivePanel.Caption);
    Bar.OnPanelActivate += (object Sender, int OldActivePanel, int NewActivePanel, ref bool Allow) =>
      Console.WriteLine("OnPanelActivate OldActivePanel={0} NewActivePanel={1}", OldActivePanel, NewActivePanel);
    Bar.OnSpliterMove += (Sender, OldPosition, NewPosition) =>
      Console.WriteLine("OnSpliterMove OldSplitterPosition={0} NewSplitterPosition={1}", OldPosition, NewPosition);
    Bar.OnPopupMenuClick += Sender => Console.WriteLine("OnPopupMenuClick");
  }

  // The IDE's part: the design-time package registers, and the form opens in the designer.
  static void Design(TForm Form, string FormText)
  {
    AdvNavBarRegDE.Unit.Register();
    foreach (var Page in Borland.Vcl.Classes.Unit.Palette)
      Console.WriteLine("palette {0}: {1}", Page.Key, string.Join(", ", Page.Value.Select(C => C.ClassName())));
    TFormDesigner Designer = new TFormDesigner(Form);
    Designer.OnExecuteVerb = (Component, Verb) => Console.WriteLine("verb {0} on {1}", Verb, (Component as TComponent).Name);
    Designer.Open(FormText);
  }

  // One 16x16 icon a panel, drawn in code: a coloured square with a yellow mark on white, which is masked out.
  static TCustomImageList CreateIcons(TForm Owner)
  {
    TCustomImageList Images = new TCustomImageList(Owner);
    int[] Colors = { 0x0080FF, 0x00C000, 0xC08000, 0x0000C0, 0x00C0C0 };
    foreach (int C in Colors)
    {
      TBitmap Bmp = new TBitmap();
      Bmp.Width = 16;
      Bmp.Height = 16;
      Bmp.Canvas.Brush.Color = (TColor)C;
      Bmp.Canvas.Pen.Color = (TColor)0;
      Bmp.Canvas.Rectangle(2, 2, 14, 14);
      Bmp.Canvas.Pen.Color = (TColor)0x00FFFF;
      Bmp.Canvas.MoveTo(5, 8);
      Bmp.Canvas.LineTo(11, 8);
      Images.AddMasked(Bmp, Borland.Vcl.Graphics.Unit.clWhite);
      Bmp.Free();
    }
    return Images;
  }
}
