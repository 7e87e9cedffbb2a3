using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using YSurgery;
using YSurgery.YWindows;
using YGlobalDefinitions;

using YSurgery.Proximity;

namespace YSurgery
{
    #region Proximity Control-Text couple 

    // one found sorrounder (text or control)
    public class  ProximityRelation
    {
        #region Variables

        // Score: in fact rank. Value bigger -> is better connected
        // zero means failed - not to be taken at all
        public int Score;

        public YWinBase Control;
        public YWinBase Text;
        public enumProximity RelationType;

        public enumDistance VerticalDistance;
        public enumDistance HorizontalDistance;

        // SepX, SepY: zero means overlapping.
        // negative values mean control is shifted 'before' text, and positive
        // means control is shifted 'after' text 
        private int sepY;
        private int sepX;

        private enumProbability textProbability;

        #endregion

        /// <summary>
        /// Pairs one control with one text and fixes everything at construction: separations,
        /// distance classes, text probability and Score. Score 0 means the pair is rejected.
        /// </summary>
        public ProximityRelation( YWinBase MyControl, YWinBase MyText, enumProximity MyRelationType )
        {
            Control = MyControl;
            Text = MyText;
            RelationType = MyRelationType;

            Score = 0; 
            HorizontalDistance = enumDistance.Close;
            VerticalDistance = enumDistance.Close; 

            // sepY is taken from the Top and Height of both windows. It is zero when the two ranges
            // overlap, negative when the text starts at or after the control, and positive when
            // the text starts before it.
            int MyTextTop = MyText.Top;
            int MyTextBottom = MyTextTop + MyText.Height;

            int MyControlTop = MyControl.Top;
            int MyControlBottom = MyControlTop + MyControl.Height;

            int SepYStart = MyTextTop;
            int SepYEnd = MyControlTop;
            // Text starts at or after the control. Clamping the control's end to the text's start
            // makes sepY at most zero. Example: text Top 100, control Top 80 Height 10 gives end 90 and
            // sepY -10. With control Height 30 the end 110 is clamped to 100, so sepY is 0.
            if( MyTextTop >= MyControlTop )
            {
                SepYEnd = MyControlBottom;
                if( SepYEnd >= MyTextTop )
                    SepYEnd = MyTextTop;
            }
            else
            {
                // Text starts before the control. Clamping the text's end to the control's start
                // makes sepY at least zero. Example: text Top 10 Height 20 gives end 30, and control Top
                // 50 gives sepY 20.
                SepYStart = MyTextBottom;
                if( SepYStart >= MyControlTop )
                    SepYStart = MyControlTop;
            }
            sepY = SepYEnd - SepYStart;
            
            ////////

            bool IsControlFirstOne = MyText.IsRightToLeft ^ MyText.IsRightAligned;

            int MyTextLeft;
            int MyControlLeft;
            // The edges compared are swapped when exactly one of IsRightToLeft and IsRightAligned is set on the text.
            // When both are set they cancel out.
            if( !IsControlFirstOne )
            {
                MyTextLeft = MyText.Right;
                MyControlLeft = MyControl.Left;

                // When the text lies beyond the control, each edge is moved by its own Width toward
                // the other. If they cross, sepX becomes 0. Example: text 200, control 100, Width 50
                // each gives 150 and 150, so sepX is 0. With text 300 it gives 250 against 150, so
                // sepX is -100.
                if( MyTextLeft > MyControlLeft )
                {
                    MyControlLeft += MyControl.Width;
                    MyTextLeft -= MyText.Width;
                    if( MyTextLeft <= MyControlLeft )
                        MyControlLeft = MyTextLeft;
                }
            }
            else
            {
                MyTextLeft = MyText.Left;
                MyControlLeft = MyControl.Right;

                // This is the mirror of the branch above. Here the control may only move left and
                // the text right, and sepX becomes 0 when they cross.
                if( MyTextLeft < MyControlLeft )
                {
                    MyControlLeft -= MyControl.Width;
                    MyTextLeft += MyText.Width;
                    if( MyTextLeft >= MyControlLeft )
                        MyControlLeft = MyTextLeft;
                }
            }

            // The sign follows the convention in the field comments. ComputeScore and
            // IsFartherThan use only the absolute value, while IsValidRelation and GapRectangle
            // depend on the sign.
            sepX = MyControlLeft - MyTextLeft;

            ////////

            textProbability = Proximity.RelationTextClassifier.GetProbability( MyText.Text, MyRelationType );
   
            // distance-depended
            MakeDistanceDependent();

            ComputeScore();
        }

