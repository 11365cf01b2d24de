using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;

using GARDAREL.Properties;

namespace GARDAREL
{
    /// <summary>
    /// ** Serial communication with the radio
    /// </summary>
    /// <remarks>
    /// A command goes out as its command byte, then the address (4 bytes, high byte first) and the
    /// size (1 byte) where the command has them, then the data. The radio answers every command but
    /// RepOK with Ack or Nak; Cvrrq's Ack is followed by the version text and a CR, ReadMemory's by
    /// the bytes read.
    /// </remarks>
    internal class SerialManager
    {
        internal enum SendCommand : byte
        {
            Cvrrq = 0x01,
            CommandNr,
            FlashID,
            CommandMd,
            Sync,
            FlashErase,
            CheckBlank,
            CheckStatus,
            RepOK,
            WriteMemory,
            ReadMemory,
            CommandMdr
        }

        internal const byte Ack = 0x06;
        internal const byte Nak = 0x15;

        /// <summary>
        /// Bytes received since a command was sent
        /// </summary>
        internal class ReceiveResult
        {
            internal ReceiveResult(SendCommand command, byte[] data)
            {
                Command = command;
                Data = data;
            }

            internal SendCommand Command { get; private set; }

            internal byte[] Data { get; private set; }
        }

        internal delegate void DataReceivedEventHandler(ReceiveResult result);

        internal delegate void ReadReceivedEventHandler(byte[] data, int position, int size);

        /// <summary>
        /// Raised from the reading thread each time bytes arrive
        /// </summary>
        internal event DataReceivedEventHandler DataReceived;

        /// <summary>
        /// Raised from the reading thread when a ReadMemory reply is complete
        /// </summary>
        internal event ReadReceivedEventHandler ReadReceived;

        private readonly SerialPort _port = new SerialPort(Settings.Default.PortName);

        private readonly List<byte> _received = new List<byte>();

        private SendCommand _command;

        private int _position;

        private int _size;

        /// <summary>
        /// Open the port and start receiving
        /// </summary>
        /// <returns>false when the port cannot be opened</returns>
        internal bool Start()
        {
            try
            {
                // Read wakes up now and then, so the thread sees Close.
                _port.ReadTimeout = 100;
                _port.Open();
            }
            catch (Exception)
            {
                return false;
            }
            // Mono's SerialPort raises no DataReceived event, so a thread reads the port.
            Thread thread = new Thread(receive);
            thread.IsBackground = true;
            thread.Start();
            return true;
        }

        internal bool SendSerial(SendCommand command)
        {
            return send(command, 0, 0, new byte[] { (byte)command });
        }

        internal bool SendSerial(SendCommand command, int position, byte size)
        {
            return SendSerial(command, position, size, new byte[0]);
        }

        internal bool SendSerial(SendCommand command, int position, byte size, byte[] data)
        {
            byte[] frame = new byte[6 + data.Length];
            frame[0] = (byte)command;
            frame[1] = (byte)(position >> 24);
            frame[2] = (byte)(position >> 16);
            frame[3] = (byte)(position >> 8);
            frame[4] = (byte)position;
            frame[5] = size;
            data.CopyTo(frame, 6);
            return send(command, position, size, frame);
        }

        internal void Close()
        {
            _port.Close();
        }

        /// <summary>
        /// Send one command; the bytes received for the previous one are dropped
        /// </summary>
        /// <returns>false when the port is closed or the write fails</returns>
        private bool send(SendCommand command, int position, int size, byte[] frame)
        {
            lock (_received)
            {
                _received.Clear();
                _command = command;
                _position = position;
                _size = size;
            }
            try
            {
                _port.Write(frame, 0, frame.Length);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Reading thread; ends when the port is closed
        /// </summary>
        private void receive()
        {
            byte[] buffer = new byte[256];
            while (_port.IsOpen)
            {
                int count;
                try
                {
                    count = _port.Read(buffer, 0, buffer.Length);
                }
                catch (TimeoutException)
                {
                    continue;
                }
                catch (Exception)
                {
                    return;
                }

                ReceiveResult result;
                lock (_received)
                {
                    for (int i = 0; i < count; i++)
                    {
                        _received.Add(buffer[i]);
                    }
                    result = new ReceiveResult(_command, _received.ToArray());
                }

                if (DataReceived != null)
                {
                    DataReceived(result);
                }
                if (result.Command == SendCommand.ReadMemory && result.Data.Length == _size + 1
                    && result.Data[0] == Ack && ReadReceived != null)
                {
                    byte[] data = new byte[_size];
                    Array.Copy(result.Data, 1, data, 0, _size);
                    ReadReceived(data, _position, _size);
                }
            }
        }
    }
}
