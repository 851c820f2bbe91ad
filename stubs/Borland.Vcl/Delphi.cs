// Stand-in for Borland.Delphi.System (Delphi 8 for .NET's RTL): the root metaclass (TClass),
// message-method dispatch and TObject.Free.
using global::System.Reflection;

namespace Borland.Delphi.System
{
  // The metaclass of a Delphi class; each class's nested ClassRef derives from it.
  public class TClass
  {
    protected internal global::System.RuntimeTypeHandle FInstanceTypeHandle;
    protected internal TClass FClassParent;

    public global::System.Type InstanceType()
    {
      return global::System.Type.GetTypeFromHandle(FInstanceTypeHandle);
    }

    public string ClassName()
    {
      return InstanceType().Name;
    }
  }

  [global::System.AttributeUsage(global::System.AttributeTargets.Method)]
  public class MessageMethodAttribute : global::System.Attribute
  {
    public readonly int ID;

    public MessageMethodAttribute(int AID)
    {
      ID = AID;
    }
  }

  public static class TObjectHelper
  {
    public static void Free(this object Self)
    {
      if (Self is Borland.Vcl.Classes.TPersistent) (Self as Borland.Vcl.Classes.TPersistent).Free();
      else if (Self is Borland.Vcl.Classes.TComponent) (Self as Borland.Vcl.Classes.TComponent).Free();
    }

    // TObject.Dispatch: calls the handler marked [MessageMethod(Msg)] nearest to the object's own class.
    public static object Dispatch(object Self, int Msg, object Message)
    {
      for (global::System.Type T = Self.GetType(); T != null; T = T.BaseType)
        foreach (MethodInfo M in T.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        {
          MessageMethodAttribute A = M.GetCustomAttribute<MessageMethodAttribute>();
          if (A != null && A.ID == Msg)
          {
            object[] Args = { Message };
            M.Invoke(Self, Args);
            return Args[0];
          }
        }
      // With no handler this stub returns the message unchanged, whereas Delphi's Dispatch calls
      // DefaultHandler.
      return Message;
    }
  }
}
