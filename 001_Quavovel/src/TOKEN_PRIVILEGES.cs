using System.Runtime.InteropServices;

namespace Quavovel
{
  // ПОЛНОМОЧИЯ МАРКЕРА
  // ------------------
  [StructLayout (LayoutKind.Sequential, Pack = 1)]
  internal struct TOKEN_PRIVILEGES
  {
    // Размер массива
    // --------------
    public int PrivilegeCount;

    // Информация
    // ----------
    public LUID_AND_ATTRIBUTES Privileges;
  }
}
