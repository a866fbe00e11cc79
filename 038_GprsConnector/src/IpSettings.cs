/*
 * Holds three address strings that start empty and are trimmed of surrounding whitespace on every
 * assignment.
 */
using System;

namespace GprsConnector
{
    public class IpSettings
    {
        public IpSettings()
        {
            ipAddress = String.Empty;
            ipDnsAddress = String.Empty;
            ipDnsAlternateAddress = String.Empty;
        }

        public String IpAddress
        {
            get { return ipAddress; }
            // Trim runs on the assigned value, so assigning null throws NullReferenceException;
            // the same holds for both DNS setters.
            set { ipAddress = value.Trim(); }
        }
        private String ipAddress;
        public String IpDnsAddress
        {
            get { return ipDnsAddress; }
            set { ipDnsAddress = value.Trim(); }
        }
        private String ipDnsAddress;
        public String IpDnsAlternateAddress
        {
            get { return ipDnsAlternateAddress; }
            set { ipDnsAlternateAddress = value.Trim(); }
        }
        private String ipDnsAlternateAddress;

    }
}