        /// <summary>
        /// The gap box runs from the facing edges of control and text. The sign of sepX and sepY
        /// picks which window supplies the start edge.
        /// </summary>
        public Rectangle GapRectangle
        {
            get
            {
                int SepBoxX;
                int SepBoxWidth;
                if( sepX < 0 )
                {
                    SepBoxX = Control.Left;
                    SepBoxWidth = Text.Right - SepBoxX;
                }
                else
                {
                    SepBoxX = Text.Left;
                    SepBoxWidth = Control.Right - SepBoxX;
                }

                int SepBoxY;
                int SepBoxHeight;
                if( sepY < 0 )
                {
                    SepBoxY = Control.Top;
                    SepBoxHeight = Text.Bottom - SepBoxY;
                }
                else
                {
                    SepBoxY = Text.Top;
                    SepBoxHeight = Control.Bottom - SepBoxY;
                }

                // The argument order to the Rectangle constructor is X, Y, Width, Height.
                return new Rectangle( SepBoxX, SepBoxY, SepBoxWidth, SepBoxHeight );
            }
        }

        /// <summary>
        /// Thresholds for sepY: 0 is Close, below 50 is Medium, otherwise Far. Thresholds for
        /// sepX: below 50 is Close, below 150 is Medium, otherwise Far. Example: sepX -60 gives
        /// Medium, since the sign is dropped.
        /// </summary>
        private void MakeDistanceDependent()
        {
            int AbsSepY = System.Math.Abs(sepY);
            int AbsSepX = System.Math.Abs(sepX);

            if( AbsSepY == 0 )
                VerticalDistance = enumDistance.Close;
            else if( AbsSepY < 50 )
                VerticalDistance = enumDistance.Medium;
            else
                VerticalDistance = enumDistance.Far;

            if( AbsSepX < 50 )
                HorizontalDistance = enumDistance.Close;
            else if( AbsSepX < 150 )
                HorizontalDistance = enumDistance.Medium;
            else
                HorizontalDistance = enumDistance.Far;
        }

