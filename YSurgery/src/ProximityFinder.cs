using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using YSurgery;
using YSurgery.YWindows;
using YGlobalDefinitions;


namespace YSurgery
{
    public class ProximityFinder
    {
        private YSurgery.Proximity.ProximityRegistry proximities;

        private System.Collections.ArrayList texts;
        private System.Collections.ArrayList controls;

        private YWinBase currentAnchor;

        public ProximityFinder( YWinBase CurWin )  
        {
            // Associations are built for the whole tree under TopLevelParent, not only under the given window.
            YWinBase topWindow = CurWin.TopLevelParent;

            BuildAssociations( topWindow );
        }

        public ProximityRelation FindRelation( YWinBase control, enumProximity relationType )  
        {
            ProximityRelation relation;
            ProximityRelation result = null;

            relation = proximities.GetPairLink( control, relationType );

            // A pair link is returned only while its text still lists that relation. A link that
            // was moved away yields null.
            if( relation != null && proximities.ContainsLink( relation.Text, relation ) )
                result = relation;

            return result;
        }

        public YWinBase FindContainer( YWinBase control )
        {
            return proximities.FindContainer( control );
        }

        // creates the text associations of all windows under the top window
        private void BuildAssociations( YWinBase topWindow ) 
		{
            // TotalCount is used only as a capacity hint for the registry and lists.
            int windowCount = topWindow.YWindows.TotalCount;
            
            //initialize the proximity table (this is fine tuning...)
            proximities = new YSurgery.Proximity.ProximityRegistry( windowCount );

            YSurgery.Proximity.ControlGroup[] groups = Proximity.ProximityGroupBuilder.BuildGroups( topWindow, windowCount );

            //enumerate all mem. for theirmttexts
            foreach( YSurgery.Proximity.ControlGroup group in groups )
            {
                //set dlg.
                texts = group.Texts;
                controls = group.Controls;
                currentAnchor = group.Anchor;

                //enumerate each ctrl, unless it overlap with another text
                foreach( YWinBase control in controls )
                {
                    //enum thier sibling texts
                    foreach( YWinBase text in texts )
                    {
                        // Pairs for which IsRelatedTo holds are never scored against each other.
                        if( ! control.IsRelatedTo( text ) )
                        {
                            CheckControlAgainstText( control, 
                                text, 
                                enumProximity.PreField ); //decides abut left ones
                            CheckControlAgainstText( control, 
                                text, 
                                enumProximity.PostField ); //decides abut right ones
                        }
                    }
                    //add to the proximities table, thus unless the sub control 
                    //have an associative parent or sibling text it won't 
                    //get any text relation!
                    proximities.EnsurePair( control, currentAnchor );
                }

                //make a couple for all text items we have
                foreach( YWinBase describingText in texts )
                {
                    proximities.EnsureLists( describingText, currentAnchor );
                }

                //make a couple for all undefined (null) items
                foreach( YWinBase other in group.Others )
                {
                    proximities.AddContainer( other, currentAnchor );
                } 

                //overlaping control elimination
                foreach( YWinBase overlappingControl in controls )
                {
                    TryToAssociateIndividually( overlappingControl, enumProximity.PreField ); //decides abut left ones
                    TryToAssociateIndividually( overlappingControl, enumProximity.PostField ); //decides abut right ones
                }
            }

            // Cleared because these fields are only meaningful during BuildAssociations.
            texts = null;
            controls = null;
            currentAnchor = null;
		}


        /// <summary>
        /// Both comparisons are made before the conflict check. The registry changes only if no
        /// better competitor lies in the gap.
        /// </summary>
        private void CheckControlAgainstText( YWinBase control, YWinBase text, enumProximity relationType )
        {
            bool isBetterThanPair;
            enumIsBetter comparedToText;
            ProximityRelation textRelation, pairRelation;

            ProximityRelation candidate = new ProximityRelation( control, text, relationType );

            textRelation = proximities.FirstLinkOf( text );
            pairRelation = proximities.GetPairLink( control, relationType );

            comparedToText = CompareCandidates( textRelation, candidate );
            isBetterThanPair = IsBetterCandidate( pairRelation, candidate );

            if( !HasConflict( candidate ) )
            {
                if( isBetterThanPair ) 
                {
                    // the cross is useful - here, too
                    proximities.SetPairLink( candidate, relationType, currentAnchor );
                }

                // No means the candidate outranks the text's current first link, so it
                // replaces that link. Equal means equal score with another relation type, so it is
                // added alongside.
                if( comparedToText == enumIsBetter.No ) //is better and is last one
                {
                    proximities.MoveLink( candidate, currentAnchor );
                }
                else if( comparedToText == enumIsBetter.Equal ) //equally ranked, but of another relation type
                {
                    proximities.AddLink( candidate, currentAnchor );
                }
            }
        }

