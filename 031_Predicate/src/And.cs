/*
 * Conjunction of two predicates; any null argument makes it false.
 */
namespace Predicate {
    public class And : IPredicate {
        private IPredicate arg1;
        private IPredicate arg2;

        public And(IPredicate arg1, IPredicate arg2) {
            this.arg1 = arg1;
            this.arg2 = arg2;
        }

        public bool Ensure() {
            // Short-circuit: arg2.Ensure runs only after arg1.Ensure returns true.
            return this.arg1 != null && this.arg2 != null && this.arg1.Ensure() && this.arg2.Ensure();
        }
    }
}
