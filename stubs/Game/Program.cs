// Stand-in for the game on the PC, not the real game: it listens on UDP 8051, prints each control
// frame that differs from the last, and answers every frame to its sender with a gauges frame of
// its current values, which typed `FIELD VALUE` lines change (`speed -50` means offline).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;

static class Game
{
    static void Main()
    {
        var gauges = new UDPIntercon.FrameGauges();
        FieldInfo[] gaugeFields = typeof(UDPIntercon.FrameGauges).GetFields(), controlFields = typeof(UDPIntercon.FrameControl).GetFields();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] a = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                FieldInfo field = a.Length == 2 ? gaugeFields.FirstOrDefault(f => f.Name == a[0]) : null;
                if (field != null && float.TryParse(a[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
                    lock (gauges) field.SetValue(gauges, value);
                else
                    Console.WriteLine("Type FIELD VALUE, FIELD one of: " + string.Join(" ", gaugeFields.Select(f => f.Name)));
            }
        }) { IsBackground = true }.Start();

        var socket = new UdpClient(8051);
        var control = new UDPIntercon.FrameControl();
        var ms = new MemoryStream();
        string last = null;
        Console.WriteLine("Game stand-in: listening on UDP 8051");
        while (true)
        {
            var from = new IPEndPoint(IPAddress.Any, 0);
            byte[] bytes = socket.Receive(ref from);
            if (bytes.Length < 44) continue;
            UDPIntercon.DeserializeControlFrame(ref bytes, ref control, 0);
            // The fields that are not zero or false, as name=value.
            string text = string.Join(" ", controlFields
                .Select(f => (f.Name, Value: f.GetValue(control)))
                .Where(f => !(f.Value is float v && v == 0) && !(f.Value is bool b && !b))
                .Select(f => f.Name + "=" + (f.Value is float v ? v.ToString("0.###", CultureInfo.InvariantCulture) : "on")));
            if (text != last) Console.WriteLine(from + " control: " + (text == "" ? "(all zero)" : text));
            last = text;
            lock (gauges) UDPIntercon.SerializeGaugesFrame(ref gauges, ref ms);
            socket.Send(ms.ToArray(), (int)ms.Length, from);
        }
    }
}