        // is the candidate better than the current relation
        private bool IsBetterCandidate( ProximityRelation current, ProximityRelation candidate )
        {
            // A zero-scored candidate never replaces anything, even an empty slot.
            if( candidate.Score == 0 )
                return false;

            if( current == null )
                return true;

            enumIsBetter comparison = current.CompareWith( candidate );

            if( comparison == enumIsBetter.Yes )
                return false;

            if( comparison == enumIsBetter.No )
                return true;
                
            // A result of Equal (equal score, other type) is not counted as better.
            new DebugAssert();
            return false;
        }

        private enumIsBetter CompareCandidates( ProximityRelation current, ProximityRelation candidate )
        {
            if( candidate.Score == 0 )
                return enumIsBetter.Yes;

            if( current == null )
                return enumIsBetter.No;

            return current.CompareWith( candidate );
        }

        /// <summary>
        /// True when a text or control inside the enlarged gap would make a better pair with the
        /// same control or text.
        /// </summary>
        private bool HasConflict( ProximityRelation relation )
        {
            System.Drawing.Rectangle gap = relation.GapRectangle;
            Utilities.ShrinkRectangleInPlace( ref gap ); //enlarge rect cuz the purepose is to check conflicts

            //check conflicts with texts, i.e. texts that are not - i.e. with other texts
            foreach( YWinBase otherText in texts )
            {
                if( otherText != relation.Text )
                {
                    System.Drawing.Rectangle textBounds = otherText.Bounds;
                    if( textBounds.IntersectsWith( gap ) )
                    {
                        // if the partner text shares the same parents, no problem
                        // this also enables to check intersections between main text and child text
                        if( ! otherText.IsRelatedTo( relation.Control ) )
                        {
                            ProximityRelation textAlternative = new ProximityRelation( relation.Control,
                                otherText,
                                relation.RelationType );

                            // Here the alternative text must beat the current pair outright.
                            if( IsBetterCandidate( relation, textAlternative ) )
                            {
                                return true; //there is a couple betterthen! 
                            }
                        }
                    }
                }
            }
            //check conflicts with controls, i.e. texts that are not - i.e. with other texts
            foreach( YWinBase otherControl in controls )
            {
                if( otherControl != relation.Control )
                {
                    System.Drawing.Rectangle controlBounds = otherControl.Bounds;

                    if( controlBounds.IntersectsWith( gap ) )
                    {
                        // if the partner text shares the same parents, no problem
                        if( ! otherControl.IsRelatedTo( relation.Text ) )
                        {
                            ProximityRelation controlAlternative = new ProximityRelation( otherControl,
                                relation.Text,
                                relation.RelationType );

                            // Here the alternative control must strictly outrank the pair, and a
                            // zero-scored alternative gives Yes.
                            if( enumIsBetter.No == CompareCandidates( relation, controlAlternative ) )
                            {
                                return true; //there is a couple with better rankning
                            }
                        }
                    }
                }
            }

            //...so, no conflicts found
            return false;
        }

        /// <summary>
        /// A control with no text borrows the text of a same-type sibling. The sibling must be
        /// horizontally Close, vertically at most Medium, and free of gap conflicts. The first
        /// sibling that passes wins.
        /// </summary>
        private void TryToAssociateIndividually( YWinBase control, enumProximity relationType )
        {
            // if there is already an association continue to the next one
            if( FindRelation( control, relationType ) != null )
                return;
			
            YWinBase candidateText;

            foreach( YWinBase sibling in controls )
            {
                if( control != sibling && sibling.GetType() == control.GetType() )
                {
                    // if an overlap is found, consider associteing its text
                    // if it is not breaks any proximity rule

                    ProximityRelation siblingRelation = FindRelation( sibling, relationType );
                    if( siblingRelation != null )
                    {
                        candidateText = siblingRelation.Text;

                        ProximityRelation controlsRelation = new ProximityRelation( control, sibling, relationType );

                        //the controls must be really close, must not be any checkig of: SepY = 0 
                        //because it depends on directions...

                        if( controlsRelation.HorizontalDistance == enumDistance.Close ) //check also direction problem here
                        {
                            if( controlsRelation.VerticalDistance == enumDistance.Close || controlsRelation.VerticalDistance == enumDistance.Medium )
                            {
                                // if the control doesnt interfer with another one, do the association
                                if( ! HasConflict( controlsRelation ) )
                                {
                                    ProximityRelation candidate = new ProximityRelation( control, candidateText, relationType );

                                    // IsValidRelation is checked here because this path skips the
                                    // Score-based comparisons.
                                    if( candidate.IsValidRelation() ) //is a valid couple...
                                    {
                                        if( ! HasConflict( candidate ) )
                                        {    
                                            proximities.SetPairLink( candidate, relationType, currentAnchor );
                                            proximities.AddLink( candidate, currentAnchor );
                                            return;
                                        }
                                    } //end if isok 
                                } //end if is ok for that ctrl 
                            } //end if distance
                        } //end if isok for this control
                    } //end if text >> ctrl found
                } //end if is the same window type
            } //end process for all controls

        }        
    }
}
