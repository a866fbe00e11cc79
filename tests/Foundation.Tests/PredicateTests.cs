/*
 * Checks how the predicate combinators treat missing operands. And and Not evaluate to false when
 * an operand is null, while Or evaluates only its present side and is false with neither. MemFunc1
 * without a function is false.
 */
using Predicate;
using Xunit;

namespace Foundation.Tests
{
    public class PredicateTests
    {
        /// <summary>
        /// Wraps a fixed bool in MemFunc1, which returns it on every Ensure.
        /// </summary>
        private static IPredicate Const(bool value)
        {
            return new MemFunc1(delegate { return value; });
        }

        [Fact]
        public void NullOperandsMakeAndAndNotFalseWhileOrIgnoresANullSide()
        {
            Assert.False(new And(Const(true), null).Ensure());
            Assert.False(new And(null, Const(true)).Ensure());
            Assert.True(new And(Const(true), Const(true)).Ensure());
            Assert.False(new Not(null).Ensure());
            Assert.True(new Not(Const(false)).Ensure());
            Assert.True(new Or(null, Const(true)).Ensure());
            Assert.True(new Or(Const(true), null).Ensure());
            Assert.False(new Or(null, null).Ensure());
            Assert.True(new Or(Const(false), Const(true)).Ensure());
            Assert.False(new MemFunc1(null).Ensure());
        }
    }
}
