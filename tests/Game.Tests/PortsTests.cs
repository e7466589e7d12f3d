/*
 * Runs the serial device program in a fresh temp folder, points PortsTest at the same folder, and
 * checks both sides of the exchange. The device's standard output shows the frames it received,
 * and the captured console shows the scene's log lines.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The serial-port test scene against the device stand-in (stubs/SerialDevice), started in a folder
// of its own where it links COM1, the name PortsTest opens.
public class PortsTests
{
    [Fact]
    public void PortsTestOpensCom1SendsItsSixFramesASecondApartAndLogsTheDevicesReplies()
    {
        string folder = Path.Combine(Path.GetTempPath(), "PortsTests-" + Guid.NewGuid());
        Directory.CreateDirectory(folder);
        var device = Process.Start(new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "SerialDevice.dll"))
        {
            WorkingDirectory = folder,
            RedirectStandardOutput = true,
        });
        string working = Environment.CurrentDirectory;
        TextWriter console = Console.Out;
        var log = new StringWriter();
        try
        {
            // The COM1 file shows the device is ready. Only after that does the working directory
            // switch, so PortsTest finds the file.
            Assert.True(SpinWait(() => File.Exists(Path.Combine(folder, "COM1"))));
            Environment.CurrentDirectory = folder;
            FrameLoop.Reset();
            // The synchronized writer lets the log take writes from any thread.
            Console.SetOut(TextWriter.Synchronized(log));
            new GameObject("PortsTest").AddComponent<PortsTest>();
            // 7.5 s covers six frames a second apart.
            FrameLoop.Run(7.5f);
            // Quitting and stepping once more lets the scene write its exit line.
            Application.Quit();
            FrameLoop.Step();
        }
        finally
        {
            Console.SetOut(console);
            Environment.CurrentDirectory = working;
            FrameLoop.Reset();
            device.Kill();
        }
        string[] frames = { "01 06 60 40 00 0F D6 1A", "01 06 60 60 00 06 17 D6", "01 06 60 98 00 01 D7 E5",
                            "01 06 60 9A 00 28 B7 FB", "01 10 60 99 00 02 04 00 00 00 14 92 A4", "01 06 60 40 00 1F D7 D6" };
        // The six frames must arrive exactly and in this order.
        Assert.Equal(frames.Select(f => "received: " + f), device.StandardOutput.ReadToEnd().Split('\n').Where(l => l.StartsWith("received")));
        foreach (string frame in frames)
            Assert.Contains("[Log] 网关读取数据：OK " + frame, log.ToString());
        Assert.Contains("[Log] 退出！", log.ToString());
    }

    /// <summary>
    /// This checks at most 100 times, 100 ms apart (about 10 s), then takes one last reading.
    /// </summary>
    static bool SpinWait(Func<bool> condition)
    {
        for (int i = 0; i < 100 && !condition(); i++) System.Threading.Thread.Sleep(100);
        return condition();
    }
}
