/*
 * Keeps a screen control's timers by name. Adding a timer assigns it the owning control as its
 * parent, and lookups by an unknown name fail instead of returning null.
 */
using System;
using System.Collections;

namespace Pinicola.Visualization.Controls
{
	/// <summary>
	/// Summary description for Chronometer.
	/// </summary>
	public class ChronometerList
	{
		private BaseControl	parent	= null;
		private Hashtable	chronometers	= new Hashtable();

		internal ChronometerList( BaseControl parent )
		{
			this.parent	= parent;
		}

		/// <summary>
		/// Throws ArgumentException naming the missing timer instead of returning null. Names are
		/// compared case-sensitively.
		/// </summary>
		public Chronometer this[ string name ]
		{
			get
			{
				if ( !chronometers.Contains( name ) )
					throw new ArgumentException( "Нет таймера с именем '" + name + "'", "name" );

				return (Chronometer) chronometers[ name ];
			}
		}

		internal ICollection Values
		{
			get
			{
				return chronometers.Values;
			}
		}

		/// <summary>
		/// Parent is set before insertion. Hashtable.Add throws ArgumentException for a duplicate
		/// name, leaving the existing timer in place.
		/// </summary>
		internal void Add( Chronometer chronometer )
		{
			chronometer.Parent	= parent;
			chronometers.Add( chronometer.Name, chronometer );
		}

		/// <summary>
		/// Builds a new Event from eventName and wraps it in a Chronometer, so callers outside the
		/// assembly can add timers by name.
		/// </summary>
		public void Add( string name, bool isEnabled, int timeout, string eventName )
		{
			Pinicola.Activity.Event chronometerEvent = new Pinicola.Activity.Event( eventName );

			Add( new Chronometer( name, isEnabled, timeout, chronometerEvent ) );
		}

		public bool Contains( string name )
		{
			return chronometers.Contains( name );
		}
	}
}
