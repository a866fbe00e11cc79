/*
 * Adapts a parameterless bool delegate into a predicate node.
 */
namespace Predicate {
    public delegate bool BoolFunc1();

    public class MemFunc1 : IPredicate {
        private BoolFunc1 func;

        public MemFunc1(BoolFunc1 func) {
            this.func = func;
        }

        public bool Ensure() {
            // A null delegate counts as false.
            return this.func != null && this.func();
        }
    }
}
