/*
 * Parser state for a ScanCode tag. It converts the shift, alt, ctrl and code attribute strings
 * into typed fields of data.ScanCode and wraps conversion errors in ParsingException. On the
 * closing tag it calls CreateScanCode, then casts endTagScanCode.
 */
using System;
using Pinicola.Parsing;
using Pinicola.Parsing.DataModel;

namespace Pinicola.Parsing.States
{
	internal class ScanCodeState : State
	{
		public ScanCodeState(IEventSink eventSink, StateMachineData data)
			: base(eventSink, data)
		{
		}

		public override void EndScanCode()
		{
			CreateScanCode();
			eventSink.CastEvent(endTagScanCodeEvent);
		}

		#region MachineEvents

		public static readonly MachineEvent endTagScanCodeEvent = new MachineEvent("endTagScanCode");

		#endregion

		public override void AttributeShift(string val)
		{
			try
			{
				// Convert.ToBoolean accepts "true" or "false" in any letter case, with surrounding
				// spaces allowed. Other text such as "1" or "yes" raises FormatException, which is
				// rethrown as ParsingException.
				data.ScanCode.Shift = Convert.ToBoolean(val);
			}
			catch (FormatException e)
			{
				throw new ParsingException("Ошибка чтения параметра shift.", e);
			}
		}

		public override void AttributeAlt(string val)
		{
			try
			{
				data.ScanCode.Alt = Convert.ToBoolean(val);
			}
			catch (FormatException e)
			{
				throw new ParsingException("Ошибка чтения параметра alt.", e);
			}
		}

		public override void AttributeCtrl(string val)
		{
			try
			{
				data.ScanCode.Ctrl = Convert.ToBoolean(val);
			}
			catch (FormatException e)
			{
				throw new ParsingException("Ошибка чтения параметра ctrl.", e);
			}
		}

		public override void AttributeCode(string val)
		{
			try
			{
				// For example, "65" gives 65, while "abc" fails with FormatException. "3000000000"
				// exceeds Int32 and fails with OverflowException, and both failures become
				// ParsingException.
				data.ScanCode.Code = Convert.ToInt32(val);
			}
			catch (FormatException e)
			{
				throw new ParsingException("Ошибка чтения параметра code.", e);
			}
			catch (OverflowException e)
			{
				throw new ParsingException("Ошибка чтения параметра code.", e);
			}
		}
	}
}
