/*
 * Links two pseudo-terminals through a socat child process, so code under test can open one end as
 * a serial port while the test reads what it wrote from the other end. The constructor starts
 * socat, waits for both links and opens the device end. Read then collects bytes from that end,
 * and Dispose closes the port and stops socat.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace MealBusiness.Tests
{
    /// <summary>
    /// A serial device's stand-in: a pseudo-terminal pair made by socat. The program opens
    /// ProgramPort as its COM port; the test plays the device on the other end (Device).
    /// </summary>
    public sealed class SerialPair : IDisposable
    {
        [DllImport("__Internal")]
        private static extern void mono_dllmap_insert(IntPtr assembly, string dll, string func, string tdll, string tfunc);

        static SerialPair()
        {
            // Runs once, before the class is first used: calls to set_signal in MonoPosixHelper
            // are redirected to the function of that name in libptyserial.so beside the test
            // binaries, with a zero assembly handle.
            mono_dllmap_insert(IntPtr.Zero, "MonoPosixHelper", "set_signal", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "libptyserial.so"), "set_signal");
        }

        private readonly Process socat;

        public SerialPair(int baudRate)
        {
            // Each pair gets a new folder, so its two link paths never clash with another pair's.
            string folder = Path.Combine(Path.GetTempPath(), "meal-serial-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            ProgramPort = Path.Combine(folder, "program");
            string devicePort = Path.Combine(folder, "device");
            socat = Process.Start(new ProcessStartInfo("socat", "pty,raw,echo=0,link=" + ProgramPort + " pty,raw,echo=0,link=" + devicePort) { UseShellExecute = false });
            // Waits up to 100 rounds of 20 ms, about two seconds, for socat to create both links,
            // and goes on either way.
            for (int i = 0; i < 100 && !(File.Exists(ProgramPort) && File.Exists(devicePort)); i++)
            {
                Thread.Sleep(20);
            }
            Device = new SerialPort(devicePort, baudRate, Parity.None, 8, StopBits.One);
            Device.ReadTimeout = 3000;
            Device.Open();
        }

        public string ProgramPort { get; private set; }

        public SerialPort Device { get; private set; }

        /// <summary>
        /// The next count bytes the program sent.
        /// </summary>
        public byte[] Read(int count)
        {
            byte[] data = new byte[count];
            for (int read = 0; read < count;)
            {
                // SerialPort.Read can return fewer bytes than asked for, so the loop keeps reading
                // until count have arrived; with the 3000 ms read timeout, a program that stays
                // silent ends the read with a TimeoutException.
                read += Device.Read(data, read, count - read);
            }
            return data;
        }

        public string ReadText(int count, Encoding encoding)
        {
            return encoding.GetString(Read(count));
        }

        public void Dispose()
        {
            Device.Close();
            socat.Kill();
            socat.WaitForExit();
        }
    }
}
