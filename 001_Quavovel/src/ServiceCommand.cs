namespace Quavovel
{
  // СЕРВИСНЫЕ КОМАНДЫ
  // -----------------
	public enum ServiceCommand : int
	{
		// Печать отчета
		// -------------
		PrintReport = 0x81,

    // Открыта дверь
    // -------------
    SensorDoorOpen = 0xA0,

    // Вмешательство физическим воздействием
    // -------------------------------------    
    SensorTilt = 0xA1,
  }
}
