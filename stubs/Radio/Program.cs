// Stand-in for the radio (a device), for running the programming software without one. It answers
// on its end of a pty pair in the wire format the README describes, from its own state: the version
// given on its command line and an 8 KiB flash memory. It prints a line when its port is open, then
// the name of each command it receives.
//
// Radio PORT VERSION [--reject COMMAND] [--silent COMMAND] [--save FILE]
//   --reject: answer Nak to that command; --silent: never answer it;
//   --save: write the flash to FILE when CommandMdr ends the programming.
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace Radio
{
    enum Command : byte
    {
        Cvrrq = 0x01, CommandNr, FlashID, CommandMd, Sync, FlashErase, CheckBlank, CheckStatus,
        RepOK, WriteMemory, ReadMemory, CommandMdr
    }

    static class Program
    {
        const byte Ack = 0x06;
        const byte Nak = 0x15;

        // Mono's FileStream shares one buffer between reads and writes, so each direction has its own.
        static Stream input, output;

        static int Main(string[] args)
        {
            string reject = Option(args, "--reject"), silent = Option(args, "--silent"), save = Option(args, "--save");
            byte[] flash = Enumerable.Repeat((byte)0xFF, 0x2000).ToArray();
            input = new FileStream(args[0], FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1);
            output = new FileStream(args[0], FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1);
            Console.WriteLine("Radio " + args[1] + " on " + args[0]);
            while (true)
            {
                int code = input.ReadByte();
                if (code < 0)
                {
                    return 0;
                }
                Command command = (Command)code;
                int position = 0, size = 0;
                byte[] data = new byte[0];
                if (command == Command.WriteMemory || command == Command.ReadMemory)
                {
                    byte[] header = ReadBytes(5);
                    position = header[0] << 24 | header[1] << 16 | header[2] << 8 | header[3];
                    size = header[4];
                    data = ReadBytes(command == Command.WriteMemory ? size : 0);
                }
                Console.WriteLine(command);

                if (command == Command.RepOK || command.ToString() == silent)
                {
                    continue;
                }
                bool inFlash = position + size <= flash.Length;
                if (command.ToString() == reject || !inFlash
                    || (command == Command.CheckBlank && flash.Any(b => b != 0xFF)))
                {
                    Reply(Nak);
                    continue;
                }
                switch (command)
                {
                    case Command.Cvrrq:
                        Reply(new[] { Ack }.Concat(Encoding.ASCII.GetBytes(args[1] + "\r")).ToArray());
                        break;
                    case Command.FlashErase:
                        flash = Enumerable.Repeat((byte)0xFF, flash.Length).ToArray();
                        Reply(Ack);
                        break;
                    case Command.WriteMemory:
                        data.CopyTo(flash, position);
                        Reply(Ack);
                        break;
                    case Command.ReadMemory:
                        Reply(new[] { Ack }.Concat(flash.Skip(position).Take(size)).ToArray());
                        break;
                    case Command.CommandMdr:
                        if (save != null)
                        {
                            File.WriteAllBytes(save, flash);
                        }
                        Reply(Ack);
                        break;
                    default:
                        Reply(Ack);
                        break;
                }
            }
        }

        static string Option(string[] args, string name)
        {
            int index = Array.IndexOf(args, name);
            return index < 0 ? null : args[index + 1];
        }

        static byte[] ReadBytes(int count)
        {
            byte[] bytes = new byte[count];
            for (int read = 0; read < count; )
            {
                int n = input.Read(bytes, read, count - read);
                if (n <= 0)
                {
                    throw new EndOfStreamException();
                }
                read += n;
            }
            return bytes;
        }

        static void Reply(params byte[] bytes)
        {
            output.Write(bytes, 0, bytes.Length);
            output.Flush();
        }
    }
}