        /// <summary>
        /// For right, both separations must be zero or negative, the vertical class at most Medium
        /// and the horizontal class Close. For left, both must be zero or positive. These checks
        /// rely on enumDistance being ordered Close &lt; Medium &lt; Far.
        /// </summary>
        public bool IsValidRelation()
        {
            bool IsControlReallyStandAlone = false;
            if( Text is YSpecializedWindow )
            {
                IsControlReallyStandAlone = 
                    ( (YSpecializedWindow)Text ).IsDescriptiveControlStandAlone;
            }

            if( RelationType == enumProximity.PostField )
            {

                if( IsControlReallyStandAlone )
                    return false;

                if( sepY > 0 )
                    return false;

                if( sepX > 0 )
                    return false;

                if( VerticalDistance > enumDistance.Medium )
                    return false;

                if( HorizontalDistance > enumDistance.Close )
                    return false;
            }
            else if( RelationType == enumProximity.PreField )
            {
                // A stand-alone descriptive text may still pair on the left, but only when sepY is
                // zero.
                if( ( IsControlReallyStandAlone && VerticalDistance != enumDistance.Close ) || 
                    HorizontalDistance == enumDistance.Far )
                    return false;

                if( sepY < 0 )
                    return false;

                if( sepX < 0 )
                    return false;
            }

            if( textProbability == enumProbability.No )
                return false;

            // Full overlap on both axes. Direction is then decided by which window begins and ends
            // first, on either edge pair. Any other nesting is rejected.
            if( sepY == 0 && sepX == 0 )
            {
                if( Text.Left < Control.Left &&
                    Text.Right < Control.Right )
                {
                    return ( RelationType == enumProximity.PreField );
                }
                else if( Text.Left > Control.Left &&
                    Text.Right > Control.Right ) 
                {
                    return ( RelationType == enumProximity.PostField );
                }
                else if( Text.Top < Control.Top &&
                    Text.Bottom < Control.Bottom )
                {
                    return ( RelationType == enumProximity.PreField );
                }
                else if( Text.Top > Control.Top &&
                    Text.Bottom > Control.Bottom ) 
                {
                    return ( RelationType == enumProximity.PostField );
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Invalid pairs keep Score 0. A No probability never reaches the table because
        /// IsValidRelation rejects it first.
        /// </summary>
        private void ComputeScore()
        {
            if( ! IsValidRelation() )
            {
                Score = 0;
                return;
            }

            // The table favours vertically Medium with horizontally Close (95 for good) over
            // vertically Close with horizontally Medium (88). Any unlisted combination leaves
            // Score at 0.
            switch( VerticalDistance ) {

                case enumDistance.Close:

                    switch( HorizontalDistance ) {
                        
                        case enumDistance.Close:

                            switch( textProbability ) {
                                case enumProbability.Probably:
                                    Score = 100;
                                    break;
                                case enumProbability.Possible:
                                    Score = 90;
                                    break;
                                case enumProbability.ProbablyNot:
                                    Score = 80;
                                    break;
                                default:
                                    break;
                            }
                            break;

                        case enumDistance.Medium:

                            switch( textProbability ) {
                                case enumProbability.Probably:
                                    Score = 88;
                                    break;
                                case enumProbability.Possible:
                                    Score = 75;
                                    break;
                                case enumProbability.ProbablyNot:
                                    Score = 72;
                                    break;
                                default:
                                    break;
                            }
                            break;

                        case enumDistance.Far:

                            switch( textProbability ) {
                                case enumProbability.Probably:
                                    Score = 85;
                                    break;
                                case enumProbability.Possible:
                                    Score = 70;
                                    break;
                                case enumProbability.ProbablyNot:
                                    Score = 45;
                                    break;
                                default:
                                    break;
                            }
                            break;

                        default:
                            break;
                    }
                    break;

                case enumDistance.Medium:

                    switch( HorizontalDistance ) {
                        
                        case enumDistance.Close:

                            switch( textProbability ) {
                                case enumProbability.Probably:
                                    Score = 95;
                                    break;
                                case enumProbability.Possible:
                                    Score = 82;
                                    break;
                                case enumProbability.ProbablyNot:
                                    Score = 55;
                                    break;
                                default:
                                    break;
                            }
                            break;

                        case enumDistance.Medium:

                            switch( textProbability ) {
                                case enumProbability.Probably:
                                    Score = 68;
                                    break;
                                case enumProbability.Possible:
                                    Score = 60;
                                    break;
                                case enumProbability.ProbablyNot:
                                    Score = 42;
                                    break;
                                default:
                                    break;
                            }
                            break;

                        case enumDistance.Far:

                            switch( textProbability ) {
                                case enumProbability.Probably:
                                    Score = 65;
                                    break;
                                case enumProbability.Possible:
                                    Score = 40;
                                    break;
                                case enumProbability.ProbablyNot:
                                    Score = 25;
                                    break;
                                default:
                                    break;
                            }
                            break;

                        default:
                            break;
                    }
                    break;

                case enumDistance.Far:

                    switch( HorizontalDistance ) {
                        
                        case enumDistance.Close:

                            switch( textProbability ) {
                                case enumProbability.Probably:
                                    Score = 77;
                                    break;
                                case enumProbability.Possible:
                                    Score = 58;
                                    break;
                                case enumProbability.ProbablyNot:
                                    Score = 20;
                                    break;
                                default:
                                    break;
                            }
                            break;

                        case enumDistance.Medium:

                            switch( textProbability ) {
                                case enumProbability.Probably:
                                    Score = 50;
                                    break;
                                case enumProbability.Possible:
                                    Score = 35;
                                    break;
                                case enumProbability.ProbablyNot:
                                    Score = 15;
                                    break;
                                default:
                                    break;
                            }
                            break;

                        case enumDistance.Far:

                            switch( textProbability ) {
                                case enumProbability.Probably:
                                    Score = 48;
                                    break;
                                case enumProbability.Possible:
                                    Score = 30;
                                    break;
                                case enumProbability.ProbablyNot:
                                    Score = 10;
                                    break;
                                default:
                                    break;
                            }
                            break;

                        default:
                            break;
                    }
                    break;

                default:
                    break;
            }
        }
            
        // one is better then other
        public enumIsBetter CompareWith( ProximityRelation other )
        {
            if( Score != other.Score )
            {
                if( Score > other.Score )
                    return enumIsBetter.Yes;
                else
                    return enumIsBetter.No;
            }

            if( RelationType != other.RelationType )
                return enumIsBetter.Equal;

            if( IsFartherThan( other ) )
                return enumIsBetter.No;
            else
                return enumIsBetter.Yes;
        }

        /// <summary>
        /// Gaps are compared in steps: sepY within 6 and sepX within 12 count as equal, then the
        /// gap area, then Level, then sibling order. Example: sepY 10 against 14 differ by 4, so sepX
        /// decides.
        /// </summary>
        private bool IsFartherThan( ProximityRelation other )
        {
            if( Control == other.Control && Text == other.Text )
                return false;

            int myAbsSepY = System.Math.Abs( sepY );
            int myAbsSepX = System.Math.Abs( sepX );
            int hisAbsSepY = System.Math.Abs( other.sepY );
            int hisAbsSepX = System.Math.Abs( other.sepX );

            int DiffSepY = System.Math.Abs( myAbsSepY - hisAbsSepY );
            if( DiffSepY >= 6 )     //estimate that less then 6 is 'same'
                return ( myAbsSepY > hisAbsSepY );

            int DiffSepX = System.Math.Abs( myAbsSepX - hisAbsSepX );
            if( DiffSepX >= 12 )     //estimate that less then 12 is 'same'
                return ( myAbsSepX > hisAbsSepX );

            int myArea = myAbsSepY * myAbsSepX;
            int hisArea = hisAbsSepY * hisAbsSepX;

            if( myArea != hisArea )
                return ( myArea > hisArea );

            YWinBase MyOtherText; 
            YWinBase HisOtherText;
            // Only the side that differs between the two pairs is compared.
            if( Control == other.Control )  //texts are different, decide by the text
            {
                MyOtherText = Text;
                HisOtherText = other.Text;
            }
            else 
            {
                MyOtherText = Control;
                HisOtherText = other.Control;
            }

            if( MyOtherText == HisOtherText )
            {
                new DebugAssert();
            }

            if( MyOtherText.Level != HisOtherText.Level )
                return ( MyOtherText.Level < HisOtherText.Level );

            // The walk starts at FirstWindow and moves back through PreviousWindow. The window met first is
            // treated as not farther.
            var Siblings = MyOtherText.Parent.YWindows;
            for( YWinBase cur = Siblings.FirstWindow; cur != null; cur = cur.PreviousWindow )
            {
                if( cur == MyOtherText )
                    return false;
                if( cur == HisOtherText )
                    return true;
            }

            new DebugAssert();
            return false;
        }
    }
#endregion
}
