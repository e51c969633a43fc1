/*
 * Tests drive LedController against the in-memory WMI objects and read back the BufferBytes
 * property of the held RW_GMWMI objects to check what was written. Held is static and shared by
 * every test, so tests that replace or remove a list restore it in finally.
 */
using System.Collections.Generic;
using System.Management;
using Xunit;

// One class: the stand-in's WMI objects are static and shared.
public class LedControllerTests
{
    private static readonly (string, string) Key = ("root\\wmi", "RW_GMWMI");
    private static List<ManagementObject> Firmware => ManagementObjectSearcher.Held[Key];

    private static byte[] Held(int index = 0) => (byte[])Firmware[index].GetPropertyValue("BufferBytes");

    [Fact]
    public void SetLedWritesTheLastCallsBufferWithColoursCastToByte()
    {
        LedController controller = new LedController();
        controller.setLed(3, 10, 20, 30);
        // The second call's buffer replaces the first one entirely, with nothing left from 10, 20,
        // 30; cast to byte, 256 becomes 0 and -1 becomes 255.
        controller.setLed(1, 256, 2, -1);

        byte[] expected = new byte[32];
        expected[1] = 0xFB;
        expected[3] = 0x01;
        expected[8] = 2;
        expected[9] = 255;
        expected[11] = 1;
        Assert.Equal(expected, Held());
        Assert.Equal(expected, LedController.BufferBytes);
    }

    [Fact]
    public void WriteGMWMIWritesOnlyA32ByteBuffer()
    {
        byte[] buffer = new byte[32];
        buffer[5] = 7;
        Assert.True(new LedController().WriteGMWMI(buffer));
        Assert.Equal(buffer, Held());

        // A 31-byte buffer is refused and leaves the earlier write in place.
        Assert.False(new LedController().WriteGMWMI(new byte[31]));
        Assert.Equal(buffer, Held());
    }

    [Fact]
    public void WriteGMWMIWithNoneOrTwoObjectsHeld()
    {
        List<ManagementObject> firmware = Firmware;
        try
        {
            ManagementObjectSearcher.Held[Key] = new List<ManagementObject>();
            // With no object held, the write reports failure.
            Assert.False(new LedController().WriteGMWMI(new byte[32]));

            Firmware.AddRange(new[] { new ManagementObject(), new ManagementObject() });
            Assert.True(new LedController().WriteGMWMI(new byte[32]));
            Assert.Equal(new byte[32], Held(0));
            // Only the first of two objects receives the buffer, so GetPropertyValue on the second
            // gives null.
            Assert.Null(Held(1));
        }
        finally
        {
            ManagementObjectSearcher.Held[Key] = firmware;
        }
    }

    [Fact]
    public void WriteGMWMIReturnsFalseWhenWmiThrows()
    {
        // Without the key, Get throws a ManagementException, and WriteGMWMI turns that into false.
        ManagementObjectSearcher.Held.Remove(Key, out List<ManagementObject> firmware);
        try
        {
            Assert.False(new LedController().WriteGMWMI(new byte[32]));
        }
        finally
        {
            ManagementObjectSearcher.Held[Key] = firmware;
        }
    }
}
