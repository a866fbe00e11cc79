/*
 * Defines a card reader state machine on top of AsyncStateMachine. It publishes the reader's named
 * events as static fields and routes the base class's wait, lock, unlock, reset and active-event
 * hooks to static members of CardReaderEvents.
 */
namespace SydeVia.SolneFen.Automaton
{
    public class CardReaderStateMachine : AsyncStateMachine
    {
        /// <summary>
        /// Each event is created once per type, named by a string that matches its field name, and
        /// shared by every instance and caller.
        /// </summary>
        public static CardReaderEvents CancelEvent = new CardReaderEvents("CancelEvent");
        public static CardReaderEvents StartEvent = new CardReaderEvents("StartEvent");
        public static CardReaderEvents CardInsertedEvent = new CardReaderEvents("CardInsertedEvent");
        public static CardReaderEvents CardWaitTimeoutEvent = new CardReaderEvents("CardWaitTimeoutEvent");
        public static CardReaderEvents PinWaitTimeoutEvent = new CardReaderEvents("PinWaitTimeoutEvent");
        public static CardReaderEvents CheckCardTimerTickEvent = new CardReaderEvents("CheckCardTimerTickEvent");

        /// <summary>
        /// All hooks call static members, so every instance of this machine works against one
        /// shared event set and lock.
        /// </summary>
        protected override bool WaitEvents() { return CardReaderEvents.Wait(); }
        protected override void LockEvents() { CardReaderEvents.Lock(); }
        protected override void UnlockEvents() { CardReaderEvents.Unlock(); }
        protected override void ResetEvents() { CardReaderEvents.Reset(); }
        protected override System.Collections.IList ActiveEvents { get { return CardReaderEvents.ActiveEvents; } }
    }
}
