/*
 * Same shape as RequestAttributes, but for simple device calls. An instance holds either a success
 * and failure event name or a success and failure SimpleDeviceHandler, set once by a constructor
 * and exposed through read-only properties.
 */
namespace Pinicola.Activity
{
	class SimpleDeviceAttributes
	{
		private string successEventName;
		private string failureEventName;

		private SimpleDeviceHandler successHandler;
		private SimpleDeviceHandler failureHandler;

		/// <summary>
		/// With this constructor both handler properties return null; with the other one, both
		/// event name properties do.
		/// </summary>
		public SimpleDeviceAttributes(string successEventName, string failureEventName)
		{
			this.successEventName = successEventName;
			this.failureEventName = failureEventName;
		}
		
		public SimpleDeviceAttributes(SimpleDeviceHandler successHandler, SimpleDeviceHandler failureHandler)
		{
			this.successHandler = successHandler;
			this.failureHandler = failureHandler;
		}
		
		public string SuccessEventName
		{
			get
			{
				return successEventName;
			}
		}
		
		public string FailureEventName
		{
			get
			{
				return failureEventName;
			}
		}
		public SimpleDeviceHandler SuccessHandler
		{
			get
			{
				return successHandler;
			}
		}
		public SimpleDeviceHandler FailureHandler
		{
			get
			{
				return failureHandler;
			}
		}
	}
}
