using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Controller scene as the example builds it, with a UDP socket of the test's own on
/// 127.0.0.1:8051 in the game's place.
/// </summary>
public abstract class ControllerTest : SceneTest, IDisposable
{
    protected readonly UdpClient game = new UdpClient(new IPEndPoint(IPAddress.Loopback, 8051));

    protected ControllerTest()
    {
        Load("Controller");
        Step(2);
    }

    public void Dispose() => game.Close();

    /// <summary>Reads the frames that have arrived (waiting up to 1 s for one) and counts them.</summary>
    protected int Drain(ref UDPIntercon.FrameControl frame, bool wait = true)
    {
        int count = 0;
        var from = new IPEndPoint(IPAddress.Any, 0);
        for (int i = 0; wait && i < 100 && game.Available == 0; i++) Thread.Sleep(10);
        while (game.Available > 0)
        {
            byte[] bytes = game.Receive(ref from);
            UDPIntercon.DeserializeControlFrame(ref bytes, ref frame, 0);
            count++;
        }
        return count;
    }

    /// <summary>How many control frames are sent in the next seconds; frame ends as the last of them.</summary>
    protected int FramesIn(float seconds, out UDPIntercon.FrameControl frame)
    {
        frame = new UDPIntercon.FrameControl();
        Drain(ref frame, false);
        Step(seconds);
        return Drain(ref frame);
    }

    /// <summary>The last control frame sent in the next 0.5 s, the hello frames' period.</summary>
    protected UDPIntercon.FrameControl NextFrame()
    {
        FramesIn(0.5f, out UDPIntercon.FrameControl frame);
        return frame;
    }

    protected static float Alpha(string name) => Engine.Find(name).GetComponent<Caution>().label.color.a;
}
