/*
 * Holds one settable name string that starts out empty instead of null.
 */
using System;

namespace Pinicola.Parsing.DataModel {
	internal class BackgroundImageParams {
		private string name = System.String.Empty;
		
		public BackgroundImageParams() {}
		
		public String Name {
			get { return name; }
			set { name = value; }
		}
	}
}
