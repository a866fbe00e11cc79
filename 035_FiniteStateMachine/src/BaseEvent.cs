/*
 * Event base class whose name alone is what triggered transitions compare when deciding a match.
 */
namespace FiniteStateMachine
{
    using System;
    public abstract class BaseEvent : IBaseEvent
    {
        private String name;
        public BaseEvent( string name )
        {
            this.name = name;
        }

        public string Name
        {
            get
            {
                return name;
            }
        }
    }
}
