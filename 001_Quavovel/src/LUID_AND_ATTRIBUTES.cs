using System.Runtime.InteropServices;

namespace Quavovel
{
  // ЛОКАЛЬНАЯ УНИКАЛЬНАЯ ИДЕНТИФИКАЦИОННАЯ ИНФОРМАЦИЯ
  // С АТТРИБУТАМИ
  // -------------------------------------------------
  [StructLayout (LayoutKind.Sequential, Pack = 1)]
  internal struct LUID_AND_ATTRIBUTES
  {
    // Локальная уникальная идентификационная информация
    // -------------------------------------------------
    public LUID pLuid;

    // Атрибуты
    // -------
    public int Attributes;
  }
}
