/*
 * Bindable row describing one file: its name, size and type as display strings, plus a serial
 * number and a checked flag. Every setter stores its value through the Set helper inherited from
 * Observable.
 */
namespace VELNOLOR.ViewModels
{
    public class USBFileInfo : Helpers.Observable
    {
        private string _fileName;
        /// <summary>
        /// The size is kept as already formatted text, not as a number, so sorting or arithmetic on
        /// it needs parsing first.
        /// </summary>
        private string _fileSize;
        private string _fileType;
        private int mSNo;
        private bool mUSBFileChecked;

        public string FileName
        {
            get
            {
                return _fileName;
            }
            set
            {
                Set(ref _fileName, value);
            }
        }

        public string FileSize
        {
            get
            {
                return _fileSize;
            }
            set
            {
                Set(ref _fileSize, value);
            }
        }
        public string FileType
        {
            get
            {
                return _fileType;
            }
            set
            {
                Set(ref _fileType, value);
            }
        }
        public int SNo
        {
            get
            {
                return mSNo;
            }

            set
            {
                Set(ref mSNo, value);
            }
        }

        /// <summary>
        /// This is the per-row checked state; nothing in this class reacts when it changes.
        /// </summary>
        public bool USBFileChecked
        {
            get
            {
                return mUSBFileChecked;
            }

            set
            {
                Set(ref mUSBFileChecked, value);
            }
        }
    }
}
