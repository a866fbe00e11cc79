using System;

namespace SydeVia.Hatch.PlumeCommunicator
{
	/// <summary>
	/// Представляет метод, вызываемый при изменении состоянии буфера пакетов. 
	/// </summary>
	public delegate void PacketBufferStateChangedHandler();

	/// <summary>
	/// Представляет метод, вызываемый при изменении состоянии буфера пакетов. 
	/// </summary>
	/// <param name="packetId">Пакет передан.</param>
	public delegate void PacketBufferStateChangedMarkedHandler(Guid packetId);

}
