// Stand-in for Borland.Vcl.Types, Borland.Vcl.Classes, Borland.Vcl.Math and Borland.Vcl.SysUtils:
// rectangles, lists, collections, components with ownership and notifications, class registration
// and the reader of Delphi text form files.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Text.RegularExpressions;
using Borland.Delphi.System;

namespace Borland.Vcl.Types
{
  public struct TRect
  {
    public int Left, Top, Right, Bottom;
  }

  public struct TPoint
  {
    public int X, Y;
  }

  public class Unit
  {
    public static TRect Rect(int ALeft, int ATop, int ARight, int ABottom)
    {
      TRect R;
      R.Left = ALeft; R.Top = ATop; R.Right = ARight; R.Bottom = ABottom;
      return R;
    }

    public static TPoint Point(int AX, int AY)
    {
      TPoint P;
      P.X = AX; P.Y = AY;
      return P;
    }
  }
}

namespace Borland.Vcl.Math
{
  public class Unit
  {
    public static int Min(int A, int B) { return A < B ? A : B; }
    public static int Max(int A, int B) { return A > B ? A : B; }
  }
}

namespace Borland.Vcl.SysUtils
{
  // The component only imports this unit; VCL's Exception is System.Exception on .NET.
  public class Unit
  {
  }
}

namespace Borland.Vcl.Classes
{
  public delegate void TNotifyEvent(object Sender);

  public enum TOperation { opInsert, opRemove }

  [Flags]
  public enum TShiftState { ssShift = 1, ssAlt = 2, ssCtrl = 4, ssLeft = 8, ssRight = 16, ssMiddle = 32, ssDouble = 64 }

  [Flags]
  public enum TComponentState { csLoading = 1, csDestroying = 8, csDesigning = 16 }

  public class TPersistent : MarshalByRefObject
  {
    protected bool Disposed_;

    public virtual void Destroy()
    {
      Disposed_ = true;
    }

    public void Free()
    {
      if (!Disposed_) Destroy();
    }

    protected virtual MarshalByRefObject GetOwner()
    {
      return null;
    }
  }

  public class TComponent : Component
  {
    protected bool Disposed_;
    internal TComponentState FComponentState;
    internal TComponent FOwner;
    internal List<TComponent> FComponents = new List<TComponent>();
    internal string FName = "";

    public TComponent(Component AOwner)
    {
      if (AOwner is TComponent) (AOwner as TComponent).InsertComponent(this);
    }

    internal void InsertComponent(TComponent AComponent)
    {
      FComponents.Add(AComponent);
      AComponent.FOwner = this;
      if ((FComponentState & TComponentState.csDesigning) != 0) AComponent.FComponentState |= TComponentState.csDesigning;
      Notification(AComponent, TOperation.opInsert);
    }

    internal void RemoveComponent(TComponent AComponent)
    {
      Notification(AComponent, TOperation.opRemove);
      FComponents.Remove(AComponent);
      AComponent.FOwner = null;
    }

    public string Name
    {
      get { return FName; }
      // Any string is accepted here, empty or not. VCL's SetName raises EComponentError for a name
      // that is not an identifier or that the owner already holds.
      set { FName = value; }
    }

    public TComponent FindComponent(string AName)
    {
      // An empty AName matches the first unnamed component here, while VCL's FindComponent returns
      // nil for an empty name.
      return FComponents.Find(C => string.Equals(C.Name, AName, StringComparison.OrdinalIgnoreCase));
    }

    // TComponent.Destroying: the component and all it owns are csDestroying from here on.
    internal void Destroying()
    {
      if ((FComponentState & TComponentState.csDestroying) != 0) return;
      FComponentState |= TComponentState.csDestroying;
      foreach (TComponent C in FComponents) C.Destroying();
    }

    // The owned components go first, taken from the list without notification, as VCL's DestroyComponents does.
    public virtual void Destroy()
    {
      Destroying();
      while (FComponents.Count > 0)
      {
        TComponent C = FComponents[FComponents.Count - 1];
        FComponents.RemoveAt(FComponents.Count - 1);
        C.FOwner = null;
        C.Free();
      }
      if (FOwner != null) FOwner.RemoveComponent(this);
      Disposed_ = true;
    }

    // TObject.Free; TComponent.BeforeDestruction marks the component csDestroying first.
    public void Free()
    {
      if (Disposed_) return;
      Destroying();
      Destroy();
    }

