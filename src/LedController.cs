/*
 * Sets an LED mode and color by packing them into a 32-byte buffer and writing it to a WMI class
 * in the root\wmi namespace. setLed fills the static BufferBytes array and hands it to WriteGMWMI,
 * which queries instances of the class, assigns the buffer to their BufferBytes property and
 * commits it with Put. Because the buffer is a static field, each setLed call replaces it for
 * every LedController instance.
 */
using System;

public class LedController
{
    private static string WMINamespace = "root\\wmi";
    private static string WMIClassRW_GMWMI = "RW_GMWMI";
    /// <summary>
    /// Required buffer length; WriteGMWMI refuses any other size.
    /// </summary>
    private static int BufferBytesSize = 32;
    public struct WMIData
    {
        public ushort RWFunc;  // 0xFB
        public ushort FuncCode;  // 0x01
        public uint FuncInfo1;
        public uint FuncInfo2;
        public uint FuncInfo3;
        public uint FuncInfo4;
        public uint FuncInfo5;
    }
    public static byte[] BufferBytes;
    public void setLed(int mode, int r, int g, int b)
    {
        WMIData data = new WMIData();
        LedController.BufferBytes = new byte[BufferBytesSize];
        data.RWFunc = 0xFB;
        data.FuncCode = 0x01;
        data.FuncInfo1 = 0x00000000;
        data.FuncInfo2 = 0xFC86FF00;
        data.FuncInfo3 = 0x00000000;
        data.FuncInfo4 = 0x00000000;
        data.FuncInfo5 = 0x00000000;
        for (int i = 0; i < BufferBytesSize; i++)
        {
            BufferBytes[i] = 0;
        }
        BufferBytes[0] = 0;
        // Only the low byte of each ushort is stored, preceded by a zero byte; RWFunc 0xFB becomes
        // bytes 0x00, 0xFB at offsets 0 and 1.
        BufferBytes[1] = (byte)data.RWFunc;
        BufferBytes[2] = 0;
        BufferBytes[3] = (byte)data.FuncCode;
        BufferBytes[4] = 0;
        BufferBytes[5] = 0;
        BufferBytes[6] = 0;
        BufferBytes[7] = 0;
        // Colors are laid out green, blue, red, and each cast keeps only the low 8 bits, so a
        // value of 300 is written as 44.
        BufferBytes[8] = (byte)g;   // green
        BufferBytes[9] = (byte)b;   // blue
        BufferBytes[10] = (byte)r;  // red
        BufferBytes[11] = (byte)mode;
        WriteGMWMI(BufferBytes);
    }
    public bool WriteGMWMI(byte[] BufferBytes)
    {
        try
        {
            // Fails before any WMI query when the length is not 32.
            if (BufferBytes.GetLength(0) != BufferBytesSize)
            {
                return false;
            }

            // Linked current class by [Namespace]
            System.Management.ManagementScope managementScope = new System.Management.ManagementScope(WMINamespace);

            // Select the instances of the WMI class by [Class name]
            System.Management.SelectQuery selectQuery = new System.Management.SelectQuery(WMIClassRW_GMWMI);

            // Create "ManagementObjectSearcher" object
            System.Management.ManagementObjectSearcher managementObjectSearcher = new System.Management.ManagementObjectSearcher(managementScope, selectQuery);

            foreach (System.Management.ManagementObject managementObject in managementObjectSearcher.Get())
            {
                // Set the buffer property of the WMI object
                managementObject.SetPropertyValue("BufferBytes", BufferBytes);

                // Commit the change to the WMI object
                managementObject.Put();
                // Stops after the first instance found, so at most one object is written.
                return true;
            }
        }
        catch (System.Management.ManagementException err)
        {
            Console.WriteLine(err);
        }
        catch (System.Exception err)
        {
            Console.WriteLine(err);
        }
        // Reached on a wrong length, no matching instances, or a printed exception.
        return false;
    }
}
