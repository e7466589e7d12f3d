/*
 * Drives hardware over a serial link. On Awake it opens COM1 at 57600 baud, starts a background
 * thread that logs each line read from the port, and queues a timed series of fixed command
 * frames. Every send method turns a space-separated hex string into bytes with
 * HexStringToByteArray and writes them to gatewayPort. The mode methods write one frame, wait one
 * second in a coroutine and write a second frame; three of them also schedule Send_Home 360
 * seconds later. Writes and timers run on Unity's main thread and reads on the worker thread; the
 * port is closed on quit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;
using UnityEngine;

public class PortsTest : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; Send_Home goes through it to reach send_01.
    /// </summary>
    public static PortsTest Instance;

    private SerialPort gatewayPort;  //网关
    private SerialPort coorPort;     //协调器

    /// <summary>
    /// Runs ReceivePortThread2 for the lifetime of the application.
    /// </summary>
    public Thread tgateway;
    public Thread tcoor;

    private void Awake()
    {
        Instance = this;
        GateWayOpen();
    }

    void GateWayOpen()
    {
        gatewayPort = new SerialPort("COM1", 57600);
        // With a 500 ms timeout, ReadLine throws when no full line arrives in time; the reader
        // loop swallows that and tries again.
        gatewayPort.ReadTimeout = 500;
        // If the port is missing or busy, Open throws, so Awake stops here and no reader thread or
        // command sequence starts.
        gatewayPort.Open();
        Debug.Log("网关串口打开成功");
        tgateway = new Thread(new ThreadStart(ReceivePortThread2));
        // As a background thread it does not keep the process alive when the application exits.
        tgateway.IsBackground = true;
        tgateway.Start();
        // The command sequence starts only after the reader thread is running, so replies to the
        // first frame are logged.
        Send_Com();
    }

    public void Send_Com()
    {
        StartCoroutine(wait(1));
    }

 
    /// <summary>
    /// Six frames, each preceded by a wait of s seconds, so with s = 1 the last frame goes out
    /// about 6 seconds after the call.
    /// </summary>
    IEnumerator wait(float s)
    {
        yield return new WaitForSeconds(s);
        //01 06 60 40 00 0F D6 1A
        send_01();
        yield return new WaitForSeconds(s);
        //01  06  60  60  00  06  17  D6
        send_02();
        yield return new WaitForSeconds(s);
        //01  06  60  98  00  01  D7  E5
        send_03();
        yield return new WaitForSeconds(s);
        //01  06  60  9A  00  28  B7  FB
        send_04();
        yield return new WaitForSeconds(s);

        //01 10 60 99 00 02 04 00 00 00 14 92 A4
        send_05();

        yield return new WaitForSeconds(s);

        send_06();
    }

    public void Send_Home()
    {
        // Starts the timed sequence and also writes send_01's frame at once, so that frame is sent
        // twice: now and again after the first one-second wait.
        Send_Com();
        Instance.send_01();
    }

    public  void Send(string str)
    {
        // Accepts any string in the HexStringToByteArray format, spaces allowed.
        Debug.Log("给机器发送:"+ str);
        byte[] hexstr = HexStringToByteArray(str);
        gatewayPort.Write(hexstr, 0, hexstr.Length);
    }
    public void send_01()
    {
        Debug.Log("01 06 60 40 00 0F D6 1A");
        byte[] hexstr = HexStringToByteArray("01 06 60 40 00 0F D6 1A");
        gatewayPort.Write(hexstr, 0, hexstr.Length);

    }
    public void send_02()
    {
        Debug.Log("01 06 60 60 00 06 17 D6");
        byte[] hexstr = HexStringToByteArray("01 06 60 60 00 06 17 D6");
        gatewayPort.Write(hexstr, 0, hexstr.Length);
    }
    public void send_03()
    {
        //给机器发送：010660980001D7E5

        Debug.Log("01 06 60 98 00 01 D7 E5");
        byte[] hexstr = HexStringToByteArray("01 06 60 98 00 01 D7 E5");

        gatewayPort.Write(hexstr, 0, hexstr.Length);
    }
    public void send_04()
    {
        Debug.Log("01 06 60 9A 00 28 B7 FB");
        byte[] hexstr = HexStringToByteArray("01 06 60 9A 00 28 B7 FB");
        gatewayPort.Write(hexstr, 0, hexstr.Length);
    }
    public void send_05()
    {
        Debug.Log("01 10 60 99 00 02 04 00 00 00 14 92 A4");
        byte[] hexstr = HexStringToByteArray("01 10 60 99 00 02 04 00 00 00 14 92 A4");
        gatewayPort.Write(hexstr, 0, hexstr.Length);
    }


    public void send_06()
    {
        //给机器发送：01066040001FD7D6
        Debug.Log("01 06 60 40 00 1F D7 D6");
        byte[] hexstr = HexStringToByteArray("01 06 60 40 00 1F D7 D6");
        gatewayPort.Write(hexstr, 0, hexstr.Length);
    }
    private void CoorOpen()
    {
    }

    private void ReceivePortThread1()
    {
        while (true)
        {
            System.Threading.Thread.Sleep(1);
            if (coorPort == null)
                continue;

            if (coorPort.IsOpen)
            {
                try
                {
                    string str = coorPort.ReadLine();
                }
                catch
                {
                }
            }
        }
    }
    /// <summary>
    /// 接受网关输出
    /// </summary>
    private void ReceivePortThread2()
    {
        // Polls every 1 ms; the null and IsOpen checks let the loop idle until the port exists and
        // is open.
        while (true)
        {
            System.Threading.Thread.Sleep(1);
            if (gatewayPort == null)
                continue;
            if (gatewayPort.IsOpen)
            {
                try
                {
                    // ReadLine blocks up to ReadTimeout until the port's NewLine sequence arrives;
                    // the text read is only logged.
                    string str = gatewayPort.ReadLine();
                    Debug.Log("网关读取数据：" + str);
                }
                catch
                {
                }
            }
        }
    }


    /// <summary>
    /// Spaces are removed first, so "01 06" becomes "0106" and then the bytes {0x01, 0x06}; an odd
    /// count of remaining digits makes the last Substring throw.
    /// </summary>
    public static byte[] HexStringToByteArray(string s)
    {
        //hex string to bytes string
        s = s.Replace(" ", "");
        // Each byte takes two hex digits, so the buffer is half the stripped length.
        byte[] buffer = new byte[s.Length / 2];
        for (int i = 0; i < s.Length; i += 2)
        {
            // Base-16 parsing accepts upper- or lower-case digits and throws FormatException on
            // any other character.
            buffer[i / 2] = (byte)Convert.ToByte(s.Substring(i, 2), 16);
        }
        return buffer;

    }

    /// <summary>
    ///回家
    /// </summary>
    public void Send_Zero()
    {
        // Writes the first frame immediately and the second one second later.
        StartCoroutine(Wait_Time_Zero(1));
    }       
    public void Send_Zero_Zero()
    {
        byte[] hexstr = HexStringToByteArray("01 10 60 40 00 09 12 00 0F 00 01 00 00 00 14 00 1E 00 14 00 00 FF FF EC 78 48 16");
        gatewayPort.Write(hexstr, 0, hexstr.Length);
    }
    public void Send_Zero_Zero_Zero()
    {
        byte[] hexstr = HexStringToByteArray("01 06 60 40 00 1F D7 D6");
        gatewayPort.Write(hexstr, 0, hexstr.Length);
    }

    /// <summary>
    /// 自动
    /// </summary>
    public void Send_One()
    {
        // Writes the two frames, then Invoke schedules Send_Home by name 360 seconds later, which
        // reruns the startup sequence and resends send_01's frame.
        StartCoroutine(Wait_Time_One(1));
        Invoke("Send_Home", 360);
    }
    public void Send_One_One()
    {
        byte[] hexstr = HexStringToByteArray("01 10 60 40 00 09 12 00 0F 00 01 00 00 00 14 00 1E 00 14 00 00 FF FE 1B A0 5F BC");
        gatewayPort.Write(hexstr, 0, hexstr.Length);
    }
    public void Send_One_One_One()
    {
        byte[] hexstr = HexStringToByteArray("01 06 60 40 00 1F D7 D6");
        gatewayPort.Write(hexstr, 0, hexstr.Length);
    }
    /// <summary>
    /// 吸尘模式
    /// </summary>
    public void Send_Two()
    {
        // Same timing as Send_One: two frames one second apart, then Send_Home after 360 seconds.
        StartCoroutine(Wait_Time_Two(1));
        Invoke("Send_Home", 360);
    }
    public void Send_Two_Two()
    {
        //给机器发送：0110604000091200 0F00010000001400 1E00140000FFFB7FA864BB
        byte[] hexstr = HexStringToByteArray("01 10 60 40 00 09 12 00 0F 00 01 00 00 00 14 00 1E 00 14 00 00 FF FB 7F A8 64 BB");
        gatewayPort.Write(hexstr, 0, hexstr.Length);
    }
    public void Send_Two_Two_Two()
    {
        byte[] hexstr = HexStringToByteArray("01 06 60 40 00 1F D7 D6");
        gatewayPort.Write(hexstr, 0, hexstr.Length);
    }
    /// <summary>
    ///拖地模式自动
    /// </summary>
    public void Send_Three()
    {
        // Same timing as Send_One: two frames one second apart, then Send_Home after 360 seconds.
        StartCoroutine(Wait_Time_Three(1));
        Invoke("Send_Home", 360);
    }
    public void Send_Three_Three()
    {
        //给机器发送：0110604000091200 0F00010000001400 1E00140000FFF810C0B8A5
        byte[] hexstr = HexStringToByteArray("01 10 60 40 00 09 12 00 0F 00 01 00 00 00 14 00 1E 00 14 00 00 FF F8 10 C0 B8 A5");
        gatewayPort.Write(hexstr, 0, hexstr.Length);
    }
    public void Send_Three_Three_Three()
    {
        byte[] hexstr = HexStringToByteArray("01 06 60 40 00 1F D7 D6");
        gatewayPort.Write(hexstr, 0, hexstr.Length);
    }
    /// <summary>
    /// All four Wait_Time coroutines share one shape: first frame, wait s seconds, second frame.
    /// Their second frames are the same bytes as send_06.
    /// </summary>
    IEnumerator Wait_Time_Zero(float s)
    {
        Send_Zero_Zero();
        yield return new WaitForSeconds(s);
        Send_Zero_Zero_Zero();

    }
    IEnumerator Wait_Time_One(float s)
    {
        Send_One_One();
        yield return new WaitForSeconds(s);
        Send_One_One_One();

    }
    IEnumerator Wait_Time_Two(float s)
    {
        Send_Two_Two();
        yield return new WaitForSeconds(s);
        Send_Two_Two_Two();

    }
    IEnumerator Wait_Time_Three(float s)
    {
        Send_Three_Three();
        yield return new WaitForSeconds(s);
        Send_Three_Three_Three();

    }

    /// <summary>
    /// 网关，查询清洁机器
    /// </summary>
    public void OnGateWay1AAAA()
    {
        // The three OnGateWay methods write fixed 12-byte frames that share their first seven
        // bytes; the log text alone does not tell BBBB and CCCC apart.
        Debug.Log("111111");
        byte[] hexstr = HexStringToByteArray("04 0C 02 20 00 04 00 9A 20 3E BC E9");
        gatewayPort.Write(hexstr, 0, hexstr.Length);
    }
    public void OnGateWay1BBBB()
    {
        Debug.Log("22222");
        byte[] hexstr = HexStringToByteArray("04 0C 02 20 00 04 00 3A F3 47 AF F0");
        gatewayPort.Write(hexstr, 0, hexstr.Length);
    }
    public void OnGateWay1CCCC()
    {
        Debug.Log("22222");
        byte[] hexstr = HexStringToByteArray("04 0C 02 20 00 04 00 9A E7 DA BC CA");
        gatewayPort.Write(hexstr, 0, hexstr.Length);
    }

    public void OnCoor()
    {
        // Unsent output is discarded before the write; WriteLine appends the port's NewLine to the
        // text.
        coorPort.DiscardOutBuffer();
        coorPort.WriteLine("00FFFF");
    }
    /// <summary>
    /// 退出
    /// </summary>
    private void OnApplicationQuit()
    {
        Debug.Log("退出！");
        // After Close, IsOpen is false, so the reader thread only idles until the process ends.
        gatewayPort.Close();
    }
}
