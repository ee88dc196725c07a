/*
 * Defines two frame records, control inputs and gauge readings, and converts each one to and from
 * a fixed byte layout. Serialize writes the fields in declaration order from the start of a
 * caller's MemoryStream, and Deserialize reads the same order from a byte array at a given offset,
 * so each writer and reader must keep the same field order. The control frame is 44 bytes, eight
 * floats followed by twelve one-byte flags; the gauges frame is 52 bytes of thirteen floats. Byte
 * order is the machine's, as BitConverter uses it.
 */
using UnityEngine;
using System.IO;

public class UDPIntercon : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	/// <summary>
	/// The analog inputs fill bytes 0 to 31 and the flags fill bytes 32 to 43, so adding a field
	/// means updating both the serializer and the deserializer.
	/// </summary>
	public class FrameControl {
		public float brakeInput;
		public float airbrakeInput;
		public float throttleStick;
		public float steering;
		public float uberAfterburner;
		public float boosterInput;
		public float handbrakeInput;
		public float disarmCPU;
		public bool fire;
		public bool eject;
		public bool uber;
		public bool chute;
		public bool cpu;
		public bool mfd;
		public bool respawn;
		public bool restart;
		public bool cam1;
		public bool cam2;
		public bool pause;
		public bool lookback;
	};
	
	/// <summary>
	/// Thirteen four-byte floats, so the last field, brakeRR, sits at offset 48.
	/// </summary>
	public class FrameGauges {
		public float speed;
		public float throttle1;
		public float throttle2;
		public float thrust1;
		public float thrust2;
		public float tireFL;
		public float tireFR;
		public float tireRL;
		public float tireRR;
		public float brakeFL;
		public float brakeFR;
		public float brakeRL;
		public float brakeRR;
	};
	
	public static void SerializeControlFrame (ref FrameControl fr, ref MemoryStream ms)
	{
		// Rewinds so each call overwrites the frame at position 0 instead of appending; the
		// stream's length is not cut, and the position ends at 44.
		ms.Seek (0, SeekOrigin.Begin);
		ms.Write (System.BitConverter.GetBytes (fr.brakeInput), 0, 4);
		ms.Write (System.BitConverter.GetBytes (fr.airbrakeInput), 0, 4);
		ms.Write (System.BitConverter.GetBytes (fr.throttleStick), 0, 4);
		ms.Write (System.BitConverter.GetBytes (fr.steering), 0, 4);
		ms.Write (System.BitConverter.GetBytes (fr.uberAfterburner), 0, 4);
		ms.Write (System.BitConverter.GetBytes (fr.boosterInput), 0, 4);
		ms.Write (System.BitConverter.GetBytes (fr.handbrakeInput), 0, 4);
		ms.Write (System.BitConverter.GetBytes (fr.disarmCPU), 0, 4);
		// GetBytes of a bool returns one byte, 1 for true and 0 for false.
		ms.Write (System.BitConverter.GetBytes (fr.fire), 0, 1);
		ms.Write (System.BitConverter.GetBytes (fr.eject), 0, 1);
		ms.Write (System.BitConverter.GetBytes (fr.uber), 0, 1);
		ms.Write (System.BitConverter.GetBytes (fr.chute), 0, 1);
		ms.Write (System.BitConverter.GetBytes (fr.cpu), 0, 1);
		ms.Write (System.BitConverter.GetBytes (fr.mfd), 0, 1);
		ms.Write (System.BitConverter.GetBytes (fr.respawn), 0, 1);
		ms.Write (System.BitConverter.GetBytes (fr.restart), 0, 1);
		ms.Write (System.BitConverter.GetBytes (fr.cam1), 0, 1);
		ms.Write (System.BitConverter.GetBytes (fr.cam2), 0, 1);
		ms.Write (System.BitConverter.GetBytes (fr.pause), 0, 1);
		ms.Write (System.BitConverter.GetBytes (fr.lookback), 0, 1);
	}
	
	/// <summary>
	/// Reads 44 bytes from offset. BitConverter throws when fewer than 4 bytes remain for a float
	/// or none remain for a flag, so a short array fails partway, with the earlier fields already
	/// set.
	/// </summary>
	public static void DeserializeControlFrame (ref byte[] bytes, ref FrameControl fr, int offset)
	{
		fr.brakeInput = System.BitConverter.ToSingle(bytes, offset);
		fr.airbrakeInput = System.BitConverter.ToSingle(bytes, offset + 4);
		fr.throttleStick = System.BitConverter.ToSingle(bytes, offset + 8);
		fr.steering = System.BitConverter.ToSingle(bytes, offset + 12);
		fr.uberAfterburner = System.BitConverter.ToSingle(bytes, offset + 16);
		fr.boosterInput = System.BitConverter.ToSingle(bytes, offset + 20);
		fr.handbrakeInput = System.BitConverter.ToSingle(bytes, offset + 24);
		fr.disarmCPU = System.BitConverter.ToSingle(bytes, offset + 28);
		// Any nonzero byte reads as true, not just 1.
		fr.fire = System.BitConverter.ToBoolean(bytes, offset + 32);
		fr.eject = System.BitConverter.ToBoolean(bytes, offset + 33);
		fr.uber = System.BitConverter.ToBoolean(bytes, offset + 34);
		fr.chute = System.BitConverter.ToBoolean(bytes, offset + 35);
		fr.cpu = System.BitConverter.ToBoolean(bytes, offset + 36);
		fr.mfd = System.BitConverter.ToBoolean(bytes, offset + 37);
		fr.respawn = System.BitConverter.ToBoolean(bytes, offset + 38);
		fr.restart = System.BitConverter.ToBoolean(bytes, offset + 39);
		fr.cam1 = System.BitConverter.ToBoolean(bytes, offset + 40);
		fr.cam2 = System.BitConverter.ToBoolean(bytes, offset + 41);
		fr.pause = System.BitConverter.ToBoolean(bytes, offset + 42);
		fr.lookback = System.BitConverter.ToBoolean(bytes, offset + 43);
	}
	
	public static void SerializeGaugesFrame (ref FrameGauges fr, ref MemoryStream ms)
	{
		// Uses the same rewind-and-overwrite as the control frame; the position ends at 52.
		ms.Seek (0, SeekOrigin.Begin);
		ms.Write (System.BitConverter.GetBytes (fr.speed), 0, 4);
		ms.Write (System.BitConverter.GetBytes (fr.throttle1), 0, 4);
		ms.Write (System.BitConverter.GetBytes (fr.throttle2), 0, 4);
		ms.Write (System.BitConverter.GetBytes (fr.thrust1), 0, 4);
		ms.Write (System.BitConverter.GetBytes (fr.thrust2), 0, 4);
		ms.Write (System.BitConverter.GetBytes (fr.tireFL), 0, 4);
		ms.Write (System.BitConverter.GetBytes (fr.tireFR), 0, 4);
		ms.Write (System.BitConverter.GetBytes (fr.tireRL), 0, 4);
		ms.Write (System.BitConverter.GetBytes (fr.tireRR), 0, 4);
		ms.Write (System.BitConverter.GetBytes (fr.brakeFL), 0, 4);
		ms.Write (System.BitConverter.GetBytes (fr.brakeFR), 0, 4);
		ms.Write (System.BitConverter.GetBytes (fr.brakeRL), 0, 4);
		ms.Write (System.BitConverter.GetBytes (fr.brakeRR), 0, 4);
	}
	
	/// <summary>
	/// Needs 52 bytes from offset; for example, offset 8 reads brakeRR from bytes 56 to 59.
	/// </summary>
	public static void DeserializeGaugesFrame (ref byte[] bytes, ref FrameGauges fr, int offset)
	{
		fr.speed = System.BitConverter.ToSingle(bytes, offset);
		fr.throttle1 = System.BitConverter.ToSingle(bytes, offset + 4);
		fr.throttle2 = System.BitConverter.ToSingle(bytes, offset + 8);
		fr.thrust1 = System.BitConverter.ToSingle(bytes, offset + 12);
		fr.thrust2 = System.BitConverter.ToSingle(bytes, offset + 16);
		fr.tireFL = System.BitConverter.ToSingle(bytes, offset + 20);
		fr.tireFR = System.BitConverter.ToSingle(bytes, offset + 24);
		fr.tireRL = System.BitConverter.ToSingle(bytes, offset + 28);
		fr.tireRR = System.BitConverter.ToSingle(bytes, offset + 32);
		fr.brakeFL = System.BitConverter.ToSingle(bytes, offset + 36);
		fr.brakeFR = System.BitConverter.ToSingle(bytes, offset + 40);
		fr.brakeRL = System.BitConverter.ToSingle(bytes, offset + 44);
		fr.brakeRR = System.BitConverter.ToSingle(bytes, offset + 48);
	}
}
