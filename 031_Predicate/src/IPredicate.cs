/*
 * Contract for condition nodes that And, Or and Not compose.
 */
namespace Predicate {
    public interface IPredicate {
        bool Ensure();
    }
}
