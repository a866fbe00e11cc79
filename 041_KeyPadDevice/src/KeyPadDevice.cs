/*
 * Drives a ZT598 PIN pad by building requests in a shared byte buffer, passing them to a ZT598Prot
 * exchange, and decoding the reply from that same buffer. Callers first set the parameter
 * properties (key indexes, keys, texts, modes) and then call a command method. Most command
 * methods write a command character into buf[0], pack their parameters after it, set Len, call
 * prot.Exchange and then DecodeAnswer. DecodeAnswer turns reply byte 0 into ResultCode and parses
 * command-specific fields back into the properties. Exceptions raised during a command are caught
 * and recorded as result code -21 with the exception message. Init hands XML settings to the
 * protocol layer, Connect opens it and queries the version, and key presses reported by the
 * protocol layer are re-raised through OnKeyPressEvent.
 */
using System;
using System.Text;
using System.Xml;
using KeyPadDevice;
using SerialPortLib;

namespace KeyPadDevice
{
    /// <summary>
    /// Driver of the ZT598 PIN pad.
    /// </summary>
    public partial class DrvZT598
    {
        private static readonly string[] PropName = { "MKIndex", "WKIndex", "P", "F", "PINLength", "EncryptionMode", "Control", "PINTimeout" };

        /// <summary>
        /// Protocol layer used for every request. The constructor subscribes to its key event, and
        /// SetMode's reply handling writes its FSplitType and FAdd03h settings.
        /// </summary>
        ZT598Prot prot = new ZT598Prot();
        /// <summary>
        /// Shared request and reply buffer. Each command writes its request from index 0, and after
        /// Exchange, DecodeAnswer reads the status from buf[0] and data from the following bytes,
        /// so commands must run one at a time. Bytes that a command does not write keep their
        /// values from earlier exchanges.
        /// </summary>
        private byte[] buf = new byte[255];
        /// <summary>
        /// Holds the request length of the last command. DecodeAnswer checks it for command 'E'.
        /// </summary>
        private byte Len = 0;

        /// <summary>
        /// Status byte values the pad returns in reply byte 0. GetDescription matches the same
        /// numbers as literals, so a change here must be mirrored there.
        /// </summary>
        private const int ST_SUCCESS = 4;
        private const int ST_PARAMETER_ERROR = 21;
        private const int ST_TIMEOUT_ERROR = 128;
        private const int ST_COMMAND_SUCCESS_MK_INVALID = 164;
        private const int ST_COMMAND_INVALID_MK_INVALID = 181;
        private const int ST_BATTERY_DAMAGED = 196;
        private const int ST_COMMAND_INVALID_BATTERY_DAMAGED = 213;
        private const int ST_COMMAND_INVALID = 224;
        private const int ST_CPU_ERROR = 240;
        private const int ST_SRAM_ERROR = 241;
        private const int ST_SHORT_CIRCUIT_KEYPAD = 242;
        private const int ST_SERIAL_PORT_POWER_LEVEL_ERROR = 243;
        private const int ST_CPU_CARD_ERROR = 244;
        private const int ST_BATTERY_MAYBE_DAMAGED = 245;
        private const int ST_MK_INVALID = 246;
        private const int ST_OTHER_ERROR = 247;

        /// <summary>
        /// Negative driver-side codes, kept apart from the pad's non-negative status bytes.
        /// HandleException reports E_WIN32ERROR for every caught exception.
        /// </summary>
        const int E_NOPORT = -2;
        const int E_PORTBUSY = -3;
        const int E_NOHARDWARE = -1;
        const int E_PORTNOTOPEN = -20;
        const int E_WIN32ERROR = -21;
        const int E_INVALIDPARAM = -9;

        /// <summary>
        /// 0 means success; otherwise this holds a pad status byte set by DecodeAnswer or
        /// E_WIN32ERROR set by HandleException.
        /// </summary>
        private int FResultCode = 0;
        private string FResultCodeDescription = string.Empty;

        ///****** ДАННЫЕ ********
        private byte m_Command = 0;

