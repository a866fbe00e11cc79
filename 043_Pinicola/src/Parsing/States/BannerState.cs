/*
 * Parser state for a banner element: each attribute callback writes into the shared data.Banner,
 * and the integer attributes are parsed with Convert.ToInt32. Format and overflow errors are
 * rethrown as ParsingException with a banner-specific message, and the original exception is
 * passed to it. A nested image opening only signals the event sink with tagImage. Closing the
 * banner builds it through the base CreateBanner before raising endTagBanner.
 */
using System;
using System.Reflection;
using log4net;
using Pinicola.Parsing.DataModel;

namespace Pinicola.Parsing.States
{
	internal class BannerState : State
	{
		public BannerState(IEventSink eventSink, StateMachineData data) : base(eventSink, data)
		{
		}

		/// <summary>
		/// The banner is built from the attributes collected so far before the end event is raised,
		/// so every attribute must already be assigned when this runs.
		/// </summary>
		public override void EndBanner()
		{
			this.CreateBanner();
			eventSink.CastEvent(endTagBannerEvent);
		}

		public override void BeginImage()
		{
			eventSink.CastEvent(tagImageEvent);
		}

		public override void AttributeName(string val)
		{
			data.Banner.Name = val;
		}

		public override void AttributeInterval(string val)
		{
			// Convert.ToInt32 accepts surrounding whitespace and a sign, so " -5 " yields -5.
			// "5px" raises FormatException and "2147483648" raises OverflowException, and both
			// become ParsingException.
			try {
				data.Banner.Interval = Convert.ToInt32(val);
			} catch (System.FormatException e) {
				throw new ParsingException("Неправильно задан параметр баннера interval.", e);
			} catch (System.OverflowException e) {
				throw new ParsingException("Неправильно задан параметр баннера interval.", e);
			}
		}

		public override void AttributeX(string val)
		{
			if (log.IsDebugEnabled)
				log.Debug("Присвоение параметра Banner.X");

			try {
				data.Banner.X = Convert.ToInt32(val);
			} catch (System.FormatException e) {
				throw new ParsingException("Неправильно задан параметр баннера x.", e);
			} catch (System.OverflowException e) {
				throw new ParsingException("Неправильно задан параметр баннера x.", e);
			}
		}

		public override void AttributeY(string val)
		{
			if (log.IsDebugEnabled)
				log.Debug("Присвоение параметра Banner.Y");

			try {
				data.Banner.Y = Convert.ToInt32(val);
			} catch (System.FormatException e) {
				throw new ParsingException("Неправильно задан параметр баннера y.", e);
			} catch (System.OverflowException e) {
				throw new ParsingException("Неправильно задан параметр баннера y.", e);
			}
		}

		public override void AttributeHeight(string val)
		{
			if (log.IsDebugEnabled)
				log.Debug("Присвоение параметра Banner.Height");

			try {
				data.Banner.Height = Convert.ToInt32(val);
			} catch (System.FormatException e) {
				throw new ParsingException("Неправильно задан параметр баннера height.", e);
			} catch (System.OverflowException e) {
				throw new ParsingException("Неправильно задан параметр баннера height.", e);
			}
		}

		public override void AttributeWidth(string val)
		{
			if (log.IsDebugEnabled)
				log.Debug("Присвоение параметра Banner.Width");

			try {
				data.Banner.Width = Convert.ToInt32(val);
			} catch (System.FormatException e) {
				throw new ParsingException("Неправильно задан параметр баннера width.", e);
			} catch (System.OverflowException e) {
				throw new ParsingException("Неправильно задан параметр баннера width.", e);
			}
		}

		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Event instances are static, so all BannerState objects share the same ones.
		/// </summary>
		public static readonly MachineEvent tagImageEvent = new MachineEvent("tagImage");
		public static readonly MachineEvent endTagBannerEvent = new MachineEvent("endTagBanner");
	}
}
