/*
 * Wraps one _RASENTRY record so that a phonebook entry can be built, read and written. The public
 * constructor fills in a phone entry that dials over PPP with IP, GetEntry fills the record from
 * the phonebook, and SetEntry writes it back. Option flags and IP addresses change only the held
 * record and reach the phonebook through SetEntry.
 */
using System;
using System.Net;
using System.Runtime.InteropServices;

namespace Ras
{
    /// <summary>
    /// Флаги свойств записи телефонной книги (dwfOptions, RASEO_*).
    /// </summary>
    [Flags]
    public enum RasEntryOptions : uint
    {
        UseCountryAndAreaCodes = 0x1,
        SpecificIpAddr = 0x2,
        SpecificNameServers = 0x4,
        IpHeaderCompression = 0x8
    }

    /// <summary>
    /// Запись телефонной книги RAS: номер, устройство дозвона и настройки IP.
    /// </summary>
    public class RasEntry
    {
        private const uint RASNP_Ip = 0x4;
        private const uint RASFP_Ppp = 0x1;

        private readonly string name;
        private _RASENTRY entry;

        public RasEntry(string name, string phoneNumber, string deviceType, string deviceName)
        {
            this.name = name;
            entry = NewEntry();
            entry.szLocalPhoneNumber = phoneNumber;
            entry.szDeviceType = deviceType;
            entry.szDeviceName = deviceName;
            entry.dwType = EntryTypes.RASET_Phone;
            entry.dwfNetProtocols = RASNP_Ip;
            entry.dwFramingProtocol = RASFP_Ppp;
            entry.dwEncryptionType = EncryptionTypes.ET_Optional;
        }

        private RasEntry(string name, _RASENTRY entry)
        {
            this.name = name;
            this.entry = entry;
        }

        private static _RASENTRY NewEntry()
        {
            _RASENTRY result = new _RASENTRY();
            result.dwSize = (uint)Marshal.SizeOf(typeof(_RASENTRY));
            // Gives the GUID its eight-element Data4 array, matching the field's ByValArray size,
            // before the record is marshaled.
            result.guidId.Data4 = new byte[8];
            return result;
        }

        /// <summary>
        /// Записывает запись в телефонную книгу (файл создаётся, если его нет).
        /// </summary>
        public static void SetEntry(string phonebook, RasEntry rasEntry)
        {
            // No device-specific data is written: the buffer is null and its size is 0.
            RasAPI.RasCheck(RasAPI.RasSetEntryProperties(phonebook, rasEntry.name, ref rasEntry.entry,
                Marshal.SizeOf(typeof(_RASENTRY)), null, 0));
        }

        public static RasEntry GetEntry(string phonebook, string name)
        {
            _RASENTRY result = NewEntry();
            // The size goes in as the record size that NewEntry set; a non-zero result becomes a
            // RasException.
            int size = (int)result.dwSize;
            RasAPI.RasCheck(RasAPI.RasGetEntryProperties(phonebook, name, ref result, ref size, IntPtr.Zero, IntPtr.Zero));
            return new RasEntry(name, result);
        }

        /// <summary>
        /// Адрес в виде "a.b.c.d"; ошибка формата - FormatException.
        /// </summary>
        public static RASIPADDR StringToIp(string address)
        {
            byte[] bytes = IPAddress.Parse(address).GetAddressBytes();
            RASIPADDR result = new RASIPADDR();
            result.a = bytes[0];
            result.b = bytes[1];
            result.c = bytes[2];
            result.d = bytes[3];
            return result;
        }

        public uint Options
        {
            // Holds RasEntryOptions flags as a uint; for example, SpecificIpAddr |
            // SpecificNameServers is 0x6.
            get { return entry.dwfOptions; }
            set { entry.dwfOptions = value; }
        }

        public RASIPADDR IpAddress
        {
            // The address setters are write-only and change only the held record.
            set { entry.ipaddr = value; }
        }

        public RASIPADDR Dns
        {
            set { entry.ipaddrDns = value; }
        }

        public RASIPADDR DnsAlternate
        {
            set { entry.ipaddrDnsAlt = value; }
        }
    }
}
