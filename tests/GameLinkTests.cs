/*
 * Feeds gauges frames from the test's socket to port 8052 and checks the labels, the speed arrow
 * and how often control frames come back.
 */
using System.IO;
using System.Net;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameLinkTests : ControllerTest
{
    void SendGauges(UDPIntercon.FrameGauges gauges)
    {
        var ms = new MemoryStream();
        UDPIntercon.SerializeGaugesFrame(ref gauges, ref ms);
        game.Send(ms.ToArray(), (int)ms.Length, new IPEndPoint(IPAddress.Loopback, 8052));
    }

    /// <summary>Steps frames while the receive thread takes the gauges, until the speed arrow shows them.</summary>
    static void AwaitSpeedArrow(float angle)
    {
        for (int i = 0; i < 200 && Engine.Find("SpeedArrow").transform.rotation.eulerAngles.z != angle; i++)
        {
            Thread.Sleep(5);
            Step(1 / 60f);
        }
        Assert.Equal(angle, Engine.Find("SpeedArrow").transform.rotation.eulerAngles.z);
    }

    [Fact]
    public void GaugesDriveTheLabelsAndTheLinkSendsEveryFixedStepUntilOffline()
    {
        Assert.InRange(FramesIn(1, out _), 1, 2);

        SendGauges(new UDPIntercon.FrameGauges { speed = 0.75f, thrust1 = 0.5f, thrust2 = 1.5f, tireFL = 0.25f, brakeRR = 0.9f });
        // Speed 0.75 turns the arrow to -(135 - 90) = -45, and a thrust2 of 1.5 is shown capped at
        // 100.0%.
        AwaitSpeedArrow(-(180 * 0.75f - 90));
        Assert.Equal("50.0%", TextOf("E1Label"));
        Assert.Equal("100.0%", TextOf("E2Label"));
        Assert.Equal("25.0", TextOf("TireFLLabel"));
        Assert.Equal("90.0", TextOf("BrakeRRLabel"));
        Assert.Equal(0.25f, Engine.Find("TireFL").GetComponent<Image>().color.a);
        // With gauges arriving, one frame goes each fixed step, about 50 a second, against the 1
        // to 2 hello frames before.
        Assert.InRange(FramesIn(1, out _), 49, 51);

        SendGauges(new UDPIntercon.FrameGauges { speed = -50 });
        // A speed of -50 is taken as 0, giving -(0 - 90) = 90.
        AwaitSpeedArrow(90);
        Assert.InRange(FramesIn(1, out _), 1, 2);
    }
}
