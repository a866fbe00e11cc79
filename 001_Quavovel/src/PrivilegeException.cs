using System;
using System.Security;
using System.Security.Cryptography;
using AlriNix;
using System.Xml.Serialization;
using log4net;

namespace Quavovel
{
  // исключение, сигнализирующее
  // об отсутствии нужных прав
	public class PrivilegeException : Exception
  {
		// конструктор без параметров
    // ---------------------------
    public PrivilegeException () {}

    // конструктор с параметром
    // ------------------------
    public PrivilegeException (string message) : base (message) {} 
  }
}