    /// <summary>
    /// Only owned components hear of the change here, because this stub has no FreeNotification
    /// list. In VCL, components registered through FreeNotification also get opRemove when a
    /// component is freed.
    /// </summary>
    protected internal virtual void Notification(Component AComponent, TOperation Operation)
    {
      foreach (TComponent C in FComponents.ToArray()) C.Notification(AComponent, Operation);
    }

    protected internal virtual void Loaded()
    {
      FComponentState &= ~TComponentState.csLoading;
    }

    protected internal virtual void ReadState(TReader Reader)
    {
      Reader.ReadData(this);
    }
  }

  public class TComponentHelper
  {
    public static TComponentState get_ComponentState(Component Self)
    {
      return (Self as TComponent).FComponentState;
    }
  }

  public class TList
  {
    internal List<object> FItems = new List<object>();

    public int Count
    {
      get { return FItems.Count; }
    }

    public object get_Items(int Index)
    {
      return FItems[Index];
    }

    public int Add(object Item)
    {
      FItems.Add(Item);
      return FItems.Count - 1;
    }

    public int IndexOf(object Item)
    {
      return FItems.IndexOf(Item);
    }

    public int Remove(object Item)
    {
      int Index = FItems.IndexOf(Item);
      if (Index >= 0) FItems.RemoveAt(Index);
      return Index;
    }

    public void Delete(int Index)
    {
      FItems.RemoveAt(Index);
    }
  }

  public class TCollectionItem : TPersistent
  {
    internal TCollection FCollection;

    public TCollectionItem(TCollection Collection)
    {
      FCollection = Collection;
      // A null Collection throws here. VCL's constructor accepts nil and leaves the item outside
      // any collection, and it also gives each inserted item an ID, which this stub never sets.
      Collection.FItems.Add(this);
    }

    public TCollection Collection
    {
      get { return FCollection; }
    }

    public override void Destroy()
    {
      if (FCollection != null) FCollection.FItems.Remove(this);
      FCollection = null;
      base.Destroy();
    }

    public class ClassRef : TClass
    {
      public static ClassRef Instance = new ClassRef();

      public ClassRef()
      {
        FInstanceTypeHandle = typeof(TCollectionItem).TypeHandle;
      }

      public virtual object Create(TCollection Collection)
      {
        return new TCollectionItem(Collection);
      }
    }
  }

  public class TCollection : TPersistent
  {
    internal List<TCollectionItem> FItems = new List<TCollectionItem>();
    internal TCollectionItem.ClassRef FItemClass;

    public TCollection(TCollectionItem.ClassRef ItemClass)
    {
      FItemClass = ItemClass;
    }

    public int Count
    {
      get { return FItems.Count; }
    }

    public TCollectionItem get_Items(int Index)
    {
      return FItems[Index];
    }

    public TCollectionItem Add()
    {
      return FItemClass.Create(this) as TCollectionItem;
    }

    public MarshalByRefObject Owner()
    {
      return GetOwner();
    }

    public override void Destroy()
    {
      while (FItems.Count > 0) FItems[FItems.Count - 1].Free();
      base.Destroy();
    }

    public class ClassRef : TClass
    {
      public static ClassRef Instance = new ClassRef();

      public ClassRef()
      {
        FInstanceTypeHandle = typeof(TCollection).TypeHandle;
      }
    }
  }

  public class Unit
  {
    internal static Dictionary<string, TClass> FClasses = new Dictionary<string, TClass>(StringComparer.OrdinalIgnoreCase);
    public static Dictionary<string, List<TClass>> Palette = new Dictionary<string, List<TClass>>();

    public static void RegisterClass(TClass AClass)
    {
      // A different class under an already registered name silently replaces it here, whereas
      // VCL's RegisterClass raises EFilerError for that.
      FClasses[AClass.ClassName()] = AClass;
    }

    public static void RegisterComponents(string Page, TClass[] ComponentClasses)
    {
      // Pages and classes are only recorded in Palette here. VCL passes them to
      // RegisterComponentsProc, which the IDE sets, and raises EComponentError when none is set.
      if (!Palette.ContainsKey(Page)) Palette[Page] = new List<TClass>();
      foreach (TClass C in ComponentClasses)
      {
        RegisterClass(C);
        if (!Palette[Page].Contains(C)) Palette[Page].Add(C);
      }
    }

    public static TClass FindClass(string ClassName)
    {
      TClass Result;
      // This throws a plain Exception, where VCL raises EClassNotFound with this message.
      if (!FClasses.TryGetValue(ClassName, out Result)) throw new Exception("Class " + ClassName + " not found");
      return Result;
    }
  }

