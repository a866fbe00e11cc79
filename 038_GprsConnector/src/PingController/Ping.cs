using System;
using System.Net.NetworkInformation;

namespace GprsConnector.PingController
{
	/// <summary>
	/// Эхо-запросы ICMP к узлу.
	/// </summary>
	internal class Ping
	{
		/// <summary>
		/// Отправляет count эхо-запросов размером packetSize байт, ожидая каждый ответ timeout мс,
		/// и возвращает число полученных ответов. Ошибка отправки (например, неизвестное имя узла)
		/// - исключение.
		/// </summary>
		public static uint PingHost(string host, int packetSize, uint count, uint timeout)
		{
			uint replies = 0;
			byte[] buffer = new byte[packetSize];
			using (System.Net.NetworkInformation.Ping ping = new System.Net.NetworkInformation.Ping())
			{
				for (uint i = 0; i < count; i++)
				{
					if (ping.Send(host, (int)timeout, buffer).Status == IPStatus.Success)
					{
						replies++;
					}
				}
			}
			return replies;
		}
	}
}
