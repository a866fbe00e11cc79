namespace Quavovel
{
  // ВЫРАВНИВАНИЕ
  // ------------
  internal enum Alignment: int
  {
    // Слева
    // -----
    Left = 0,

    // Справа
    // ------
    Right = 1,

    // По центру
    // ---------
    Center = 2
  }
}
