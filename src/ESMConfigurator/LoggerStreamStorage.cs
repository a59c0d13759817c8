/*
 * Turns the logic analyzer items of a captured logger record into a byte stream for one LIN line.
 * The first call to Length or Read walks the whole record once through a private LoggerStorage
 * reader and packs the line's sample bits into a cached byte list. Every later read serves bytes
 * from that cache by position, inverting each byte on the way out when asked. Chunks added to the
 * shared list after that first walk are not seen.
 */
using System.Collections.Generic;
using System.IO;

namespace ESMConfigurator
{
    /// <summary>
    /// Exposes one LIN line of captured logger data through the Stream interface, optionally
    /// inverted: the line's logic analyzer samples, eight to a byte, the first in the highest bit.
    /// </summary>
    public class LoggerStreamStorage : Stream
    {
        /// <summary>
        /// Each value is also the bit of a sample that carries the line: LIN1 is bit 0 and LIN2 is
        /// bit 1. The value is used as a shift count when packing.
        /// </summary>
        public enum STREAM_LINE
        {
            LIN1,
            LIN2
        }
        STREAM_LINE streamLine;

        /// <summary>
        /// Packing state for LineData: the bits gathered so far, how many there are in bitShift,
        /// and whether a partial byte is left at the end.
        /// </summary>
        byte currentByte;
        bool invertSignal;
        bool endOfData;
        long position;
        bool hasPendingByte;
        long bitShift;
        LoggerStorage storage;
        List<byte> lineData;
        /// <summary>
        /// The reader shares the caller's chunk list. Nothing is read until LineData first runs.
        /// </summary>
        public LoggerStreamStorage( List<byte[]> storageData, STREAM_LINE lineToStreaming, bool invertSignal)
        {
            storage = new LoggerStorage(storageData);
            streamLine = lineToStreaming;
            this.invertSignal = invertSignal;
        }

        public STREAM_LINE StreamLine { get { return streamLine; } set { streamLine = value; } }
        //---- Stream methods..
        public override void SetLength(long value)
        {
        }

        public override long Length
        {
            get { return LineData.Count; }
        }

        /// <summary>
        /// The line's bytes, gathered from the storage on first use.
        /// </summary>
        List<byte> LineData
        {
            get
            {
                if (lineData != null)
                    return lineData;
                lineData = new List<byte>();
                // Starts the reader at the first item, whatever earlier reads left in it.
                storage.ResetStack(storage.StorageData);
                bool linOverflow = false, canOverflow = false;
                double timestampMcs = 0;
                long timestampSteps = 0;
                byte[] item = null;
                LoggerStorage.DATA_ITEM_TYPE type;
                while ((type = storage.PopDataItem(ref linOverflow, ref canOverflow, ref timestampMcs, ref timestampSteps, ref item)) != LoggerStorage.DATA_ITEM_TYPE.NO_DATA_ITEM)
                    if (type == LoggerStorage.DATA_ITEM_TYPE.LOGIC_ANALYZER)
                        foreach (byte sample in item)
                        {
                            // Appends the line's bit at the low end, so the first sample of each
                            // byte ends up in the highest bit. For example, with LIN2 a sample of
                            // 0b10 adds a 1.
                            currentByte = (byte)((currentByte << 1) | ((sample >> (int)streamLine) & 1));
                            // After the eighth bit the byte is complete and packing starts again
                            // from zero.
                            hasPendingByte = ++bitShift < 8;
                            if (!hasPendingByte)
                            {
                                lineData.Add(currentByte);
                                currentByte = 0;
                                bitShift = 0;
                            }
                        }
                // A trailing partial byte is aligned to the top: the three bits 101, held as
                // 0b00000101, shift left by 5 to 0b10100000, with the unused low bits left as
                // zero. Inversion is left to Read.
                if (hasPendingByte)
                {
                    byte[] last = { currentByte };
                    shiftBitsInByte(last, 0, false, 8 - bitShift);
                    lineData.Add(last[0]);
                }
                return lineData;
            }
        }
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
            // The result is not clamped; a position at or past Length makes Read return 0.
            position = offset + (origin == SeekOrigin.Begin ? 0 : origin == SeekOrigin.Current ? position : Length);
            return position;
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
            // The count is cut to the bytes left: with Length 10, position 8 and count 4, two
            // bytes are copied.
            int read = (int)System.Math.Max(0, System.Math.Min(count, Length - position));
            for (int i = 0; i < read; i++)
            {
                buffer[offset + i] = LineData[(int)position++];
                // A shift of 0 leaves the byte unchanged, so this call only applies the inversion,
                // one byte at a time as it is copied.
                shiftBitsInByte(buffer, offset + i, invertSignal, 0);
            }
            return read;
        }

        /// <summary>
        /// Shifts the byte at byteOffset left by shift bits, then inverts it when asked.
        /// </summary>
        void shiftBitsInByte( byte[] ba, int byteOffset, bool invert, long shift)
        {
            // Callers pass a shift of 0, or 1 to 7 for a partial last byte.
            ba[byteOffset] = (byte)(ba[byteOffset] << (int)shift);
            if (invert)
                ba[byteOffset] = (byte)~ba[byteOffset];
        }

        /// <summary>
        /// The next byte, or -1 at the end of the data.
        /// </summary>
        public override int ReadByte()
        {
            byte[] one = new byte[1];
            return Read(one, 0, 1) == 1 ? one[0] : -1;
        }
    }
}
