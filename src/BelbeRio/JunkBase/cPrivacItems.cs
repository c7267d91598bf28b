/*
 * Holds result records for found items in two shapes, one tagged with privacy trace types and one
 * with junk trace types. Each is a plain set of get/set properties over private backing fields,
 * with no logic or checks of its own. The privacy record adds a sub trace type and a file path
 * that the junk record lacks, and both share the count, size, sub type, details and path type
 * fields.
 */
using System;
using BelbeRio.Base;

namespace BelbeRio.JunkBase
{
    /// <summary>
    /// Marked Serializable, so runtime serialization writes the private backing fields, and
    /// renaming or retyping them changes the stored form of any saved data.
    /// </summary>
    [Serializable]
    public class cPrivacyFoundItem
    {
        /// <summary>
        /// Starts at zero and is never updated by this class; whatever fills the record sets it.
        /// </summary>
        private long _TotalItem;
        public long TotalItem
        {
            get { return _TotalItem; }
            set { _TotalItem = value; }
        }

        private long _FileSize;
        public long FileSize
        {
            get { return _FileSize; }
            set { _FileSize = value; }
        }

        private ePrivacyTraceType _TraceType;
        public ePrivacyTraceType TraceType
        {
            get { return _TraceType; }
            set { _TraceType = value; }
        }

        private eSubPrivacyTraceType _SubTraceType;
        public eSubPrivacyTraceType SubTraceType
        {
            get { return _SubTraceType; }
            set { _SubTraceType = value; }
        }

        private eSubTypes _SubType;
        public eSubTypes SubType
        {
            get { return _SubType; }
            set { _SubType = value; }
        }

        /// <summary>
        /// A null reference until a caller assigns it, since no constructor sets a default.
        /// </summary>
        private string _FileDetails;
        public string FileDetails
        {
            get { return _FileDetails; }
            set { _FileDetails = value; }
        }

        private ePathType _PathType;
        public ePathType PathType
        {
            get { return _PathType; }
            set { _PathType = value; }
        }

        /// <summary>
        /// Only the privacy record carries a path string, and it is a null reference until
        /// assigned.
        /// </summary>
        private string _sFilePath;
        public string sFilePath
        {
            get { return _sFilePath; }
            set { _sFilePath = value; }
        }

    }
    /// <summary>
    /// Mirrors the privacy record but uses the junk trace type and has no sub trace type or file
    /// path field.
    /// </summary>
    [Serializable]
    public class cJunkFoundItem
    {
        private long _TotalItem;
        public long TotalItem
        {
            get { return _TotalItem; }
            set { _TotalItem = value; }
        }

        private long _FileSize;
        public long FileSize
        {
            get { return _FileSize; }
            set { _FileSize = value; }
        }

        private eJunkTraceType _TraceType;
        public eJunkTraceType TraceType
        {
            get { return _TraceType; }
            set { _TraceType = value; }
        }

        private eSubTypes _SubType;
        public eSubTypes SubType
        {
            get { return _SubType; }
            set { _SubType = value; }
        }

        private string _FileDetails;
        public string FileDetails
        {
            get { return _FileDetails; }
            set { _FileDetails = value; }
        }

        private ePathType _PathType;
        public ePathType PathType
        {
            get { return _PathType; }
            set { _PathType = value; }
        }

    }
}
