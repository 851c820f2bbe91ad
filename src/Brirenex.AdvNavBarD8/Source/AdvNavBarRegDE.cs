/*
 * Supplies design-time component editors for the navigation bar and its panels and registers them
 * against those classes. In each editor, GetVerbCount and GetVerb define the context-menu entries
 * and ExecuteVerb acts on the same index, so the three must be kept in step. Adding a panel
 * follows one sequence in both editors: mark the bar not design-visible, have the designer create
 * a panel parented to the bar, link the panel to the bar, repaint, clear the flag, then copy the
 * designer-assigned name into the caption. The panel editor reaches the bar through the panel's
 * Parent and expects it to be a TAdvNavBar.
 */
using System;
using Borland.Vcl.Design.DesignEditors;
using Borland.Vcl.Forms;
using Borland.Vcl.Design.DesignIntf;
using Borland.Vcl.Controls;
using AdvNavBar;

namespace AdvNavBarRegDE
{
  public class TAdvNavBarEditor : TDefaultEditor
  {
    public TAdvNavBarEditor(System.ComponentModel.Component AComponent, IDesigner ADesigner) : base(AComponent, ADesigner)
    {
    }

    /// <summary>
    /// Runs the base handler first, then dispatches by verb index; indices outside 0–6 do nothing
    /// further.
    /// </summary>
    public override void ExecuteVerb(int Index)
    {
      base.ExecuteVerb(Index);
      switch (Index)
      {
        case 0:
          (Component as TAdvNavBar).ControlStyle = (Component as TAdvNavBar).ControlStyle | TControlStyle.csNoDesignVisible;
          // The cast to IDesigner60 gives access to CreateComponent, which parents the new panel
          // to the bar at 0,0 with 100x100 bounds; the as cast yields null if the created object
          // is not a panel.
          TAdvNavBarPanel Panel = ((IDesigner60)Designer).CreateComponent(TAdvNavBarPanel.ClassRef.Instance, Component, 0, 0, 100, 100) as TAdvNavBarPanel;
          Panel.AdvNavBar = Component as TAdvNavBar;
          (Component as TAdvNavBar).Invalidate();
          (Component as TCustomControl).ControlStyle = (Component as TAdvNavBar).ControlStyle & ~TControlStyle.csNoDesignVisible;
          // Set after creation so the caption shows the name the designer assigned.
          Panel.Caption = Panel.Name;
          break;
        case 1:
          (Component as TAdvNavBar).SelectPreviousPanel();
          break;
        case 2:
          (Component as TAdvNavBar).SelectNextPanel();
          break;
        case 3:
        case 4:
        case 5:
        case 6:
          (Component as TAdvNavBar).Style = (TAdvNavBarStyle)(Index - 3);
          break;
      }
    }

    /// <summary>
    /// Returns null for any index without a verb; the 7 returned by GetVerbCount covers exactly
    /// indices 0–6.
    /// </summary>
    public override string GetVerb(int Index)
    {
      string Result = null;
      switch (Index)
      {
        case 0: Result = "Add panel"; break;
        case 1: Result = "Previous Panel"; break;
        case 2: Result = "Next Panel"; break;
        case 3: Result = "Outlook 2003 Blue look"; break;
        case 4: Result = "Outlook 2003 Silver look"; break;
        case 5: Result = "Outlook 2003 Olive look"; break;
        case 6: Result = "Outlook 2003 Classic look"; break;
      }
      return Result;
    }

    public override int GetVerbCount()
    {
      return 7;
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    [CLSCompliant(false)]
    public class ClassRef : TDefaultEditor.ClassRef
    {
      public static ClassRef Instance;

      public ClassRef()
      {
        FInstanceTypeHandle = typeof(TAdvNavBarEditor).TypeHandle;
        FClassParent = TDefaultEditor.ClassRef.Instance;
      }

      static ClassRef()
      {
        Instance = new ClassRef();
      }

      public override object Create(System.ComponentModel.Component AComponent, IDesigner ADesigner)
      {
        return new TAdvNavBarEditor(AComponent, ADesigner);
      }
    }
  }

  public class TAdvNavBarPanelEditor : TDefaultEditor
  {
    public TAdvNavBarPanelEditor(System.ComponentModel.Component AComponent, IDesigner ADesigner) : base(AComponent, ADesigner)
    {
    }

    /// <summary>
    /// Every verb except Delete works through the panel's Parent; if that parent is not a
    /// TAdvNavBar, the as casts yield null.
    /// </summary>
    public override void ExecuteVerb(int Index)
    {
      base.ExecuteVerb(Index);
      switch (Index)
      {
        case 0:
          (Component as TAdvNavBarPanel).Parent.ControlStyle = (Component as TAdvNavBarPanel).Parent.ControlStyle | TControlStyle.csNoDesignVisible;
          TAdvNavBarPanel Panel = ((IDesigner60)Designer).CreateComponent(TAdvNavBarPanel.ClassRef.Instance, (Component as TAdvNavBarPanel).Parent, 0, 0, 100, 100) as TAdvNavBarPanel;
          Panel.AdvNavBar = (Component as TAdvNavBarPanel).Parent as TAdvNavBar;
          ((Component as TAdvNavBarPanel).Parent as TAdvNavBar).Invalidate();
          (Component as TAdvNavBarPanel).Parent.ControlStyle = (Component as TAdvNavBarPanel).Parent.ControlStyle & ~TControlStyle.csNoDesignVisible;
          Panel.Caption = Panel.Name;
          break;
        case 1:
          ((Component as TAdvNavBarPanel).Parent as TAdvNavBar).SelectPreviousPanel();
          break;
        case 2:
          ((Component as TAdvNavBarPanel).Parent as TAdvNavBar).SelectNextPanel();
          break;
        case 3:
          (Component as TAdvNavBarPanel).AdvNavBar = null;
          // The panel's link to the bar is cleared first, then the component itself is freed.
          Borland.Delphi.System.TObjectHelper.Free(Component);
          break;
      }
    }

    public override string GetVerb(int Index)
    {
      string Result = null;
      switch (Index)
      {
        case 0: Result = "Add panel"; break;
        case 1: Result = "Previous Panel"; break;
        case 2: Result = "Next Panel"; break;
        case 3: Result = "Delete Panel"; break;
      }
      return Result;
    }

    public override int GetVerbCount()
    {
      return 4;
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    [CLSCompliant(false)]
    public class ClassRef : TDefaultEditor.ClassRef
    {
      public static ClassRef Instance;

      public ClassRef()
      {
        FInstanceTypeHandle = typeof(TAdvNavBarPanelEditor).TypeHandle;
        FClassParent = TDefaultEditor.ClassRef.Instance;
      }

      static ClassRef()
      {
        Instance = new ClassRef();
      }

      public override object Create(System.ComponentModel.Component AComponent, IDesigner ADesigner)
      {
        return new TAdvNavBarPanelEditor(AComponent, ADesigner);
      }
    }
  }

  public class Unit
  {
    public static void Register()
    {
      // Binds each editor class to its component class by class reference, so the designer uses
      // that editor for the component's context menu.
      Borland.Vcl.Design.DesignIntf.Unit.RegisterComponentEditor(TAdvNavBar.ClassRef.Instance, TAdvNavBarEditor.ClassRef.Instance);
      Borland.Vcl.Design.DesignIntf.Unit.RegisterComponentEditor(TAdvNavBarPanel.ClassRef.Instance, TAdvNavBarPanelEditor.ClassRef.Instance);
    }
    public static void AdvNavBarRegDE()
    {
    }
  }
}
