// Stand-in for the module maker's PortAPILib: an ESM module on its USB link, held in memory.
// The module is attached while the environment variable ESM_MODULE names a module file that exists
// (stubs/module.txt is one); Open reads the file, and from then on the module answers the command
// codes below from memory: what is written is what is read back. Only the members the program calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace PortAPILib
{
    public delegate void CoSiDeviceEventHandler(CoSiDevice sender);
    public delegate void ProgressEventHandler(double progressPercents);

    public class CoSiDevice
    {
        public const string ModuleVariable = "ESM_MODULE";

        // The module's memory, by the names of the module file: "version" (text), "fwid"
        // (manufacturer, car ID low and high byte, kit ID), "build" (two bytes, low first), "guid"
        // (16 bytes), "state" (flash state flags, signature state), "flash" (the settings), "immo"
        // (the immobilizer output).
        Dictionary<string, byte[]> memory = new Dictionary<string, byte[]>();

        /// <summary>
        /// The firmware image received with the write-buffer command.
        /// </summary>
        public MemoryStream Firmware = new MemoryStream();

        public event CoSiDeviceEventHandler OnTestPacketResponse;
        public event CoSiDeviceEventHandler OnDataExchangeTimeout;
        public event ProgressEventHandler OnProgress;

        static string ModuleFile { get { return Environment.GetEnvironmentVariable(ModuleVariable); } }

        public static CoSiDevice[] GetDevices()
        {
            return string.IsNullOrEmpty(ModuleFile) || !File.Exists(ModuleFile) ? new CoSiDevice[0] : new[] { new CoSiDevice() };
        }

        public bool IsAttached { get { return memory.Count > 0 && GetDevices().Length > 0; } }

        public bool Open()
        {
            foreach (string line in File.ReadAllLines(ModuleFile))
            {
                string[] pair = line.Split(new[] { '=' }, 2);
                if (pair.Length == 2)
                    memory[pair[0].Trim()] = pair[0].Trim() == "version" ? Encoding.ASCII.GetBytes(pair[1].Trim()) : FromHex(pair[1].Trim());
            }
            return memory.Count > 0;
        }

        public void Close()
        {
            memory.Clear();
        }

        /// <summary>
        /// Sends one command with its data and returns the module's answer. A detached module
        /// does not answer: OnDataExchangeTimeout is raised and the result is false.
        /// </summary>
        public bool Exchange(byte command, byte[] data, out byte[] response)
        {
            response = null;
            if (!IsAttached)
            {
                if (OnDataExchangeTimeout != null)
                    OnDataExchangeTimeout(this);
                return false;
            }
            switch (command)
            {
                case 0x0A: // firmware version: firmware ID, then the version text
                    response = Concat(memory["fwid"], memory["version"]);
                    break;
                case 0x0E: // build index
                    response = memory["build"];
                    break;
                case 0x25: // GUID
                    response = memory["guid"];
                    break;
                case 0x0B: // read the settings flash
                    response = (byte[])memory["flash"].Clone();
                    break;
                case 0x0C: // write the settings flash
                    memory["flash"] = (byte[])data.Clone();
                    response = new byte[] { 1 };
                    break;
                case 0x0D: // flash state
                    response = memory["state"];
                    break;
                case 0x08: // a firmware block: offset (4 bytes, low first), then the block
                    Firmware.Position = BitConverter.ToInt32(data, 0);
                    Firmware.Write(data, 4, data.Length - 4);
                    response = new byte[] { 1 };
                    break;
                case 0xE1:
                case 0xE2:
                case 0xE3: // test packets come back as they were sent
                    response = (byte[])data.Clone();
                    if (OnTestPacketResponse != null)
                        OnTestPacketResponse(this);
                    break;
                case 0xFF: // immo exchange; only the output control (3) is known: it switches the output
                    if (data.Length == 0 || data[0] != 3)
                        return false;
                    memory["immo"] = new byte[] { (byte)(ReadImmo() ^ 1) };
                    response = memory["immo"];
                    break;
                default:
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Sends data in blocks with the given command, each block behind its offset, and raises
        /// OnProgress after each one.
        /// </summary>
        public bool WriteBuffer(byte command, byte[] data, int blockSize)
        {
            byte[] answer;
            for (int offset = 0; offset < data.Length; offset += blockSize)
            {
                byte[] block = new byte[Math.Min(blockSize, data.Length - offset)];
                Array.Copy(data, offset, block, 0, block.Length);
                if (!Exchange(command, Concat(BitConverter.GetBytes(offset), block), out answer))
                    return false;
                if (OnProgress != null)
                    OnProgress(100.0 * (offset + block.Length) / data.Length);
            }
            return true;
        }

        byte ReadImmo()
        {
            byte[] immo;
            return memory.TryGetValue("immo", out immo) ? immo[0] : (byte)0;
        }

        static byte[] Concat(byte[] a, byte[] b)
        {
            byte[] all = new byte[a.Length + b.Length];
            a.CopyTo(all, 0);
            b.CopyTo(all, a.Length);
            return all;
        }

        static byte[] FromHex(string hex)
        {
            byte[] bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = Convert.ToByte(hex.Substring(2 * i, 2), 16);
            return bytes;
        }
    }
}
