// The serial-port test scene (not part of the game's flow): its two objects, PortsTest (opens COM1
// in Awake, sends six frames a second apart, logs the replies its reader thread reads) and
// Time_Testime_Test with the Text it counts down in (at zero it sends PortsTest's Send_Zero
// frames), then the frame loop for SECONDS (default 33), printing the countdown's text each second.
//   dotnet run --project ports [SECONDS]      (the device stand-in must be running first)
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    static void Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 33f;
        new GameObject("PortsTest").AddComponent<PortsTest>();
        var countdown = new GameObject("Time").AddComponent<Time_Testime_Test>();
        countdown.TimeText = new GameObject("TimeText").AddComponent<Text>();
        for (int i = 0; i < seconds; i++)
        {
            FrameLoop.Run(1f);
            Console.WriteLine("TimeText: " + countdown.TimeText.text);
        }
        Application.Quit();
        FrameLoop.Step();
    }
}
