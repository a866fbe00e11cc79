/*
 * An ArrayList subclass that adds no members of its own.
 */
using System.Collections;

namespace GprsConnector
{
	public class GuardsList:ArrayList
	{
		public GuardsList()
		{
		}
	}
}
