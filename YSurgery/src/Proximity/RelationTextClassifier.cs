using System;
using System.ComponentModel;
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
        #region Description Control Probability (utility class)

        // this class check the probability that the control is a 
        // description control (based on its string)
        // if it is something like Cancel, then is not ...
        public  abstract class RelationTextClassifier
        {
            // this functions returns the probability that the specified string
            // is the description of a control, or is a part of a control sentence
            public static enumProbability GetProbability( string text, enumProximity relationType )
            {
                // Null, empty and whitespace-only text all give No, which IsValidRelation
                // turns into a rejected pair.
                if( text == null )
                    return enumProbability.No;

                text = text.Trim();
                
                if( text == "" )
                    return enumProbability.No;

                // Only the last non-blank character is classified. Left and right relations use
                // separate good and bad sets, and any other relation type always gets Possible.
                char lastChar = text[ text.Length - 1 ];

                if( relationType == enumProximity.PreField )
                {
                    // The good set is checked first, so a character in both sets counts as good.
                    if( ContainsChar( lastChar, AppConstants.ColonDashQuestionChars ) ) //is it chars that probably good
                        return enumProbability.Probably;

                    if( ContainsChar( lastChar, AppConstants.QuoteChars ) ) //is it chars that probably not good
                        return enumProbability.ProbablyNot;
                }
                else if( relationType == enumProximity.PostField )
                {
                    if( ContainsChar( lastChar, AppConstants.DotChars ) ) //is it chars that probably good
                        return enumProbability.Probably;

                    if( ContainsChar( lastChar, AppConstants.FallbackSpecialChars ) ) //is it chars that probably not good
                        return enumProbability.ProbablyNot;
                }
                return enumProbability.Possible;
            }

            // checks whether the character is inside the characters array
            private static bool ContainsChar( char character, char[] characters )
            {
                // A linear scan is used. An empty array gives false.
                for( int i = 0; i < characters.Length; i++ )
                {
                    if( characters[ i ] == character ) 
                        return true;
                }
                return false;
            }
        }
        #endregion
    }
}
