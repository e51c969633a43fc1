#:project ../src/LedController.csproj
// Run from the project's root: dotnet run example/SetLed.cs -- MODE R G B
using System.Management;

new LedController().setLed(int.Parse(args[0]), int.Parse(args[1]), int.Parse(args[2]), int.Parse(args[3]));
ManagementObjectSearcher searcher = new ManagementObjectSearcher(new ManagementScope("root\\wmi"), new SelectQuery("RW_GMWMI"));
foreach (ManagementObject firmware in searcher.Get())
{
    Console.WriteLine(BitConverter.ToString((byte[])firmware.GetPropertyValue("BufferBytes")));
}
