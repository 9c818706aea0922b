// Stand-in for Windows' WMI (System.Management), which Mono does not implement. It answers only the
// Win32_SerialPort query that Device33 makes, listing the USB serial ports that udev names in
// SERIAL_BY_ID (default /dev/serial/by-id): one entry per link there.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace System.Management
{
    public class ManagementObjectSearcher : IDisposable
    {
        private readonly string query;

        public ManagementObjectSearcher(string queryString)
        {
            query = queryString;
        }

        public ManagementObjectCollection Get()
        {
            var found = new List<ManagementObject>();
            string folder = Environment.GetEnvironmentVariable("SERIAL_BY_ID");
            if (string.IsNullOrEmpty(folder)) { folder = "/dev/serial/by-id"; }
            // This stub checks only whether the query contains Win32_SerialPort, unlike WMI, which
            // evaluates the whole WQL query.
            if (query.Contains("Win32_SerialPort") && Directory.Exists(folder))
            {
                foreach (string entry in Directory.GetFileSystemEntries(folder))
                {
                    var properties = new Dictionary<string, object>();
                    properties["DeviceID"] = LinkTarget(entry);
                    properties["Name"] = Path.GetFileName(entry).Replace('_', ' ');
                    // PNPDeviceID is always empty in this stub, whereas Windows reports the
                    // device's Plug and Play instance ID.
                    properties["PNPDeviceID"] = "";
                    found.Add(new ManagementObject(properties));
                }
            }
            return new ManagementObjectCollection(found);
        }

        private static string LinkTarget(string path)
        {
            var target = new byte[4096];
            int length = readlink(path, target, target.Length);
            if (length <= 0) { return path; }
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(path), Encoding.UTF8.GetString(target, 0, length)));
        }

        [DllImport("libc")]
        private static extern int readlink(string path, byte[] buffer, int size);

        public void Dispose() { }
    }

    public class ManagementObjectCollection : IEnumerable<ManagementObject>, IDisposable
    {
        private readonly List<ManagementObject> objects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            this.objects = objects;
        }

        public IEnumerator<ManagementObject> GetEnumerator() { return objects.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        public void Dispose() { }
    }

    public class ManagementObject
    {
        private readonly Dictionary<string, object> properties;

        internal ManagementObject(Dictionary<string, object> properties)
        {
            this.properties = properties;
        }

        public object GetPropertyValue(string propertyName)
        {
            return properties[propertyName];
        }
    }
}
