/*
 * Plain data holder for one drive's caption, file system, total size, free space and volume name;
 * every property is a bare get/set over its field, with no validation or change notification.
 */
namespace TALREVIK.ViewModel.NG
{
    public class cDriveInfoDetails
    {
        private string _Caption;

        public string Caption
        {
            get { return _Caption; }
            set { _Caption = value; }
        }

        private string file_System;

        public string File_System
        {
            get { return file_System; }
            set { file_System = value; }
        }

        /// <summary>
        /// Sizes are long so they can exceed the int limit; this class fixes no unit for them.
        /// </summary>
        private long total_Size;

        public long Total_Size
        {
            get { return total_Size; }
            set { total_Size = value; }
        }

        private long free_Space;

        public long Free_Space
        {
            get { return free_Space; }
            set { free_Space = value; }
        }

        private string volume_Name;

        public string Volume_Name
        {
            get { return volume_Name; }
            set { volume_Name = value; }
        }

    }

}
