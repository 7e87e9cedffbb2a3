/*
 * Holds a text template in which each unescaped '%' marks a slot for the next argument and '%+'
 * stands for a literal '%', together with the argument array. Format walks the text with
 * ReadSegment, which finds each slot through extractNextIndexOfToken, and places each rendered
 * argument between segments. Merge and AddArgument grow the text and the arguments together.
 * ContainsArguments and IndexOfArgument search the arguments with dataEquals, which compares
 * strings ignoring case. Dispose releases any images held in the arguments.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;

namespace YGlobalDefinitions
{
    /// <summary>
    /// Copies of this struct share one argument array. AddArgument or Merge on a copy replaces only
    /// that copy's array, but Dispose on a copy clears entries that every copy sees.
    /// </summary>
    [Serializable]
    public struct StringData : IDisposable
    {
        public const char EscapeChar = '%';
        public const char PlusChar = '+';

        private object[] m_Args;
        private string m_Text;


        public static string EscapeSequence
        {
            // Yields the two characters "%+"; ReadSegment turns each of them back into a single
            // '%'.
            get { return EscapeChar.ToString() + PlusChar.ToString(); }
        }

        public string Text
        {
            get { return m_Text == null ? "" : m_Text; }
            set { m_Text = value; }
        }

        public object[] Arguments
        {
            // Never returns null: unset arguments read as a fresh empty array on each call.
            get { return m_Args == null ? new object[0] : m_Args; }
            set { m_Args = value; }
        }

        public StringData(string MyText, object[] MyArgs)
        {
            m_Args = null;
            m_Text = null;

            this.Text = MyText;
            this.Arguments = MyArgs;
        }

        /// <summary>
        /// Returns the text from start up to the next slot and moves start just past that '%'. With
        /// no further slot it returns the rest and sets start to the length. At or past the end it
        /// returns "" and leaves start unchanged.
        /// </summary>
        public string ReadSegment(ref int start)
        {
            if (Text.Length <= start) return "";

            String result;

            int end = extractNextIndexOfToken(start);
            if (end > -1)
            {
                result = Text.Substring(start, end - start);
                start = end + 1;
            }
            else
            {
                result = Text.Substring(start);
                start = Text.Length;
            }
            // Unescaping runs after the cut, so an escaped '%' is never taken as a slot.
            result = result.Replace(EscapeSequence, EscapeChar.ToString());

            return result;
        }

        /// <summary>
        /// Skips each '%' that is followed by '+'. For example, in "a%+b%c" searching from 0, the
        /// '%' at 1 is skipped, the search resumes at 3 and returns 4. A '%' as the last character
        /// counts as a slot.
        /// </summary>
        private int extractNextIndexOfToken(int start)
        {
            if (Text.Length <= start) return -1;

            int result = Text.IndexOf(EscapeChar, start);
            while (result != -1)
            {
                if (result < Text.Length - 1
                    && Text[result + 1] == PlusChar)
                {
                    result += 2;

                    if (result < Text.Length)
                        result = Text.IndexOf(EscapeChar, result);
                    else
                        return -1;
                }
                else
                    return result;
            }
            return -1;
        }

        public void Merge(StringData data, string separator)
        {
            object[] args = new object[this.Arguments.Length + data.Arguments.Length];

            // The separator is inserted as plain text, so any '%' in it becomes a slot; this
            // value's arguments come before those of data.
            Text = Text + separator + data.Text;
            if (this.Arguments.Length > 0)
                this.Arguments.CopyTo(args, 0);
            if (data.Arguments.Length > 0)
                data.Arguments.CopyTo(args, this.Arguments.Length);

            this.Arguments = args;
        }

        public void AddArgument(object data)
        {
            object[] args = new object[this.Arguments.Length + 1];

            // The appended '%' is the slot for the new argument, so it is formatted at the end of
            // the text.
            Text = Text + EscapeChar;
            this.Arguments.CopyTo(args, 0);
            args[this.Arguments.Length] = data;

            this.Arguments = args;
        }

        /// <summary>
        /// Tests whether data's text occurs in this text, ignoring case, and whether data's
        /// arguments appear as one contiguous run here. For example, with arguments a,b,a,b,c and
        /// data a,b,c, the partial match a,b fails at index 2; the search steps back to 1, matches
        /// again from 2 and returns true at the end.
        /// </summary>
        public bool ContainsArguments(StringData data)
        {
            bool bContainsText = Text.ToLower().IndexOf(data.Text.ToLower()) >= 0;
            bool bContainsData = false;

            if (bContainsText)
            {
                int nDataIdx = 0;
                for (int i = 0; i < Arguments.Length; i++)
                {
                    if (nDataIdx >= data.Arguments.Length)
                    {
                        bContainsData = true;
                        break;
                    }

                    if (dataEquals(Arguments[i], data.Arguments[nDataIdx]))
                        nDataIdx++;
                    else
                    {
                        if (nDataIdx > 0)
                        {
                            if (nDataIdx >= data.Arguments.Length)
                            {
                                bContainsData = true;
                                break;
                            }
                            // The search goes on from the argument after the partial match's start.
                            i -= nDataIdx - 1;
                            nDataIdx = 0;
                            if (dataEquals(Arguments[i], data.Arguments[nDataIdx]))
                                nDataIdx++;
                        }
                    }
                }
                // Catches a run that ends at the last argument, and an empty data list when this
                // list is empty too.
                if (nDataIdx >= data.Arguments.Length)
                    bContainsData = true;
            }
            return bContainsText && bContainsData;
        }

        private bool dataEquals(object data1, object data2)
        {
            if (data1 == null && data2 == null)
                return true;
            else if (data1 == null || data2 == null)
                return false;

            // A string never equals a non-string, and two strings compare ignoring case.
            if (data1 is string ^ data2 is string)
                return false;
            else if (data1 is string)
                return 0 == String.Compare((string) data1, (string) data2, true);

            else
                return data1.Equals(data2);
        }

        public int IndexOfArgument(object data)
        {
            for (int i = 0; i < Arguments.Length; i++)
            {
                if (dataEquals(Arguments[i], data))
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Arguments are compared by array reference, not by content; two values whose arguments
        /// were never set are equal in this part.
        /// </summary>
        public static bool operator ==(StringData data1, StringData data2)
        {
            return data1.m_Args == data2.m_Args && data1.Text == data2.Text;
        }

        public static bool operator !=(StringData data1, StringData data2)
        {
            return !(data1 == data2);
        }

        public override bool Equals(object obj)
        {
            return obj is StringData && (StringData) obj == this;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// For example, text "a%b%%+c" with arguments "X" and "Y" yields "a", "X", "b", "Y", then
        /// "%c". The last read stops at the next slot, so text after unused slots is left out.
        /// </summary>
        public string Format()
        {
            StringBuilder sb = new StringBuilder();
            int index = 0;
            foreach (object data in Arguments)
            {
                sb.Append(ReadSegment(ref index));
                sb.Append(toString(data));
            }
            sb.Append(ReadSegment(ref index));
            return sb.ToString();
        }

        /// <summary>
        /// Only strings and arrays render, with arrays joined element by element recursively; any
        /// other value, null included, gives "".
        /// </summary>
        private String toString(object data)
        {
            if (data is Array)
            {
                string r = "";
                foreach (object o in (Array) data)
                {
                    r += toString(o);
                }
                return r;
            }
            else if (data is string)
            {
                return (string) data;
            }
            else
                return "";
        }

        /// <summary>
        /// Disposes every Image reachable through the arguments, including nested arrays, then
        /// nulls the top-level entries while keeping the array and its length.
        /// </summary>
        public void Dispose()
        {
            dispose(Arguments);
            for (int i = 0; i < Arguments.Length; i++)
            {
                Arguments[i] = null;
            }
        }

        private void dispose(object data)
        {
            if (data is Array)
            {
                foreach (object o in (Array) data)
                {
                    dispose(o);
                }
            }
            else if (data is Image)
                ((Image) data).Dispose();
        }
    }
}
