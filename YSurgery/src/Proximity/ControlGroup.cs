/*
 * Holds one group of windows split into three lists by separation type: texts, controls and
 * others. ProximityGroupBuilder builds a group for each window, plus a root group that wraps its
 * own lists. It then moves each window from the root group into the group of the window that
 * contains it. ProximityFinder later pairs the texts and controls inside each group. GetAllWindows
 * flattens the three lists in the order texts, controls, others.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using YSurgery;
using YSurgery.YWindows;
using YGlobalDefinitions;

using YSurgery.Proximity;

namespace YSurgery
{
    namespace Proximity
    {
        #region Proximity Control-Text ArrayList couple (template)

        // a couple of text-control (both of them are lists)
        public  class ControlGroup
        {
            /// <summary>
            /// Window the group was built around. It stays null for groups made from existing
            /// lists, such as the root group.
            /// </summary>
            public readonly YWinBase Anchor;
            public System.Collections.ArrayList Texts;
            public System.Collections.ArrayList Controls;
            public System.Collections.ArrayList Others;
            /// <summary>
            /// Copied once from the anchor at construction, and ResolveOverlaps reads this copy
            /// rather than the live window bounds. The list constructor leaves it empty.
            /// </summary>
            public System.Drawing.Rectangle Bounds;
            public enumProximitySeperationType SeparationType;
      
            /// <summary>
            /// A null list counts as empty, so a group whose three lists are all null has no
            /// members.
            /// </summary>
            public bool HasMembers
            {
                get
                {
                    bool hasAny = false;
                    if( Texts != null)
                        hasAny |= Texts.Count > 0; 
                    if( Controls != null)
                        hasAny |= Controls.Count > 0; 
                    if( Others != null)
                        hasAny |= Others.Count > 0; 
                    return hasAny;
                }
            }

            public ControlGroup( YWinBase CurrentControl, enumProximitySeperationType CtrlType )
            {
                Anchor = CurrentControl;
                SeparationType = CtrlType;
                Bounds = CurrentControl.Bounds;

                Texts = new ArrayList( 4 );
                Controls = new ArrayList( 4 );
                Others = new ArrayList();
            }

            /// <summary>
            /// The group keeps references to the given lists, so later adds and removes show in the
            /// caller's lists too. Anchor, Bounds and SeparationType keep their default values.
            /// </summary>
            public ControlGroup( ArrayList MyTexts, ArrayList MyControls )
            {
                Texts = MyTexts;
                Controls = MyControls;
                Others = new ArrayList();
            }

            /// <summary>
            /// For any separation type other than the three known ones, the window is not added to
            /// any list.
            /// </summary>
            public void AddMember( YWinBase window, enumProximitySeperationType separationType )
            {
                if( separationType == enumProximitySeperationType.Control )
                {
                    Controls.Add( window );
                }
                else if( separationType == enumProximitySeperationType.Text )
                {
                    Texts.Add( window );
                }
                else if( separationType == enumProximitySeperationType.Other )
                {
                    Others.Add( window );
                }
                else
                {
                    new DebugAssert();
                }
            }

            /// <summary>
            /// ArrayList.Remove drops only the first match and does nothing when the window is not
            /// in the list.
            /// </summary>
            public void RemoveMember( YWinBase window, enumProximitySeperationType separationType )
            {
                if( separationType == enumProximitySeperationType.Control )
                {
                    Controls.Remove( window );
                }
                else if( separationType == enumProximitySeperationType.Text )
                {
                    Texts.Remove( window );
                }
                else if( separationType == enumProximitySeperationType.Other )
                {
                    Others.Remove( window );
                }
                else
                {
                    new DebugAssert();
                }
            }

            public YWinBase[] GetAllWindows()
            {
                // Example: 2 texts, 3 controls and 1 other give indexes 0 to 1 from Texts, 2 to 4
                // from Controls at offset 2, and 5 from Others at offset 5.
                YWinBase[] windows = new YWinBase[ Texts.Count + Controls.Count + Others.Count ];
                for( int i = 0; i < Texts.Count + Controls.Count + Others.Count; i++ )
                {
                    if( i < Texts.Count )
                    {
                        windows[ i ] = (YWinBase)Texts[ i ];
                    }
                    else if( i < Controls.Count + Texts.Count )
                    {
                        windows[ i ] = (YWinBase)Controls[ i - Texts.Count ];
                    }
                    else 
                    {
                        windows[ i ] = (YWinBase)Others[ i - Texts.Count - Controls.Count ];
                    }
                }

                return windows;
            }
        }
        #endregion
    }
}
