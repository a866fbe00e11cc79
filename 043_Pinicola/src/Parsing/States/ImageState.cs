/*
 * Parser state for an image element: Name and File go straight into the shared data.Image, and
 * closing the element creates the image resource through the base class before raising
 * endTagImage. Debug messages here are logged without an IsDebugEnabled check.
 */
using System.Reflection;
using log4net;
using Pinicola.Parsing.DataModel;

namespace Pinicola.Parsing.States
{
	internal class ImageState : State
	{
		public ImageState(IEventSink eventSink, StateMachineData data) : base(eventSink, data)
		{	
		}
		
		public override void EndImage()
		{
			log.Debug("Создание изображения.");
			CreateImageResource();
			eventSink.CastEvent(endTagImageEvent);
		}
		
		public override void AttributeName(string val)
		{
			log.Debug("Присвоение параметра Image.Name");
			data.Image.Name = val;
		}
		
		public override void AttributeFile(string val)
		{
			log.Debug("Присвоение параметра Image.File");
			data.Image.File = val;
		}
		
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		public static readonly MachineEvent endTagImageEvent = new MachineEvent("endTagImage");
	}
}
