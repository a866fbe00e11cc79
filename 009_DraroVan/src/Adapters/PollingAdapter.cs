/*
 * Runs a background loop that reads the device status about every 100 ms. When the status code
 * differs from the last one, it invokes the DorriTia input mapped to that code in a table built in
 * the constructor. Failed reads are reported to the state machine on each try. All of these inputs
 * fire on the poll thread.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Threading;
using DraroVan.Automata.DorriTiaAutomaton;
using log4net;

namespace DraroVan.Adapters
{
    /// <summary>
    /// Polls the device status on a background thread. Each new status code is turned into a call
    /// on the DorriTia state machine.
    /// </summary>
    class PollingAdapter : IPollingAdapter
    {
        /// <summary>
        /// Nested delegate; inside this class Action means this type, not System.Action, so the
        /// table entries and the cast in Poll both use it.
        /// </summary>
        private delegate void Action();

        public PollingAdapter(DorriTiaStateMachine dorriTiaStateMachine) {
            this.dorriTiaStateMachine = null;
            this.currStatus = 0;
            this.dorriTiaStateMachine = dorriTiaStateMachine;
            pollThread = new Thread(PollProcess);
            // Background thread, so a running poll loop does not keep the process alive on its
            // own.
            pollThread.IsBackground = true;
            actions = new Hashtable();
            // Keys are boxed ints; a lookup that finds no entry returns null, which Poll skips.
            actions[64] = new Action(this.dorriTiaStateMachine.SafePowerUpReceived);
            actions[65] = new Action(this.dorriTiaStateMachine.SafePowerUpWithBillInAcceptorReceived);
            actions[66] = new Action(this.dorriTiaStateMachine.SafePowerUpWithBillInStackerReceived);
            actions[26] = new Action(this.dorriTiaStateMachine.SafeDisabledReceived);
            actions[17] = new Action(this.dorriTiaStateMachine.SafeEnabledReceived);
            actions[19] = new Action(this.dorriTiaStateMachine.SafeEscrowReceived);
            actions[73] = new Action(this.dorriTiaStateMachine.SafeFailureReceived);
            actions[69] = new Action(this.dorriTiaStateMachine.SafeJamInAcceptorReceived);
            actions[70] = new Action(this.dorriTiaStateMachine.SafeJamInStackerReceived);
            actions[22] = new Action(this.dorriTiaStateMachine.SafeStackedReceived);
            actions[21] = new Action(this.dorriTiaStateMachine.SafeVendValidReceived);
            actions[68] = new Action(this.dorriTiaStateMachine.SafeStackerOpenReceived);
            actions[67] = new Action(this.dorriTiaStateMachine.SafeStackerFullReceived);
        }

        public void StartPolling() {
            if (log.IsDebugEnabled) {
                log.Debug("Начат опрос купюроприемника.");
            }
            // The thread is built once in the constructor and a Thread can be started only once,
            // so call this at most once per adapter.
            pollThread.Start();
        }

        public void StopPolling() {
            if (log.IsDebugEnabled) {
                log.Debug("Завершен опрос купюроприемника.");
            }
            if (pollThread.IsAlive) {
                pollThread.Abort();
            }
        }

        private void PollProcess() {
            try {
                while (true) {
                    Poll();
                }
            }
            catch (Exception e) {
                // Any exception from Poll or from a handler ends the loop here; it is logged, the
                // thread exits and polling does not restart by itself.
                log.Error("ОШИБКА ОПРОСА КУПЮПРОПРИЕМНИКА: ", e);
            }
        }

        private void Poll() {
            var flag = false;
            while (!flag) {
                Thread.Sleep(100);
                if (!Driver.Instance.ReadStatus()) {
                    dorriTiaStateMachine.SafeReadStatusError(Driver.Instance.ResultDescription);
                }
                else if (currStatus != Driver.Instance.StatusCode) {
                    currStatus = Driver.Instance.StatusCode;
                    flag = true;
                }
            }
            var action = (Action) actions[Driver.Instance.StatusCode];
            if (action != null) {
                if (log.IsDebugEnabled) {
                    log.Debug("currentAction = " + action.Method.Name + "  status code = " + Driver.Instance.StatusCode.ToString("x"));
                }
                action();
            }
        }

        #region Поля

        private readonly static ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private Thread pollThread;
        private Hashtable actions;
        private DorriTiaStateMachine dorriTiaStateMachine;
        private int currStatus;

        #endregion
    }
}
