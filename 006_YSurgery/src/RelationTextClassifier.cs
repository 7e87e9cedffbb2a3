using System;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;
using YSurgery;
using YSurgery.YWindows;
using YGlobalDefinitions;
using YCGlobalDefinitions;

using YSurgery.Proximity;

namespace YSurgery
{
    namespace Proximity
    {
        #region Description Control Probability (utility class)

        // this class check the probability that the control is a 
        // description control (based on its string)
        // if it is something like Cancel, then is not ...
        public  abstract class RelationTextClassifier // DescripProb
        {
            // this functions returns the probability that the specified string
            // is the description of a control, or is a part of a control sentence
            public static enumProbability GetProbability( string text, enumProximity relationType )//CheckProbabilityString
            {
                // Null, empty and whitespace-only text all give muststop, which IsValidRelation
                // turns into a rejected pair.
                if( text == null )
                    return enumProbability.muststop;

                text = text.Trim();
                
                if( text == "" )
                    return enumProbability.muststop;

                // Only the last non-blank character is classified. Left and right relations use
                // separate good and bad sets, and any other relation type always gets maybe.
                char lastChar = text[ text.Length - 1 ];

                if( relationType == enumProximity.left )
                {
                    // The good set is checked first, so a character in both sets counts as good.
                    if( ContainsChar( lastChar, __n6a5ae24cb158ae611290d401.__n113ba269020eca16d0fa32e2 ) ) //is it chars that probably good
                        return enumProbability.good;

                    if( ContainsChar( lastChar, __n6a5ae24cb158ae611290d401.__n7b3b9ae22ffd3d2d7c241f0b ) ) //is it chars that probably not good
                        return enumProbability.bad;
                }
                else if( relationType == enumProximity.right )
                {
                    if( ContainsChar( lastChar, __n6a5ae24cb158ae611290d401.__nd348ce3b0f534c015c5c251f ) ) //is it chars that probably good
                        return enumProbability.good;

                    if( ContainsChar( lastChar, __n6a5ae24cb158ae611290d401.__n8f3a9677cd8d0af302110851 ) ) //is it chars that probably not good
                        return enumProbability.bad;
                }
                return enumProbability.maybe;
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
