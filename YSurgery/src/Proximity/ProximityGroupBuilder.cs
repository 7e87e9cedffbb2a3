using System;
using System.Collections;
using System.Collections.Specialized;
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
        #region  Text Associations (privates)

        // this abstract module deals with creating lists
        // note: lists are continues:
        // they created such a way that the first item is the CurTopWin,
        // then comes CurTopWin's children, then the second window
        // at the same level with CurTopWin, then again comes its children etc.
        // NOTICE: THIS GUARANTEES THAT PARENT ALWAYS COMES BEFORE CHILDREN

        // the lists created are of the type 'ControlGroup'
        internal  abstract class ProximityGroupBuilder
        {

            /// <summary>
            /// This state is static, so BuildGroups is not reentrant. Each call replaces both
            /// fields.
            /// </summary>
            private static ControlGroup currentGroup;
            private static System.Collections.Specialized.HybridDictionary groupsByWindow;

            /// <summary>
            /// Returns the top group holding every window first. After it come only the per-window
            /// groups that received members in ResolveOverlaps.
            /// </summary>
            public static ControlGroup[]  BuildGroups( YWinBase topWindow, int windowCount )
            {
                //at least I know the size now
                groupsByWindow = new System.Collections.Specialized.HybridDictionary( windowCount );

                //this is the datatype of the current couple
                //likes: listctrl, listtext
                ArrayList texts = new ArrayList( windowCount );
                ArrayList controls = new ArrayList( windowCount );

                //create the current couple
                currentGroup = new ControlGroup( texts, controls );

                //checks the child of each
                CollectWindows( topWindow );

                //and now remove all redundantriteyms :) 
                //note: this is actually the core of this module
                ResolveOverlaps();

                //create return list (because couple has array members)
                System.Collections.ArrayList groups = new System.Collections.ArrayList();
                groups.Add( currentGroup );
                
                foreach( System.Collections.DictionaryEntry entry in groupsByWindow)
                {
                    ControlGroup group = (ControlGroup)entry.Value;

                    if( group.HasMembers )
                    {
                        groups.Add( group );
                    }
                }

                return ( ControlGroup[] )groups.ToArray( typeof( ControlGroup ) );
            }

            private static void CollectWindows( YWinBase parent )
            {
                // When this is false or IgnoreInnerControls is set, the whole subtree is skipped.
                if( ! parent.AllowToBeSearchInner )
                    return;

                if( parent is YSpecializedWindow && ((YSpecializedWindow)parent).IgnoreInnerControls )
                {
                    return;
                }

                //enumerate each win
                foreach( YWinBase child in parent.YWindows ) {

                    //not text, not a controlw, but stop
                    bool isUndefined = false;

                    // A specialized window that is not mostly shown is left out of every list, but
                    // its children are still collected.
                    if( child is YSpecializedWindow ) // - is it needs text association?
                    {
                        if( child.IsMostlyShown )
                        {
                            if( ((YSpecializedWindow)child).IsDescriptive )
                            {
                                currentGroup.Texts.Add( child ); //texts
                                // Add throws on a duplicate key. Each window is visited once
                                // because the walk follows the tree.
                                groupsByWindow.Add( child, new ControlGroup( child, enumProximitySeperationType.Text ) ); 
                            }
                            else if( ((YSpecializedWindow)child).CanBeDescribedOrContain )
                            {
                                currentGroup.Controls.Add( child ); //controls
                                groupsByWindow.Add( child, new ControlGroup( child, enumProximitySeperationType.Control ) ); 
                            }
                            else
                            {
                                isUndefined = true;
                            }
                        }
                    }
                    else
                    {
                        // Windows of any other type always go to Others, whatever their
                        // visibility.
                        isUndefined = true;
                    }

                    if( isUndefined )
                    {
                        currentGroup.Others.Add( child ); //nulls
                        groupsByWindow.Add( child, new ControlGroup( child, enumProximitySeperationType.Other ) ); 
                    }

                    // Recursion happens after the window itself is added, so a parent is always
                    // listed before its children.
                    CollectWindows( child );
                }
            }
                
            //  den.:
            //  ctrl - a control that can be described and text-associated (for example - a button).
            //  text - a control that can describe an other control (for example, a label). <- topwin is a text
            //  overlap - a control that shares a common space with another, one of them is considered the main one (for example, a small control inside a bigger control).

            private static void ResolveOverlaps()
            {
                // Every window gets at most one owner: its parent, or a containing window with
                // BordersInnerControls. An owned window leaves the top group and joins the owner's
                // group.
                YWinBase[] windows = currentGroup.GetAllWindows();
                
                enumProximitySeperationType separationType;

                for( int index = 0; index < windows.Length; index++ )
                {
                    // were are checking: is mttext a description of anyone?

                    YWinBase current = windows[ index ];
                    separationType = ((ControlGroup)groupsByWindow[ current ]).SeparationType;

                    YWinBase owner = null;

                    System.Drawing.Rectangle currentBounds = current.Bounds;

                    for( int otherIndex = 0; otherIndex < windows.Length; otherIndex++ )
                    { 
                        //find a control that overlap this text
                        YWinBase sibling = windows[ otherIndex ];

                        // The window itself is skipped, and so is any window that IsDescendantOf excludes.
                        if( sibling == current || sibling.IsDescendantOf( current ) )
                            continue;

                        ControlGroup siblingGroup = (ControlGroup)groupsByWindow[ sibling ];
                        System.Drawing.Rectangle siblingBounds = siblingGroup.Bounds;
                        
                        if( current.Parent != sibling ) 
                        {
                            bool bordersInnerControls = false;

                            if( sibling is YSpecializedWindow && ((YSpecializedWindow)sibling).BordersInnerControls )
                            {
                                bordersInnerControls = true;
                            }

                            // A non-parent can own only if it borders inner controls and fully
                            // contains the window.
                            if( !bordersInnerControls || ! siblingBounds.Contains( currentBounds ) )
                            {
                                continue;
                            }
                        }

                        if( owner == null )
                        {
                            siblingGroup.AddMember( current, separationType );
                            owner = sibling; 
                        }
                        else 
                        {
                            // means: one of 'me' is .overlaping or one of 'him' is overlaping

                            System.Drawing.Rectangle ownerBounds = owner.Bounds;

                            // Another owner was found. If it does not contain the current owner,
                            // or has equal bounds, the old owner gives the window up. The new one
                            // takes it only if the old owner contains it, which keeps the smaller,
                            // inner owner.
                            if( ! siblingBounds.Contains( ownerBounds ) || siblingBounds == ownerBounds )
                            {
                                ControlGroup ownerGroup = (ControlGroup)groupsByWindow[ owner ];
                                ownerGroup.RemoveMember( current, separationType );
                                owner = null;

                                if( ownerBounds.Contains( siblingBounds ) )
                                {
                                    siblingGroup.AddMember( current, separationType );
                                    owner = sibling; 
                                }
                            }
                        }

                    }

                    // An owned window is removed from the top group so that it is paired only
                    // within its owner's group.
                    if( owner != null )
                        currentGroup.RemoveMember( current, separationType );
                }
            }
         
        }
        #endregion
    }
}
