using System;
using System.Collections.Generic;
using System.Linq;

namespace ESMConfigurator
{
    /// <summary>
    /// Holds captured bus data as a list of byte chunks, plus hex conversion helpers for it.
    /// The record format: each chunk is what the logger sent at once. Its first byte carries the
    /// ready flags (bit 0 LIN1 Tx, bit 1 LIN2 Tx, bit 2 CAN Tx); items follow, each a type byte
    /// (DATA_ITEM_TYPE in bits 0-5, bit 6 LIN overflow, bit 7 CAN overflow), a 16-bit timestamp
    /// in steps (low byte first, wrapping around; each wrap counts in timestampHigh), a length
    /// byte and that many data bytes. A LOGIC_ANALYZER item's data bytes are samples: bit 0 is
    /// the LIN1 line, bit 1 the LIN2 line.
    /// </summary>
    public class LoggerStorage
    {
        public enum DATA_ITEM_TYPE
        {
            NO_DATA_ITEM,
            EMPTY_DATA_ITEM,
            LIN,
            CAN,
            LOGIC_ANALYZER
        }

        List<byte[]> storageData;
        int chunkIndex;
        int byteIndex;
        long currentTimestamp;
        uint timestampHigh;
        long finalTimestamp;
        bool overflow;
        int itemCount;
        /// <summary>
        /// One step is 24 microseconds, the logic analyzer's sample period.
        /// </summary>
        public const double StepMcs = 24;
        /// <summary>
        /// Keeps the caller's list itself, so later changes on either side are seen by both.
        /// </summary>
        public LoggerStorage( List<byte[]> storageData)
        {
            this.storageData = storageData;
        }

        /// <summary>
        /// Starts with an empty chunk list, so StorageData is never null on this path.
        /// </summary>
        public LoggerStorage()
        {
            storageData = new List<byte[]>();
        }

        public List<byte[]> StorageData { get { return storageData; } }

        /// <summary>
        /// Empties the storage and starts reading it over.
        /// </summary>
        public void Reset()
        {
            storageData.Clear();
            ResetStack(storageData);
        }

        /// <summary>
        /// Reads the given chunks from their first item on.
        /// </summary>
        public void ResetStack( List<byte[]> storageData)
        {
            this.storageData = storageData;
            chunkIndex = 0;
            byteIndex = 0;
            currentTimestamp = 0;
            timestampHigh = 0;
            finalTimestamp = 0;
        }
        public void AddData( byte[] pipeData, ref bool lin1TxReady, ref bool lin2TxReady, ref bool canTxReady)
        {
            storageData.Add((byte[])pipeData.Clone());
            lin1TxReady = (pipeData[0] & 1) != 0;
            lin2TxReady = (pipeData[0] & 2) != 0;
            canTxReady = (pipeData[0] & 4) != 0;
        }

        /// <summary>
        /// The timestamp, in steps, of the last item read, and of the last item stored.
        /// </summary>
        public void CountSteps(out long currentSteppedTimestamp, out long finalSteppedTimestamp)
        {
            LoggerStorage scan = new LoggerStorage(storageData);
            bool linOverflow = false, canOverflow = false;
            double mcs = 0;
            byte[] data = null;
            finalTimestamp = 0;
            while (scan.PopDataItem(ref linOverflow, ref canOverflow, ref mcs, ref finalTimestamp, ref data) != DATA_ITEM_TYPE.NO_DATA_ITEM)
                ;
            currentSteppedTimestamp = currentTimestamp;
            finalSteppedTimestamp = finalTimestamp;
        }
        public DATA_ITEM_TYPE PopDataItem(ref bool linOverflow, ref bool canOverflow, ref double timestampMcs, ref long timestampSteps, ref byte[] itemData)
        {
            while (chunkIndex < storageData.Count && Math.Max(byteIndex, 1) + 4 > storageData[chunkIndex].Length)
            {
                chunkIndex++;
                byteIndex = 0;
            }
            if (chunkIndex >= storageData.Count)
                return DATA_ITEM_TYPE.NO_DATA_ITEM;
            byteIndex = Math.Max(byteIndex, 1);
            byte[] chunk = storageData[chunkIndex];
            byte type = chunk[byteIndex];
            uint timestamp = (uint)(chunk[byteIndex + 1] | chunk[byteIndex + 2] << 8);
            if (timestamp < (currentTimestamp & 0xFFFF))
                timestampHigh++;
            currentTimestamp = ((long)timestampHigh << 16) | timestamp;
            int length = Math.Min(chunk[byteIndex + 3], chunk.Length - byteIndex - 4);
            itemData = new byte[length];
            Array.Copy(chunk, byteIndex + 4, itemData, 0, length);
            byteIndex += 4 + length;
            linOverflow = (type & 0x40) != 0;
            canOverflow = (type & 0x80) != 0;
            timestampSteps = currentTimestamp;
            timestampMcs = currentTimestamp * StepMcs;
            return (DATA_ITEM_TYPE)(type & 0x3F);
        }

        /// <summary>
        /// Writes each chunk as one line of hex.
        /// </summary>
        public void ExportToFile( string filePath)
        {
            System.IO.File.WriteAllLines(filePath, storageData.Select(ByteArrayToString));
        }

        /// <summary>
        /// Replaces the storage with the chunks of a file that ExportToFile wrote.
        /// </summary>
        public void ImportFromFile( string filePath)
        {
            Reset();
            foreach (string line in System.IO.File.ReadAllLines(filePath))
                if (line.Trim().Length > 0)
                    storageData.Add(StringToByteArray(line.Trim()));
        }

        /// <summary>
        /// Reads two hex digits per byte, e.g. "0A1F" gives {0x0A, 0x1F}. Null input returns null
        /// and an empty string gives an empty array. An odd length throws, because the last
        /// Substring needs two characters.
        /// </summary>
        public static byte[] StringToByteArray(String hex)
        {
            byte[] bytes = null;
            if( null == hex)
                return bytes;
            bytes = Enumerable.Range(0, hex.Length)
                .Where(x => x % 2 == 0)
                .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
                .ToArray();
            return bytes;
        }

        /// <summary>
        /// Writes two uppercase digits per byte, padding single digits: {0x0A, 0xFF} gives "0AFF".
        /// Null input throws. The output can be read back by StringToByteArray.
        /// </summary>
        public static string ByteArrayToString( byte[] data)
        {
            int nibbles = 2;
            return string.Concat(data.Select(x => x.ToString("X").PadLeft(nibbles, '0')).ToArray());
        }
    }
}
