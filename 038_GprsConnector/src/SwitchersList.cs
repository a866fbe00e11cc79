/*
 * An internal ArrayList subclass that adds no members of its own.
 */
using System.Collections;

namespace GprsConnector
{
 internal class SwitchersList : ArrayList
	{
   public SwitchersList() : base()
			{
			}
		}
}
