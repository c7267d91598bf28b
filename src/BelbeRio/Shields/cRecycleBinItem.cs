namespace BelbeRio.Shields
{
    /// <summary>
    /// Recycle bin snapshot sent with a RecycleBinItem notification.
    /// </summary>
    public class cRecycleBinItem
    {
        private string sDeletedItemValue;
        /// <summary>
        /// This property gets or sets the value for sDeletedItem.
        /// </summary>
        public string sDeletedItem
        {
            // Path passed to the recycle bin handler that produced this notification.
            get { return sDeletedItemValue; }
            set { sDeletedItemValue = value; }
        }

        private long TotalItemCountValue;
        /// <summary>
        /// This property gets or sets the value for TotalItemCount.
        /// </summary>
        public long TotalItemCount
        {
            // Item and size totals cover the whole bin at scan time, not only the deleted item.
            get { return TotalItemCountValue; }
            set { TotalItemCountValue = value; }
        }

        private long TotalItemSizeValue;
        /// <summary>
        /// This property gets or sets the value for TotalItemSize.
        /// </summary>
        public long TotalItemSize
        {
            get { return TotalItemSizeValue; }
            set { TotalItemSizeValue = value; }
        }
    }
}