        private string m_Version = string.Empty;
        /// <summary>
        /// Filled from the single reply byte 17 of the version query, so it stays within 0..255.
        /// </summary>
        private uint m_SN = 0;
        /// <summary>
        /// Filled from reply byte 25 of the version query.
        /// </summary>
        private UInt16 m_TCHG = 0;

        /// <summary>
        /// Index fields are sent to the pad as one byte each. SetByte skips values outside 0..255.
        /// </summary>
        private Int64 m_MKIndex = 0;
        private string m_MasterKey = string.Empty;
        private string m_WorkKey = string.Empty;
        private Int64 m_WKIndex = 0;
        /// <summary>
        /// When true, DownloadMK and DownloadWK add 64 to the index byte they send.
        /// </summary>
        private Boolean m_VerificationMode = false;

        private Int64 m_P = 0;
        private Int64 m_F = 0;

        private string m_AccountNo = string.Empty;
        private string m_TransCode = string.Empty;

        private Int64 m_PINLength = 0;
        private Int64 m_EncryptionMode = 0;
        private Int64 m_PINTimeout = 0;
        private string m_EncryptionText = string.Empty;
        private string m_PlainText = string.Empty;
        /// <summary>
        /// Set from reply byte 9 by a successful GetPIN and reset to 0 when GetPIN fails.
        /// </summary>
        private byte m_CN = 0;

        private string m_TerminalNumber = string.Empty;

        const int PN_MKINDEX = 0;
        const int PN_WKINDEX = 1;
        const int PN_P = 2;
        const int PN_F = 3;
        const int PN_PINLENGTH = 4;
        const int PN_ENCRYPTIONMODE = 5;
        const int PN_PINTIMEOUT = 6;
        const int PN_CTL = 7;

        /// <summary>
        /// Control byte for SetMode. Values of 128 and above are checked against the echo in the
        /// reply rather than changing protocol settings.
        /// </summary>
        private Int64 m_Ctl = 0;

        /// <summary>
        /// Written only when a SetMode reply is decoded: true when a control value of 128 or more
        /// is not echoed back in reply byte 1, false in every other case.
        /// </summary>
        private Boolean m_Status = false;

        /// <summary>
        /// Starts with no error, P = 0 and F = 32 as the values SetCryptMode sends, and index 0 for
        /// both keys. Subscribing here means pad key events reach OnKeyPressEvent as soon as the
        /// object exists.
        /// </summary>
        public DrvZT598()
        {
            FResultCode = 0;

            FResultCodeDescription = "Ошибок нет";

            m_P = 0;
            m_F = 32;
            m_MKIndex = 0;
            m_WKIndex = 0;

            m_SN = 0;
            m_TCHG = 0;
            m_VerificationMode = false;
            prot.OnRxKeyEvent += new ZT598Prot.OnRxKeyDelegate(FireOnKeyPressed);
        }

        /// <summary>
        /// Forwards a key code from the protocol layer to subscribers; with no subscriber the key
        /// is dropped.
        /// </summary>
        private void FireOnKeyPressed(short key)
        {
          if (h != null)
            h(key);
        }

