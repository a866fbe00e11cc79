/*
 * Plain holder for a stored request's type, parameter string and the names of its success and
 * failure events; each starts as an empty string.
 */
using System;


namespace Pinicola.Parsing.DataModel {
	/// <summary>
	/// Параметры хранимого запроса.
	/// </summary>
	class RequestParams {
		string type = string.Empty;
		string parameters = string.Empty;
		string successEvent = string.Empty;
		string failureEvent = string.Empty;
		
		public RequestParams() {}
		
		public string Type {
			get { return this.type; }
			set { this.type = value; }
		}
		
		public string Parameters {
			get { return this.parameters; }
			set { this.parameters = value; }
		}

		/// <summary>
		/// The setters do no checks, so null or empty event names are stored as given.
		/// </summary>
		public string SuccessEvent {
			get { return this.successEvent; }
			set { this.successEvent = value; }
		}

		public string FailureEvent {
			get { return this.failureEvent; }
			set { this.failureEvent = value; }
		}
	}
}
