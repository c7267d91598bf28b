using System;
using System.Security.AccessControl;
using System.Security.Principal;
using Microsoft.Win32;

namespace BelbeRio.Shields
{
    // This is a subset of all the possible values for this bit-flag enum.
    [Flags]
    public enum RegChangeNotifyFilter
    {
        /// <summary>
        /// Notify the caller if a subkey is added or deleted.
        /// </summary>
        Key = 1,
        /// <summary>
        /// Notify the caller of changes to the attributes of the key, such as the security descriptor information.
        /// </summary>
        Attribute = 2,
        /// <summary>
        /// Notify the caller of changes to a value of the key. This can include adding or deleting a value, or changing an existing value.
        /// </summary>
        Value = 4,
        /// <summary>
        /// Notify the caller of changes to the security descriptor of the key.
        /// </summary>
        Security = 8
    }
}
