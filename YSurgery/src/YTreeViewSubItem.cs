/*
 * Serializable holder for one text value, which ToString returns unchanged.
 */
using System;

namespace YSurgery
{
    [Serializable]
    public class YTreeViewSubItem
    {
        public string Text;

        public override string ToString()
        {
            return this.Text;
        }
    }
}
