using System.Runtime.InteropServices;

namespace Quavovel
{
  // ЛОКАЛЬНАЯ УНИКАЛЬНАЯ ИДЕНТИФИКАЦИОННАЯ ИНФОРМАЦИЯ
  // --------------------------------------------------
  [StructLayout (LayoutKind.Sequential, Pack = 1)]
  internal struct LUID
  {
    // Младшая часть
    // -------------
    public int LowPart;

    // Старшая часть
    // -------------
    public int HighPart;
  }
}
