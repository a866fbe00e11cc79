using System;
using SydeVia.Hatch.PlumeCommunicator;
using SydeVia.Hatch.PlumeCommunicator.FileBasedPacketBuffer;

namespace SydeVia.Hatch.PlumeCommunicator.FileBasedPacketBuffer
{
	/// <summary>
	/// Buffer for packets, whitch was unable to receive.
	/// </summary>
	internal class BadPacketBuffer : PacketBuffer
	{
		/// <summary>
		/// Used as the file name suffix, so failed packets sit in files apart from the queue that
		/// shares the same prefix.
		/// </summary>
		private const string SavedPacketSuffix = "BadPacket_";
	
		#region Construct and Destruct
	
		public BadPacketBuffer(string filePrefix)
			: base(filePrefix)
		{

		}
	
		protected override string GetFileSuffix()
		{
			return SavedPacketSuffix;
		}
	
		#endregion

		#region Load
	
		/// <summary>
		/// Nothing to load because error on read from remote server.	
		/// </summary>
		protected override void Load()
		{
			
		}
	
	#endregion

	}
	
}
