using System;
using System.Collections.Generic;

namespace ExtNETCF
{
    public class ApplicationInfo
    {
        public readonly string Version;
        public readonly string Name; 

        public ApplicationInfo(string data)
        {
            var infoParts = data.Split(',');
            Name = infoParts[0];

            Dictionary<string, string> propertyMap = new Dictionary<string, string>();

            foreach (var entry in infoParts)
            {
                var split = entry.Split('=');
                if (split.Length == 2)
                {
                    // Dictionary.Add throws ArgumentException if the same key appears twice; a
                    // part with more than one '=' splits into three or more pieces and is skipped.
                    propertyMap.Add(split[0].Trim(), split[1].Trim()); 
                }
            }

            VersionInfo info = new VersionInfo(propertyMap);
            Version = info.VersionString; 
        }

        internal class VersionInfo
        {
            internal readonly string VersionString = "";

            internal VersionInfo(Dictionary<string, string> propertymap)
            {
                string value;
                if (propertymap.TryGetValue("Version", out value))
                {
                    this.VersionString = value;
                }
            }
        }
    }
}
