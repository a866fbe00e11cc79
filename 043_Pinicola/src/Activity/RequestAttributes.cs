/*
 * Describes the two outcomes of a request, either as a pair of event names or as a pair of
 * RequestHandler values. Which pair is filled depends on the constructor used, and the properties
 * only read it back.
 */
namespace Pinicola.Activity
{
	class RequestAttributes
	{
		private string successEventName;
		private string failureEventName;

		private RequestHandler successHandler;
		private RequestHandler failureHandler;

		/// <summary>
		/// With this constructor both handler fields stay null, and with the other one both name
		/// fields do, so the unused pair always reads as null through its properties.
		/// </summary>
		public RequestAttributes(string successEventName, string failureEventName)
		{
			this.successEventName = successEventName;
			this.failureEventName = failureEventName;
		}
		
		public RequestAttributes(RequestHandler successHandler, RequestHandler failureHandler)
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
		public RequestHandler SuccessHandler
		{
			get
			{
				return successHandler;
			}
		}
		public RequestHandler FailureHandler
		{
			get
			{
				return failureHandler;
			}
		}
	}
}
