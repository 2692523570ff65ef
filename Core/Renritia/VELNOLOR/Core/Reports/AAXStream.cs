/*
 * Loads a whole file into a MemoryStream at construction and serves position-based reads from that
 * copy, so the file itself is closed before any parsing. ReadByteFromStream reads either the full
 * requested count or nothing, and sets IsEndOfStream when it fails. SetCurrentOffset moves the
 * position but leaves that flag unchanged, so once it is set it stays set.
 */
using System;
using System.IO;

namespace Renritia.VELNOLOR.Core.Reports
{
    internal class AAXStream
    {
        private string mFilePath;
        private FileStream mFilestream;
        private MemoryStream mMemoryStream;

        public string GetFileName()
        {
            return mFilePath;
        }

        public bool IsEndOfStream { get; private set; }

        public AAXStream(string filePath)
        {
            mFilePath = filePath;
            Initialize();
        }

        /// <summary>
        /// Finalizer releases both streams if Close was not called first.
        /// </summary>
        ~AAXStream()
        {
            mFilestream?.Close();
            mMemoryStream?.Close();
        }

        /// <summary>
        /// After this, reading Position throws ObjectDisposedException, so every offset and read
        /// call fails.
        /// </summary>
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
            // Returns -1 only when no memory copy exists.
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
            return true;
        }

        /// <summary>
        /// All or nothing: it reads nothing and reports -1 unless NumOfBytes are available from the
        /// position ByteOffset bytes past the current one. ByteOffset is applied relative to the
        /// current position after that check.
        /// </summary>
        public int ReadByteFromStream(int ByteOffset, int NumOfBytes, ref byte[] ByteArray)
        {
            long position = mMemoryStream.Position;
            // e.g. Length 100, Position 98, request 7: 105 exceeds 100, so nothing is read and the
            // position stays at 98.
            if (mMemoryStream.Length >= position + ByteOffset + NumOfBytes)
            {
                mMemoryStream.Seek(ByteOffset, SeekOrigin.Current);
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
