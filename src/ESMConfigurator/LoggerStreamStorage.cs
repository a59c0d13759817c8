using System.Collections.Generic;
using System.IO;

namespace ESMConfigurator
{
    /// <summary>
    /// Exposes one LIN line of captured logger data through the Stream interface, optionally
    /// inverted.
    /// </summary>
    public class LoggerStreamStorage : Stream
    {
        public enum STREAM_LINE
        {
            LIN1,
            LIN2
        }
        STREAM_LINE streamLine;

        byte currentByte;
        bool invertSignal;
        bool endOfData;
        long position;
        bool hasPendingByte;
        long bitShift;
        LoggerStorage storage;
        /// <summary>
        /// The chunk list is wrapped by reference in a new LoggerStorage, so the caller's list and
        /// this stream share the same arrays.
        /// </summary>
        public LoggerStreamStorage( List<byte[]> storageData, STREAM_LINE lineToStreaming, bool invertSignal)
        {
            storage = new LoggerStorage(storageData);
            streamLine = lineToStreaming;
            this.invertSignal = invertSignal;
        }

        /// <summary>
        /// The line can be switched after construction; the storage wrapper stays the same.
        /// </summary>
        public STREAM_LINE StreamLine { get { return streamLine; } set { streamLine = value; } }
        //---- Stream methods..
        public override void SetLength(long value)
        {
        }

        public override long Length
        {
            get { return 0; }
        }
        /// <summary>
        /// Position is stored exactly as given, with no range check against the data.
        /// </summary>
        public override long Position
        {
            get
            { return position; }
            set { position = value; }
        }

        public override bool CanSeek
        {
            get { return true; }
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            return 0;
        }

        public override bool CanWrite
        {
            get { return true; }
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
        }

        public override void Flush()
        {
        }

        public override bool CanRead
        {
            get { return true; }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            return 0;
        }

        void shiftBitsInByte( byte[] ba, int byteOffset, bool invert, long shift)
        {
        }

        public override int ReadByte()
        {
            return 0;
        }
    }
}
