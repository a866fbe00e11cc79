/*
 * Disjunction of two predicates; a null argument counts as false, so Or(null, null) is false.
 */
namespace Predicate {
    public class Or : IPredicate {
        private IPredicate arg1;
        private IPredicate arg2;

        public Or(IPredicate arg1, IPredicate arg2) {
            this.arg1 = arg1;
            this.arg2 = arg2;
        }

        public bool Ensure() {
            if (this.arg1 != null && this.arg2 != null) {
                // Short-circuit: arg2 is evaluated only when arg1 returns false.
                return this.arg1.Ensure() || this.arg2.Ensure();
            } else if (this.arg1 != null) {
                return this.arg1.Ensure();
            } else {
                // Reached when arg1 is null; if arg2 is also null the result is false.
                return this.arg2 != null && this.arg2.Ensure();
            }
        }
    }
}
