/*
 * Checks the byte layout of both UDP frames and that each reads back through its deserializer.
 * Parallel runs are turned off for the whole assembly; the scene tests share the static Engine and
 * PlayerPrefs and each binds port 8051, so they could not overlap.
 */
using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class WireFormatTests
{
    [Fact]
    public void ControlFrameIsWrittenAtItsOffsetsAndReadBack()
    {
        var fr = new UDPIntercon.FrameControl
        {
            brakeInput = 0.1f, airbrakeInput = 0.2f, throttleStick = 0.3f, steering = -0.4f,
            uberAfterburner = 0.5f, boosterInput = 0.6f, handbrakeInput = 0.7f, disarmCPU = 0.8f,
            fire = true, uber = true, cpu = true, respawn = true, cam1 = true, pause = true,
        };
        var ms = new MemoryStream();
        UDPIntercon.SerializeControlFrame(ref fr, ref ms);
        byte[] bytes = ms.ToArray();

        // 8 four-byte floats then 12 one-byte bools: 32 + 12 = 44 bytes.
        Assert.Equal(44, bytes.Length);
        float[] floats = { 0.1f, 0.2f, 0.3f, -0.4f, 0.5f, 0.6f, 0.7f, 0.8f };
        for (int i = 0; i < 8; i++) Assert.Equal(floats[i], BitConverter.ToSingle(bytes, 4 * i));
        // The bools sit at 32 to 43 in the order read back below, fire first and lookback last,
        // true as 1 and false as 0; the alternating pattern pins each field to its slot.
        Assert.Equal(new byte[] { 1, 0, 1, 0, 1, 0, 1, 0, 1, 0, 1, 0 }, new ArraySegment<byte>(bytes, 32, 12));

        var back = new UDPIntercon.FrameControl();
        UDPIntercon.DeserializeControlFrame(ref bytes, ref back, 0);
        Assert.Equal(new object[] { 0.1f, 0.2f, 0.3f, -0.4f, 0.5f, 0.6f, 0.7f, 0.8f, true, false, true, false, true, false, true, false, true, false, true, false },
            new object[] { back.brakeInput, back.airbrakeInput, back.throttleStick, back.steering, back.uberAfterburner, back.boosterInput, back.handbrakeInput, back.disarmCPU,
                back.fire, back.eject, back.uber, back.chute, back.cpu, back.mfd, back.respawn, back.restart, back.cam1, back.cam2, back.pause, back.lookback });
    }

    [Fact]
    public void GaugesFrameIsWrittenAtItsOffsetsAndReadBackFromAnOffset()
    {
        var fr = new UDPIntercon.FrameGauges
        {
            speed = 1, throttle1 = 2, throttle2 = 3, thrust1 = 4, thrust2 = 5, tireFL = 6, tireFR = 7,
            tireRL = 8, tireRR = 9, brakeFL = 10, brakeFR = 11, brakeRL = 12, brakeRR = 13,
        };
        var ms = new MemoryStream();
        UDPIntercon.SerializeGaugesFrame(ref fr, ref ms);
        // 13 floats of 4 bytes, 52 in all, each at 4 × its place in field order.
        Assert.Equal(52, ms.Length);
        for (int i = 0; i < 13; i++) Assert.Equal(i + 1, BitConverter.ToSingle(ms.ToArray(), 4 * i));

        // Read from a buffer that holds the frame after 3 other bytes.
        byte[] bytes = new byte[55];
        ms.ToArray().CopyTo(bytes, 3);
        var back = new UDPIntercon.FrameGauges();
        // The last argument is where the frame starts, so 3 skips the leading bytes.
        UDPIntercon.DeserializeGaugesFrame(ref bytes, ref back, 3);
        Assert.Equal(new float[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13 },
            new[] { back.speed, back.throttle1, back.throttle2, back.thrust1, back.thrust2, back.tireFL, back.tireFR,
                back.tireRL, back.tireRR, back.brakeFL, back.brakeFR, back.brakeRL, back.brakeRR });
    }
}