  // Reads a Delphi text form file (object Name: TClass ... end) into a root component, as VCL's
  // TReader does: components are owned by the root, read with csLoading, and Loaded when all is read.
  public class TReader
  {
    static readonly Regex FTokens = new Regex(@"\s*('(?:[^']|'')*'|-?\d+|[A-Za-z_][\w.]*|\S)");
    List<string> FTok = new List<string>();
    int FPos;
    TComponent FRoot;
    List<TComponent> FLoaded = new List<TComponent>();

    public TComponent Parent;

    public TReader(string Text)
    {
      foreach (Match M in FTokens.Matches(Text)) FTok.Add(M.Groups[1].Value);
    }

    string Next()
    {
      if (FPos >= FTok.Count) throw new Exception("Unexpected end of form file");
      return FTok[FPos++];
    }

    void Expect(string S)
    {
      string T = Next();
      if (T != S) throw new Exception("'" + S + "' expected but '" + T + "' found");
    }

    public TComponent ReadRootComponent(TComponent Root)
    {
      FRoot = Root;
      ReadComponent();
      foreach (TComponent C in FLoaded) C.Loaded();
      return Root;
    }

    void ReadComponent()
    {
      Expect("object");
      string Name = Next();
      Expect(":");
      string ClassName = Next();
      TComponent Instance = FRoot;
      if (FLoaded.Count > 0)
      {
        // Only classes whose class reference derives from TCustomControl.ClassRef can be created
        // here. VCL's reader creates any registered component class.
        Borland.Vcl.Controls.TCustomControl.ClassRef C = Unit.FindClass(ClassName) as Borland.Vcl.Controls.TCustomControl.ClassRef;
        if (C == null) throw new Exception(ClassName + " is not a component class");
        Instance = C.Create(FRoot) as TComponent;
      }
      Instance.FComponentState |= TComponentState.csLoading;
      Instance.Name = Name;
      FLoaded.Add(Instance);
      Instance.ReadState(this);
    }

    // TComponent.ReadState: the properties, then the components inside, read into this one.
    internal void ReadData(TComponent Instance)
    {
      while (FTok[FPos] != "object" && FTok[FPos] != "end") ReadProperty(Instance);
      TComponent OldParent = Parent;
      Parent = Instance;
      while (FTok[FPos] == "object") ReadComponent();
      Parent = OldParent;
      Expect("end");
    }

    void ReadProperty(object Instance)
    {
      string Path = Next();
      Expect("=");
      string[] Names = Path.Split('.');
      for (int i = 0; i < Names.Length - 1; i++) Instance = FindProperty(Instance, Names[i]).GetValue(Instance);
      PropertyInfo P = FindProperty(Instance, Names[Names.Length - 1]);
      if (FTok[FPos] == "<")
      {
        ReadCollection(P.GetValue(Instance) as TCollection);
        return;
      }
      string V = Next();
      Type T = P.PropertyType;
      object Value;
      if (V.StartsWith("'")) Value = V.Substring(1, V.Length - 2).Replace("''", "'");
      else if (T == typeof(bool)) Value = bool.Parse(V);
      else if (V == "[")
      {
        long Set = 0;
        for (string N = Next(); N != "]"; N = Next()) if (N != ",") Set |= Convert.ToInt64(Enum.Parse(T, N));
        Value = Enum.ToObject(T, Set);
      }
      else if (T.IsEnum) Value = char.IsLetter(V[0]) ? Enum.Parse(T, V) : Enum.ToObject(T, long.Parse(V));
      else Value = Convert.ChangeType(long.Parse(V), T);
      P.SetValue(Instance, Value);
    }

    void ReadCollection(TCollection Collection)
    {
      Expect("<");
      while (FTok[FPos] == "item")
      {
        Next();
        TCollectionItem Item = Collection.Add();
        while (FTok[FPos] != "end") ReadProperty(Item);
        Next();
      }
      Expect(">");
    }

    static PropertyInfo FindProperty(object Instance, string Name)
    {
      for (Type T = Instance.GetType(); T != null; T = T.BaseType)
      {
        PropertyInfo P = T.GetProperty(Name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly | BindingFlags.IgnoreCase);
        if (P != null && P.CanWrite) return P;
      }
      throw new Exception("Error reading " + (Instance is TComponent ? (Instance as TComponent).Name + "." : "") + Name + ": Property " + Name + " does not exist");
    }
  }
}
