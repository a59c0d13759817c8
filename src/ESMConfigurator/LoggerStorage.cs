using System;
using System.Collections.Generic;
using System.Linq;

namespace ESMConfigurator
{
    /// <summary>
    /// Holds captured bus data as a list of byte chunks, plus hex conversion helpers for it.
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

        public void ResetStack( List<byte[]> storageData)
        {
        }
        public void AddData( byte[] pipeData, ref bool lin1TxReady, ref bool lin2TxReady, ref bool canTxReady)
        {
        }

        public void CountSteps(out long currentSteppedTimestamp, out long finalSteppedTimestamp)
        {
            currentSteppedTimestamp = 0;
            finalSteppedTimestamp = 0;
        }
        public DATA_ITEM_TYPE PopDataItem(ref bool linOverflow, ref bool canOverflow, ref double timestampMcs, ref long timestampSteps, ref byte[] itemData)
        {
            return DATA_ITEM_TYPE.NO_DATA_ITEM;
        }

        public void ExportToFile( string filePath)
        {
        }

        public void ImportFromFile( string filePath)
        {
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
