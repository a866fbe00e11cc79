/*
 * Contract for events that exposes only a read-only name.
 */
namespace FiniteStateMachine
{
    public interface IBaseEvent
    {
        string Name
        {
            get;
        }
    }
}
