/*
 * Negates one predicate.
 */
namespace Predicate {
    public class Not : IPredicate {
        private IPredicate other;

        public Not(IPredicate other) {
            this.other = other;
        }

        public bool Ensure() {
            // A null operand yields false, not true, so Not(null) never holds.
            return this.other != null && !this.other.Ensure();
        }
    }
}
