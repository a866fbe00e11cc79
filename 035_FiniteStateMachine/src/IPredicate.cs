/*
 * Delegate type for a parameterless condition returning true or false.
 */
namespace FiniteStateMachine
{
    public delegate bool Predicate();
}
