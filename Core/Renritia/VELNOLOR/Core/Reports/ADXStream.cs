/*
 * Holds a file's full contents in a MemoryStream and gives the parsers a shared cursor over it.
 * ReadByteFromStream either reads the whole requested count or reads nothing and sets
 * IsEndOfStream. SetCurrentOffset moves the cursor and clears that flag, so a parser can rewind,
 * or resume scanning after a failed read.
 */
using System;
using System.IO;

namespace Renritia.VELNOLOR.Core.Reports
{
    internal class ADXStream
    {
        private string mFilePath;
        private FileStream mFilestream;
        private MemoryStream mMemoryStream;

        public string GetFileName()
        {
            return mFilePath;
        }

        public bool IsEndOfStream { get; private set; }

        public ADXStream(string filePath)
        {
            mFilePath = filePath;
            Initialize();
        }

        /// <summary>
        /// Finalizer releases both streams if Close was not called first.
        /// </summary>
        ~ADXStream()
        {
            mFilestream?.Close();
            mMemoryStream?.Close();
        }

        public void Close()
        {
            mFilestream?.Close();
            mMemoryStream?.Close();
        }

        private void Initialize()
        {
            mFilestream?.Close();
            mMemoryStream?.Close();
            mFilestream = new FileStream(mFilePath, FileMode.Open, FileAccess.Read);
            // Convert.ToInt32 throws OverflowException for files longer than int.MaxValue bytes.
            int lengthOfFile = Convert.ToInt32(mFilestream.Length);
            mMemoryStream = new MemoryStream(lengthOfFile);
            using (BinaryReader binaryReader = new BinaryReader(mFilestream))
            {
                byte[] buffer = binaryReader.ReadBytes(lengthOfFile);
                mMemoryStream.Write(buffer, 0, lengthOfFile);
                mMemoryStream.Position = 0;
                mFilestream.Close();
                binaryReader.Close();
            }
        }

        public long GetCurrentOffset()
        {
            if (mMemoryStream == null)
            {
                return -1;
            }

            return mMemoryStream.Position;
        }

        public bool SetCurrentOffset(long lPosition)
        {
            if (mMemoryStream == null)
            {
                return false;
            }

            mMemoryStream.Position = lPosition;
            // Clearing here lets loops that test IsEndOfStream run again after a seek, including
            // one back after a failed read near the end.
            IsEndOfStream = false;
            return true;
        }

        /// <summary>
        /// Returns -1 and sets IsEndOfStream unless the full count is available (SetCurrentOffset
        /// clears it). It never performs a partial read.
        /// </summary>
        public int ReadByteFromStream(int ByteOffset, int NumOfBytes, ref byte[] ByteArray)
        {
            long position = mMemoryStream.Position;
            // e.g. Length 50, Position 45, request 10: 55 exceeds 50, so the read fails and the
            // position stays at 45.
            if (mMemoryStream.Length >= position + ByteOffset + NumOfBytes)
            {
                mMemoryStream.Seek(ByteOffset, SeekOrigin.Current);
                // ByteArray must hold at least NumOfBytes bytes, or MemoryStream.Read throws
                // ArgumentException.
                if (mMemoryStream.Read(ByteArray, 0, NumOfBytes) == 0 && NumOfBytes != 0)
                {
                    IsEndOfStream = true;

                    return -1;
                }

                return 0;
            }

            IsEndOfStream = true;
            return -1;
        }
    }
}
