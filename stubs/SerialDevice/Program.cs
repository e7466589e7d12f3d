// Stands in for the machine that PortsTest drives over its serial port (not a game or Unity file):
// a device on a pseudo-terminal. It opens a pty, links its slave end under the name the code opens
// (COM1 in the working directory: on Linux, System.IO.Ports opens the port name as a path), prints
// each frame it receives in hex, and answers each with a line, "OK" and the frame in hex, as a
// device acknowledges a command. Runs until it is stopped.
//   dotnet run --project stubs/SerialDevice [NAME]      (NAME defaults to COM1)
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

static class Program
{
    const int O_RDWR = 2, O_NOCTTY = 0x100, EIO = 5, TCSANOW = 0;

    [DllImport("libc", SetLastError = true)] static extern int posix_openpt(int flags);
    [DllImport("libc", SetLastError = true)] static extern int grantpt(int fd);
    [DllImport("libc", SetLastError = true)] static extern int unlockpt(int fd);
    [DllImport("libc")] static extern IntPtr ptsname(int fd);
    [DllImport("libc", SetLastError = true)] static extern int open(string path, int flags);
    [DllImport("libc", SetLastError = true)] static extern int tcgetattr(int fd, byte[] termios);
    [DllImport("libc", SetLastError = true)] static extern int tcsetattr(int fd, int when, byte[] termios);
    [DllImport("libc")] static extern void cfmakeraw(byte[] termios);
    [DllImport("libc", SetLastError = true)] static extern unsafe IntPtr read(int fd, byte* buffer, IntPtr count);
    [DllImport("libc", SetLastError = true)] static extern unsafe IntPtr write(int fd, byte* buffer, IntPtr count);
    [DllImport("libc", SetLastError = true)] static extern int poll(ref PollFd fds, uint count, int timeout);

    [StructLayout(LayoutKind.Sequential)]
    struct PollFd { public int fd; public short events, revents; }

    static int Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        string name = Path.GetFullPath(args.Length > 0 ? args[0] : "COM1");
        int master = posix_openpt(O_RDWR | O_NOCTTY);
        if (master < 0 || grantpt(master) != 0 || unlockpt(master) != 0)
        {
            Console.Error.WriteLine("no pseudo-terminal: errno " + Marshal.GetLastWin32Error());
            return 1;
        }
        string slave = Marshal.PtrToStringAnsi(ptsname(master));
        // The device keeps the slave end open itself, raw, so the pty stays up while the program
        // that uses the port opens and closes it.
        int keep = open(slave, O_RDWR | O_NOCTTY);
        var termios = new byte[256];
        tcgetattr(keep, termios);
        cfmakeraw(termios);
        tcsetattr(keep, TCSANOW, termios);
        File.Delete(name);
        File.CreateSymbolicLink(name, slave);
        Console.WriteLine($"device on {slave}, linked as {name}");
        Console.CancelKeyPress += (s, e) => File.Delete(name);
        AppDomain.CurrentDomain.ProcessExit += (s, e) => File.Delete(name);

        var frame = new MemoryStream();
        var buffer = new byte[256];
        while (true)
        {
            // A frame is the bytes that arrive together: it ends when 50 ms pass without more.
            var pfd = new PollFd { fd = master, events = 1 };
            int ready = poll(ref pfd, 1, frame.Length == 0 ? -1 : 50);
            if (ready > 0)
            {
                int n = Read(master, buffer);
                if (n > 0)
                {
                    frame.Write(buffer, 0, n);
                    continue;
                }
                Thread.Sleep(50);
                continue;
            }
            if (frame.Length == 0) continue;
            string hex = BitConverter.ToString(frame.ToArray()).Replace('-', ' ');
            frame.SetLength(0);
            Console.WriteLine("received: " + hex);
            Write(master, Encoding.ASCII.GetBytes("OK " + hex + "\n"));
        }
    }

    static unsafe int Read(int fd, byte[] buffer)
    {
        fixed (byte* p = buffer) return (int)read(fd, p, (IntPtr)buffer.Length);
    }

    static unsafe void Write(int fd, byte[] data)
    {
        fixed (byte* p = data) write(fd, p, (IntPtr)data.Length);
    }
}
