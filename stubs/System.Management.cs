// Stand-in for System.Management off Windows, where there is no WMI and no laptop firmware with its
// RW_GMWMI object: it holds WMI objects in memory. On Windows the real package is used instead.
using System.Collections.Generic;

namespace System.Management
{
    public class ManagementException : Exception
    {
        public ManagementException(string message) : base(message) { }
    }

    public class ManagementScope
    {
        internal readonly string path;
        public ManagementScope(string path) { this.path = path; }
    }

    public class SelectQuery
    {
        internal readonly string className;
        public SelectQuery(string className) { this.className = className; }
    }

    public class ManagementObjectSearcher
    {
        // The objects held by namespace and class, the firmware's RW_GMWMI object from the start.
        public static readonly Dictionary<(string, string), List<ManagementObject>> Held = new()
        {
            [("root\\wmi", "RW_GMWMI")] = new List<ManagementObject> { new ManagementObject() }
        };
        private readonly ManagementScope scope;
        private readonly SelectQuery query;

        public ManagementObjectSearcher(ManagementScope scope, SelectQuery query)
        {
            this.scope = scope;
            this.query = query;
        }

        // Copies of the objects held: a change reaches the object held only through Put().
        public List<ManagementObject> Get()
        {
            if (!Held.TryGetValue((scope.path, query.className), out List<ManagementObject> objects))
            {
                throw new ManagementException("Invalid class");
            }
            return objects.ConvertAll(held => new ManagementObject(held));
        }
    }

    public class ManagementObject
    {
        private Dictionary<string, object> properties = new Dictionary<string, object>();
        private readonly ManagementObject held;

        public ManagementObject() { }

        internal ManagementObject(ManagementObject held)
        {
            this.held = held;
            properties = new Dictionary<string, object>(held.properties);
        }

        public object GetPropertyValue(string propertyName) => properties.GetValueOrDefault(propertyName);

        public void SetPropertyValue(string propertyName, object propertyValue) => properties[propertyName] = propertyValue;

        public void Put() => held.properties = new Dictionary<string, object>(properties);
    }
}
