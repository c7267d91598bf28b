/*
 * Holds SQLite column type strings, each padded with a space on both sides, and NUMERIC holds
 * REAL.
 */
namespace BelbeRio.DBObjects
{
    public struct SQLiteDbType
    {
        public const string INTEGER = " INTEGER ";
        public const string NUMERIC = " REAL ";
        public const string BOOLEAN = " BOOLEAN ";
        public const string DATE = " DATE ";
        public const string TEXT = " TEXT ";
    }
}
