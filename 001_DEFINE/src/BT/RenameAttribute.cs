/*
 * Marks an enum field with a display name, kept exactly as given in the read-only pName.
 */
using System;

namespace BT
{
    /// <summary>
    /// 列舉值的顯示名稱
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class RenameAttribute : Attribute
    {
        public readonly string pName;

        public RenameAttribute(string name)
        {
            pName = name;
        }
    }
}
