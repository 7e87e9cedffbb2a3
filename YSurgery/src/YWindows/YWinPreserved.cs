/*
 * Holds a captured copy of a window's state (type name, texts, control ID, geometry, child count
 * and extra data) as a YWinBase that cannot act as a live window. The constructor fixes the
 * captured values, while the parent, owner and sibling links stay settable afterwards. Operations
 * that need a live window call ReportNotRestored and return false or do nothing.
 * FindCommonContainer maps a window's chain of UI containers onto a preserved container through
 * TransformSelf, working outward to inward.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Collections; 
using System.Windows.Forms;
using YGlobalDefinitions;

namespace YSurgery.YWindows
{
   [Serializable]
   public class YWinPreserved : YWinBase
   {
      #region Fields
      /// <summary>
      /// The preserved container is returned by UIContainer and is walked upward by
      /// FindCommonContainer.
      /// </summary>
      private YWinPreserved m_UIContainer;
      public readonly YExtraData ExtraData;
      private string m_TypeName;
      private string m_PreText, m_PostText, m_Text;
      /// <summary>
      /// Unlike the captured values, these links have setters, so they can be rewired after
      /// construction.
      /// </summary>
      private YWinBase m_Parent, m_Owner, m_NextWindow, m_PreviousWindow;
      private int m_YWindowsLocalCount;
      private int m_ContolID;
      /// <summary>
      /// Geometry values are fixed at construction and exposed only through read-only overrides.
      /// </summary>
      private Point m_Position;
      private Point m_ClientPosition;
      private Size m_TotalSize;
      private Size m_ClientSize;
      #endregion
      #region Properties
      override public YWinBase Parent
      {
         get
         {
            return m_Parent;
         }
         set
         {
            m_Parent = value;
         }
      }

      override public YWinBase Owner
      {
         get
         {
            return m_Owner;
         }

         set
         {
            m_Owner = value;
         }
      }

      override public YWinBase NextWindow
      {
         get
         {
            return m_NextWindow;
         }

         set
         {
            m_NextWindow = value;
         }
      }

      override public YWinBase PreviousWindow
      {
         get
         {
            return m_PreviousWindow;
         }
         set
         {
            m_PreviousWindow = value;
         }
      }

      override public int GetControlID
      {
         get
         {
            return m_ContolID;
         }
      }

      override public Point Position
      {
         get
         {
            return m_Position;
         }
      }

      override public Point ClientPosition
      {
         get
         {
            return m_ClientPosition;
         }
      }

      override public Size ClientSize
      {
         get
         {
            return m_ClientSize;
         }
      }

      override public Size TotalSize
      {
         get
         {
            return m_TotalSize;
         }
      }

      #endregion
      #region Constructors
      /// <summary>
      /// Every captured value except Text comes in here, and none of the arguments is checked for
      /// null. The parent, owner and sibling links must be assigned later through their setters.
      /// </summary>
      internal YWinPreserved(YWinPreserved MyUIContainer, string MyTypeName,
                    string MyPreText, string MyPostText, int CtrlID,
                    int ChildrenLocalCount, YExtraData ExData, Point MyPosition,
                    Point MyClientPosition, Size MyTotalSize, Size MyClientSize)
      {
         m_TypeName = MyTypeName;
         m_PreText = MyPreText;
         m_PostText = MyPostText;
         m_UIContainer = MyUIContainer;
         m_YWindowsLocalCount = ChildrenLocalCount;
         m_ContolID = CtrlID;
         this.ExtraData = ExData;
         m_Position = MyPosition;
         m_ClientPosition = MyClientPosition;
         m_TotalSize = MyTotalSize;
         m_ClientSize = MyClientSize;
      }
      #endregion
      internal override void Clean(bool cleanForDisposeObjects)
      {
         // The condition is the constant false, so any call to Clean on a preserved window is
         // reported as an assertion failure.
         Utilities.AssertCondition(false, "clean() was called on YWinPreserved !");
      }

      #region Public Methods
      /// <summary>
      /// DontDisposeRefs is ignored, and disposal consists only of CleanImages.
      /// </summary>
      public override void Dispose(bool DontDisposeRefs)
      {
         CleanImages();
      }

      #endregion
      #region Equality operators overloads

      /// <summary>
      /// Equality is by reference, so two separate snapshots with identical values are unequal, and
      /// two null references compare equal. The overload applies only when both operands are typed
      /// as YWinPreserved.
      /// </summary>
      public static bool operator==(YWinPreserved win1, YWinPreserved win2)
      {
         return object.ReferenceEquals(win1, win2);
      }

      public static bool operator!=(YWinPreserved win1, YWinPreserved win2)
      {
         return !(win1 == win2);
      }

      public override bool Equals(object obj)
      {
         // The cast makes both sides YWinPreserved, so the reference comparison above is used
         // rather than a recursive Equals.
         return (obj is YWinPreserved) && ((YWinPreserved)obj == this);
      }

      public override int GetHashCode()
      {
         return base.GetHashCode();
      }
      #endregion
      #region Properties

      /// <summary>
      /// The window's text when it was preserved; the live window may be gone.
      /// </summary>
      public override string Text
      {
         get
         {
            // m_Text is not set by the constructor, so it stays null until assigned through this
            // setter.
            return m_Text;
         }
         set
         {
            m_Text = value;
         }
      }

      /// <summary>
      /// The window's style when it was preserved.
      /// </summary>
      public override YWinStyles Style
      {
         get
         {
            return m_Style;
         }
      }

      /// <summary>
      /// Returns the child count given at construction. It is not recomputed from any children.
      /// </summary>
      public int ChildrenLocalCount
      {
         get
         {
            return m_YWindowsLocalCount;
         }
      }

      public override string TypeName
      {
         get
         {
            return m_TypeName;
         }
      }

      public override string PreText
      {
         get
         {
            return m_PreText;
         }
      }

      public override string PostText
      {
         get
         {
            return m_PostText;
         }
      }

      public override YWinBase UIContainer
      {
         get
         {
            return m_UIContainer;
         }
      }

      #endregion
      #region Internal Methods
      //Finds the lowest depth preserved container of our preserved windows
      //(the parameter container is the desired container to start search from -
      //useful for recursive calls)
      public static YWinPreserved FindCommonContainer(YWinBase win,
                                          YWinPreserved container)
      {
         YWinPreserved CurDestination;
         Stack SwitchOrigPreserved = new Stack();
 
         CurDestination = container;
         YWinBase CurOrig = win;
         // container is dereferenced on every test, so it must not be null. Matching is by control
         // ID, not by reference. If win itself matches, nothing is pushed and container is
         // returned unchanged. If no ancestor matches, the whole chain up to the null container is
         // pushed.
         while(CurOrig != null && container.GetControlID != CurOrig.GetControlID)
         {
            SwitchOrigPreserved.Push(CurOrig);
            CurOrig = CurOrig.UIContainer;
         }
         // The stack pops outermost first, so each TransformSelf call receives the result of its
         // own container. For win -> A -> B, where B.GetControlID equals container.GetControlID, A is
         // transformed into container, then win into A's result.
         while(SwitchOrigPreserved.Count > 0)
         {
            CurOrig = (YWinBase) SwitchOrigPreserved.Pop();
            // CurDestination is passed along, so each window is transformed into the result
            // produced for its own container.
            CurDestination = CurOrig.TransformSelf(container, CurDestination);
         }
         return CurDestination;
      }
      #endregion
      #region Overriden  methods

      /// <summary>
      /// Moving a preserved window has no effect beyond ReportNotRestored.
      /// </summary>
      public override void ChangePlace(YGlobalDefinitions.enumWinPlacement Placement, YWinBase NextWin)
      {
            ReportNotRestored();
         
      }

      /// <summary>
      /// A preserved window never reports a child, whatever is passed in.
      /// </summary>
      public override bool IsChild(YWinBase child)
      {
            ReportNotRestored();
            return false;
         
      }

      override protected bool IsWindowNonBlocked(YWinBase MyParent, YWinBase BlockingWin)
      {
            ReportNotRestored();
            return false;
         
      }

      /// <summary>
      /// Type transformation is not carried out on a preserved window. Only ReportNotRestored is
      /// called.
      /// </summary>
      public override void Transform(Type DestWinType)
      {
            ReportNotRestored();
         
      }

      public override void TransformSubWindows(string TargetClassName, Type DestType)
      {
            ReportNotRestored();
         
      }
      #endregion
      /// <summary>
      /// Shared by every override that needs a live window, so that all of them respond to a window
      /// that has not been restored in the same way.
      /// </summary>
      void ReportNotRestored()
      {
         new YWinPreservedMemberHasntBeenRestoredSuccessfullyException();
      }
   }
}