        /// <summary>
        /// Both accessors are Synchronized, which for an instance member locks on this object, so
        /// handlers added or removed from different threads do not lose each other's changes.
        /// </summary>
        public event OnKeyPressDelegate OnKeyPressEvent
        {
          [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
          add { h += value; }
          [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
          remove { h -= value; }
        }
        OnKeyPressDelegate h = null;

        /// <summary>
        /// Runs Disconnect when the object is finalized, closing the protocol layer.
        /// </summary>
        ~DrvZT598()
        {
            Disconnect();
        }

        /// <summary>
        /// Passes the XML configuration node to the protocol layer and returns its result.
        /// </summary>
        public bool Init(XmlNode node)
        {
            return prot.Init(node);
        }

      /// <summary>
      /// Open device
      /// </summary>
      /// <returns>0 - in successfull, else error code.</returns>
      public long Connect()
        {
            // Open is outside any try block, so its exceptions reach the caller instead of
            // becoming a result code.
            prot.Open();
            // The version query doubles as the connection check. Its decoded status is what
            // Connect returns, and it fills Version, SerialNumber and TCHG.
            GetHardwareVersion();

            return FResultCode;
        }

        /// <summary>
        /// Close opened device
        /// </summary>
        /// <returns></returns>
        public long Disconnect()
        {
            prot.Close();
            // Clears the last error so ResultCode reads 0 after disconnecting.
            FResultCode = 0;
            FResultCodeDescription = "Ошибок нет";
            return 0;
        }

        /// <summary>
        /// Get Hardware version.
        /// </summary>
        /// <returns></returns>
        public long GetHardwareVersion()
        {
            try
            {
                // Command '0' carries no parameters. DecodeAnswer takes the version text from
                // reply bytes 1..16, the serial number from byte 17 and TCHG from byte 25.
                m_Command = (byte)'0';
                buf[0] = m_Command;
                Len = 1;
                prot.Exchange(buf, Len);
                DecodeAnswer();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
            return FResultCode;
        }

        public long Reset()
        {
            try
            {
                // Only the command byte is sent and no reply is decoded, so ResultCode changes
                // only if the exchange throws.
                m_Command = (byte)'1';
                buf[0] = m_Command;
                Len = 1;
                prot.Exchange(buf, Len);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
            return FResultCode;
        }

        public long DownloadMK()
        {
            try
            {
                m_Command = (byte)'2';
                buf[0] = m_Command;
                // Request layout: the index in byte 1, then one byte per key character starting at
                // byte 2.
                SetByte(1, m_MKIndex, PN_MKINDEX);
                // Verification mode adds 64 to the index byte, so index 3 goes out as 67.
                if (m_VerificationMode)
                    buf[1] += 64;
                char[] sa;
                sa = m_MasterKey.ToCharArray();
                for (int i = 0; i < sa.Length; i++)
                {
                    // Each character is cast to byte, keeping only its low 8 bits, so the key text
                    // is sent as character codes: the text "0123" becomes 0x30 0x31 0x32 0x33.
                    buf[i + 2] = (byte)sa[i];
                }
                // Counts the command byte, the index byte and one byte per key character, so a
                // 16-character key gives 18.
                Len = (byte)(2 + m_MasterKey.Length);
                prot.Exchange(buf, Len);
                DecodeAnswer();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
            return FResultCode;
        }

        public long DownloadWK()
        {
            try
            {
                m_Command = (byte)'3';
                buf[0] = m_Command;
                // Layout: master key index in byte 1, work key index in byte 2, and key characters
                // from byte 3.
                SetByte(1, m_MKIndex, PN_MKINDEX);
                SetByte(2, m_WKIndex, PN_WKINDEX);
                // Here the 64 is added to the work key index byte, so work key 2 goes out as 66
                // while the master index is sent unchanged.
                if (m_VerificationMode)
                    buf[2] += 64;
                char[] sa;
                sa = m_WorkKey.ToCharArray();
                for (int i = 0; i < sa.Length; i++)
                {
                    buf[i + 3] = (byte)sa[i];
                }
                // A 32-character work key gives Len 35.
                Len = (byte)(3 + m_WorkKey.Length);
                prot.Exchange(buf, Len);
                DecodeAnswer();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
            return FResultCode;
        }

        public long SetupAccountNumber()
        {
            try
            {
                m_Command = (byte)'4';
                buf[0] = m_Command;
                char[] sa;

                sa = m_AccountNo.ToCharArray();
                // char[] (sa) to byte[]
                for (int i = 0; i < sa.Length; i++)
                {
                    // Account number characters go out one byte each from byte 1, so a 12-digit
                    // number gives Len 13.
                    buf[i + 1] = (byte)sa[i];
                }

                Len = (byte)(1 + m_AccountNo.Length);
                prot.Exchange(buf, Len);
                DecodeAnswer();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
            return FResultCode;
        }

        public long SetupTransmissionCode()
        {
            try
            {
                m_Command = (byte)'4';
                buf[0] = m_Command;
                char[] sa;

                sa = m_TransCode.ToCharArray();
                for (int i = 0; i < sa.Length; i++)
                {
                    // Transmission code characters go out one byte each from byte 1, after the
                    // command byte.
                    buf[i + 1] = (byte)sa[i];
                }
                Len = (byte)(1 + m_TransCode.Length);
                prot.Exchange(buf, Len);
                DecodeAnswer();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
            return FResultCode;
        }

        public long StartEncryption()
        {
            try
            {
                m_Command = (byte)'5';
                buf[0] = m_Command;
                // Fixed six-byte layout: PIN length, a constant 0x01, encryption mode, a constant
                // 0, then the timeout. Values outside 0..255 leave their slots holding the earlier
                // buffer content.
                SetByte(1, m_PINLength, PN_PINLENGTH);
                buf[2] = 0x01; // Mastercard limitation отсутствует
                SetByte(3, m_EncryptionMode, PN_ENCRYPTIONMODE);
                buf[4] = 0;
                SetByte(5, m_PINTimeout, PN_PINTIMEOUT);
                Len = 6;
                prot.Exchange(buf, Len);
                DecodeAnswer();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
            return FResultCode;
        }

        public long DataEncrypt()
        {
            try
            {
                m_Command = (byte)'6';
                buf[0] = m_Command;
                // PlainText is packed as hex into exactly 8 bytes at 1..8, so 16 hex digits fill
                // the block. A shorter text is padded with zero digits on the right: "0123" gives
                // 01 23 00 00 00 00 00 00.
                SetHexString(1, m_PlainText, 8);
                Len = 9;
                prot.Exchange(buf, Len);
                DecodeAnswer();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
            return FResultCode;
        }

        public long DataDecrypt()
        {
            try
            {
                m_Command = (byte)'7';
                buf[0] = m_Command;
                // Packs EncryptionText the same way as DataEncrypt packs PlainText; the reply
                // bytes 1..8 become PlainText.
                SetHexString(1, m_EncryptionText, 8);
                Len = 9;
                prot.Exchange(buf, Len);
                DecodeAnswer();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
            return FResultCode;
        }

        public long ReadTerminalNumber()
        {
            try
            {
                // Reading and writing share command '8'. Only the 1-byte request is sent here, and
                // on success DecodeAnswer stores the reply bytes into TerminalNumber.
                m_Command = (byte)'8';
                buf[0] = m_Command;
                Len = 1;
                prot.Exchange(buf, Len);
                DecodeAnswer();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
            return FResultCode;

        }

        public long WriteTerminalNumber()
        {
            try
            {
                m_Command = (byte)'8';
                buf[0] = m_Command;
                // On success DecodeAnswer stores the reply bytes back into TerminalNumber.
                SetHexString(1, m_TerminalNumber, 8);
                Len = 9;
                prot.Exchange(buf, Len);
                DecodeAnswer();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
            return FResultCode;
        }

        public long DataMACOperation()
        {
            return 0;
        }

        public long GetPIN()
        {
            try
            {
                // The PIN block is parsed only when the pad reports success. Otherwise
                // EncryptionText is cleared and CN is set to 0.
                m_Command = (byte)'B';
                buf[0] = m_Command;
                Len = 1;
                prot.Exchange(buf, Len);
                DecodeAnswer();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
            return FResultCode;

        }

        public long ActivateWorkKey()
        {
            try
            {
                // Selects the work key by sending both indexes. No verification bit is added here,
                // unlike in DownloadWK.
                m_Command = (byte)'C';
                buf[0] = m_Command;
                SetByte(1, m_MKIndex, PN_MKINDEX);
                SetByte(2, m_WKIndex, PN_WKINDEX);
                Len = 3;
                prot.Exchange(buf, Len);
                DecodeAnswer();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
            return FResultCode;

        }

        public long Test()
        {
            return 0;
        }

        public long SetMode()
        {
            try
            {
                m_Command = (byte)'E';
                buf[0] = m_Command;
                // The reply handling depends on this value. A value of 128 or above is compared
                // with the echo, 0x30 or '7' becomes the protocol's FSplitType, and 0x08 or 0x09
                // sets its FAdd03h.
                SetByte(1, m_Ctl, PN_CTL);
                Len = 2;
                prot.Exchange(buf, Len);
                DecodeAnswer();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
            return FResultCode;
        }

        public long SetCryptMode()
        {
            try
            {
                m_Command = (byte)'F';
                buf[0] = m_Command;
                // P and F go out as single bytes; F starts at 32 from the constructor.
                SetByte(1, m_P, PN_P);
                SetByte(2, m_F, PN_F);
                Len = 3;
                prot.Exchange(buf, Len);
                DecodeAnswer();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
            return FResultCode;
        }

        public long Certificate()
        {
            return 0;
        }

        /// <summary>
        /// Maps a result code to Russian text. Both 0 and 4 mean no error: DecodeAnswer turns the
        /// pad's 4 into 0, but a raw status may still be passed here. Negative driver codes and
        /// unlisted values fall to the default text, the same text as 247.
        /// </summary>
        public string GetDescription(long Error)
        {
            string Result = "Неизвестная ошибка";
            switch (Error)
            {
                case 0:
                case 4:
                    Result = "Ошибок нет";
                    break;
                case 21:
                    Result = "Неккорректный параметр в команде";
                    break;
                case 128:
                    Result = "Таймаут при выполнении команды";
                    break;
                case 164:
                    Result = "Команда может быть успешно выполнена, но неверен МК";
                    break;
                case 181:
                    Result = "Неверная команда и неверный МК";
                    break;
                case 196:
                    Result = "Команда может быть успешно выполнена, но возможно повреждена батарея";
                    break;
                case 213:
                    Result = "Неверная команда и возможно повреждена батарея";
                    break;
                case 224:
                    Result = "Неверные команды";
                    break;
                case 240:
                    Result = "Ошибка процессора";
                    break;
                case 241:
                    Result = "Ошибка ОЗУ";
                    break;
                case 242:
                    Result = "Короткое замыкание клавиатуры";
                    break;
                case 243:
                    Result = "Ошибка питания последовательного порта";
                    break;
                case 244:
                    Result = "Ошибка процессора карты";
                    break;
                case 245:
                    Result = "Батарея может быть повреждена";
                    break;
                case 246:
                    Result = "Неверный МК";
                    break;
                case 247:
                    Result = "Неизвестная ошибка";
                    break;
                default:
                    break;
            }
            return Result;
        }

        public long ResultCode
        {
            get { return FResultCode; }
        }

        /// <summary>
        /// Set together with ResultCode: from GetDescription after a reply, or from the exception
        /// message after a failure.
        /// </summary>
        public string ResultCodeDescription
        {
            get { return FResultCodeDescription; }
        }

        /// <summary>
        /// Property.
        /// Get Hardware version.
        /// </summary>
        /// <returns></returns>
        public string Version
        {
            get { return m_Version; }
        }

        /// <summary>
        /// Property.
        /// Get SerialNumber.
        /// </summary>
        /// <returns></returns>
        public string SerialNumber
        {
            // Serial Number
            get { return m_SN.ToString("X8"); }
        }

        /// <summary>
        /// Property.
        /// Get TCHG number.
        /// </summary>
        /// <returns></returns>
        public UInt16 TCHG
        {
            // ID of incomplete transactions
            get { return m_TCHG; }
        }

        public Int64 MKIndex
        {
            get { return m_MKIndex; }
            // The cast keeps only the low byte, so 300 is stored as 44 and -1 as 255. The other
            // index properties store the value as given.
            set { m_MKIndex = (byte)value;SetModifiedFlag(); }
        }

        public string MasterKey
        {
            get { return m_MasterKey; }
            set { m_MasterKey = value; SetModifiedFlag(); }
        }

        public string WorkKey
        {
            get { return m_WorkKey; }
            set { m_WorkKey = value; SetModifiedFlag(); }
        }

        public Int64 WKIndex
        {
            get { return m_WKIndex; }
            set { m_WKIndex = value; SetModifiedFlag(); }
        }

        public Boolean VerificationMode
        {
            get { return m_VerificationMode; }
            set { m_VerificationMode = value; SetModifiedFlag(); }
        }

        public Int64 P {
            get { return m_P; }
            set { m_P = value; SetModifiedFlag(); }
        }

        public Int64 F
        {
            get { return m_F; }
            set { m_F = value; SetModifiedFlag(); }
        }

        public string AccountNo
        {
            get { return m_AccountNo; }
            set { m_AccountNo = value; SetModifiedFlag(); }
        }

        public string TransCode
        {
            get { return m_TransCode; }
            set { m_TransCode = value; SetModifiedFlag(); }
        }

        public Int64 PINLength
        {
            get { return m_PINLength; }
            set { m_PINLength = value; SetModifiedFlag(); }
        }

        public Int64 EncryptionMode
        {
            get { return m_EncryptionMode; }
            set { m_EncryptionMode = value; SetModifiedFlag(); }
        }

        public Int64 PINTimeout
        {
            get { return m_PINTimeout; }
            set { m_PINTimeout = value; SetModifiedFlag(); }
        }

        /// <summary>
        /// Read-only; only the decoding of a GetPIN reply changes it.
        /// </summary>
        public Int64 CN
        {
            get { return m_CN; }
        }

        public string EncryptionText
        {
            get { return m_EncryptionText; }
            set { m_EncryptionText = value; SetModifiedFlag(); }
        }

        public string PlainText
        {
            get { return m_PlainText; }
            set { m_PlainText = value; SetModifiedFlag(); }
        }

        public string TerminalNumber
        {
            get { return m_TerminalNumber; }
            set { m_TerminalNumber = value; SetModifiedFlag(); }
        }

        public Int64 Control
        {
            get { return m_Ctl; }
            set { m_Ctl = value; SetModifiedFlag(); }
        }

        public Boolean Status
        {
            get { return m_Status; }
        }

        public short TestChar
        {
            get { return 0; }
            set { SetModifiedFlag(); }
        }

        private void DecodeAnswer()
        {
            // Reply byte 0 is the pad status. The success value 4 is normalised to 0 so callers
            // can test for 0.
            FResultCode = buf[0];

            if (FResultCode == ST_SUCCESS)
                FResultCode = 0; // Результат правильный

            FResultCodeDescription = GetDescription(FResultCode);

            // Parsing is keyed on m_Command, the command of the request just sent. Commands
            // without a case here only update the result code and description.
            switch ((char)m_Command)
            {
                // These fields are parsed whatever the status. For example, a reply byte 17 of
                // 0x2A makes SerialNumber "0000002A".
                case '0': // GetVersion
                    {
                        Encoding ascii = Encoding.ASCII;
                        m_Version = ascii.GetString(buf, 1, 16);
                        m_SN = buf[17];
                        m_TCHG = buf[25];
                        break;
                    }
                case '6': // DataEncrypt
                    {
                        // Reply bytes 1..8 become 16 uppercase hex digits, parsed without checking
                        // the status, unlike the GetPIN and terminal number cases.
                        m_EncryptionText = ByteToHexString(1, 8);
                        break;
                    }
                case '7': // DataDecrypt
                    {
                        m_PlainText = ByteToHexString(1, 8);
                        break;
                    }
                case '8': // Read/WriteTerminalNumber
                    {
                        // Read and write both carry the terminal number after the status byte.
                        if (FResultCode == 0)
                            m_TerminalNumber = ByteToHexString(1, 8);
                        break;
                    }
                case 'B': // GetPIN
                    {
                        // On success the reply holds the PIN block: 8 block bytes at 1..8, then CN
                        // at byte 9.
                        if (FResultCode == 0)
                        {
                            m_EncryptionText = ByteToHexString(1, 8);
                            m_CN = buf[9];
                        }
                        else
                        {
                            m_EncryptionText = String.Empty;
                            m_CN = 0;
                        }
                        break;
                    }
                case 'E': // SetMode
                    {
                        // Len is 2 whenever SetMode sent the request, so the control value alone
                        // picks this branch. For example, Control 0x80 with reply byte 1 equal to
                        // 0x80 gives Status false, and any other byte gives true.
                        if (m_Ctl >= 128 && Len == 2)
                        {
                            m_Status = !(m_Ctl == buf[1]);
                        }
                        else
                        {
                            // Protocol settings change only on a successful reply. 0x30 or '7'
                            // (0x37) becomes prot.FSplitType, 0x09 sets prot.FAdd03h to true and
                            // 0x08 sets it to false.
                            if (FResultCode == 0)
                            {
                                if (m_Ctl == 0x30 || m_Ctl == '7')
                                {
                                    prot.FSplitType = (int)m_Ctl;
                                }
                                else if (m_Ctl == 0x08 || m_Ctl == 0x09)
                                {
                                    prot.FAdd03h = (m_Ctl == 0x09);
                                }
                            }
                            m_Status = false;
                        }
                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// Exceptions are recorded here as an error ResultCode with the exception message.
        /// </summary>
        private void HandleException(Exception e)
        {
            // Any status byte from the reply is overwritten; callers recognise this case by the
            // negative code -21.
            FResultCode = E_WIN32ERROR;
            FResultCodeDescription = e.Message;
        }

        private void SetModifiedFlag()
        {
        }

        /// <summary>
        /// Writes b at pos only when it fits in a byte. Otherwise the slot keeps whatever an
        /// earlier request or reply left there, so PINTimeout 300 leaves byte 5 unchanged.
        /// </summary>
        private void SetByte(byte pos, Int64 b, int Prop)
        {
            if (b >= 0 && b <= 255)
            {
                buf[pos] = (byte)b;
            }
        }

        /// <summary>
        /// Converts one hex digit of either case. Any other character yields 0, so 'G' and a space
        /// both give 0.
        /// </summary>
        private byte HexCharToByte(char ch)
        {
            byte b = 0;
            if (ch >= '0' && ch <= '9')
            {
                b = (byte)((char)ch - '0');
            }
            else if (ch >= 'a' && ch <= 'f')
            {
                b = (byte)((char)ch - 'a' + 10);
            }
            else if (ch >= 'A' && ch <= 'F')
            {
                b = (byte)((char)ch - 'A' + 10);
            }
            return b;
        }

        /// <summary>
        /// Reads len bytes into buf from pos out of hex text, two digits a byte; digits missing at the
        /// end of the text give 0.
        /// </summary>
        private void SetHexString(int pos, string s, int len)
        {
            // Text past the first 2*len characters is ignored. With an odd length, the last digit
            // becomes a high nibble: "ABC" with len 8 gives AB C0 followed by six zero bytes.
            for (int i = 0; i < len; i++)
            {
                char high = 2 * i < s.Length ? s[2 * i] : '0';
                char low = 2 * i + 1 < s.Length ? s[2 * i + 1] : '0';
                buf[pos + i] = (byte)(HexCharToByte(high) * 16 + HexCharToByte(low));
            }
        }

        /// <summary>
        /// Formats each byte as two uppercase hex digits, so bytes 0x0A, 0xFF give "0AFF" and 8
        /// bytes always give 16 characters.
        /// </summary>
        private string ByteToHexString(int pos, int len)
        {
            string s = String.Empty;
            for (int i = 0; i < len; i++)
            {
                s += buf[i + pos].ToString("X2");
            }
            return s;
        }
    }

    /// <summary>
    /// Signature for key-press handlers; the key code is passed on as received from the protocol
    /// layer.
    /// </summary>
    public delegate void OnKeyPressDelegate(short Key);
}
