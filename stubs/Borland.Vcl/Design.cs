// Plain stand-in for the part of the Delphi IDE that the design-time package calls (Borland.Vcl.Design:
// DesignIntf, DesignEditors) and for its form designer. It is not the IDE: it keeps component editors,
// creates components for them, and opens one form with csDesigning, routing the mouse as the IDE does.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Borland.Vcl.Classes;
using Borland.Vcl.Controls;
using Borland.Vcl.Design.DesignEditors;
using Borland.Vcl.Design.DesignIntf;
using Borland.Vcl.Forms;
using Borland.Delphi.System;

namespace Borland.Vcl.Design.DesignIntf
{
  public interface IDesigner60
  {
    Component CreateComponent(TClass ComponentClass, Component Parent, int Left, int Top, int Width, int Height);
  }

  public interface IDesigner : IDesigner60
  {
  }

  public class Unit
  {
    static Dictionary<Type, TDefaultEditor.ClassRef> FEditors = new Dictionary<Type, TDefaultEditor.ClassRef>();

    public static void RegisterComponentEditor(TClass ComponentClass, TClass ComponentEditor)
    {
      FEditors[ComponentClass.InstanceType()] = ComponentEditor as TDefaultEditor.ClassRef;
    }

    // The editor registered for the component's class or the nearest class it derives from.
    public static TDefaultEditor GetComponentEditor(Component Component, IDesigner Designer)
    {
      TDefaultEditor.ClassRef Editor = null;
      for (Type T = Component.GetType(); T != null; T = T.BaseType)
        if (FEditors.TryGetValue(T, out Editor)) break;
      return (Editor ?? TDefaultEditor.ClassRef.Instance).Create(Component, Designer) as TDefaultEditor;
    }
  }
}

namespace Borland.Vcl.Design.DesignEditors
{
  public class TDefaultEditor
  {
    Component FComponent;
    IDesigner FDesigner;

    public TDefaultEditor(Component AComponent, IDesigner ADesigner)
    {
      FComponent = AComponent;
      FDesigner = ADesigner;
    }

    public Component Component { get { return FComponent; } }
    public IDesigner Designer { get { return FDesigner; } }

    public virtual void ExecuteVerb(int Index) { }
    public virtual string GetVerb(int Index) { return null; }
    public virtual int GetVerbCount() { return 0; }

    public class ClassRef : TClass
    {
      public static ClassRef Instance = new ClassRef();

      public ClassRef()
      {
        FInstanceTypeHandle = typeof(TDefaultEditor).TypeHandle;
      }

      public virtual object Create(Component AComponent, IDesigner ADesigner)
      {
        return new TDefaultEditor(AComponent, ADesigner);
      }
    }
  }
}

namespace Borland.Vcl.Design
{
  // The designer of one form: the form and all it owns are csDesigning.
  public class TFormDesigner : IDesigner
  {
    TForm FRoot;

    public Action<Component, string> OnExecuteVerb;

    public TFormDesigner(TForm Root)
    {
      FRoot = Root;
      FRoot.FDesigner = this;
      FRoot.FComponentState |= TComponentState.csDesigning;
    }

    public void Open(string FormText)
    {
      new TReader(FormText).ReadRootComponent(FRoot);
    }

    internal static TFormDesigner Of(TControl Control)
    {
      while (Control.Parent != null) Control = Control.Parent;
      return Control is TForm ? (Control as TForm).FDesigner : null;
    }

    public Component CreateComponent(TClass ComponentClass, Component Parent, int Left, int Top, int Width, int Height)
    {
      // This stub can only create TCustomControl classes, and the new control goes onto the form
      // only when Parent is a TWinControl. The IDE's designer creates any component class, visual
      // or not.
      TControl Result = (ComponentClass as TCustomControl.ClassRef).Create(FRoot) as TControl;
      Result.Name = UniqueName(ComponentClass.ClassName());
      Result.Parent = Parent as TWinControl;
      Result.SetBounds(Left, Top, Width, Height);
      return Result;
    }

    // The class name without its T, then the first free number: AdvNavBarPanel6.
    string UniqueName(string ClassName)
    {
      string Base = ClassName.StartsWith("T") ? ClassName.Substring(1) : ClassName;
      int i = 1;
      while (FRoot.FindComponent(Base + i) != null) i++;
      return Base + i;
    }

    public void ExecuteVerb(Component Component, int Index)
    {
      TDefaultEditor Editor = Borland.Vcl.Design.DesignIntf.Unit.GetComponentEditor(Component, this);
      if (OnExecuteVerb != null) OnExecuteVerb(Component, Editor.GetVerb(Index));
      Editor.ExecuteVerb(Index);
    }

    // The context menu of a right click: the verbs of the component's editor.
    internal void ShowVerbs(TControl Control, System.Windows.Forms.Control Window, System.Drawing.Point Pos)
    {
      TDefaultEditor Editor = Borland.Vcl.Design.DesignIntf.Unit.GetComponentEditor(Control, this);
      ContextMenu Menu = new ContextMenu();
      for (int i = 0; i < Editor.GetVerbCount(); i++)
      {
        int Index = i;
        Menu.MenuItems.Add(Editor.GetVerb(i), (Sender, e) => ExecuteVerb(Control, Index));
      }
      Menu.Show(Window, Pos);
    }
  }
}
