/*
 * Starts and stops the service. StartUp prepares the domain environment, creates the adapter and
 * launches the front-end and key-listener processes. It then builds and initializes the main state
 * machine and wraps it in a service command translator. Stop only ends the two external processes.
 */
namespace Quavovel
{
    using System.Reflection;

    using log4net;

    using Quavovel.Automata.QuavovelAutomaton;
    using Quavovel.MessageMapping;

    public class Launcher
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private IQuavovelStateMachine quavovelStateMachine;

        private IServiceCommandAcceptor serviceCommandAcceptor;

        public Launcher()
        {
        }

        /// <summary>
        /// The adapter comes from the initialized environment and is handed to the state machine
        /// before Initialize is called on it.
        /// </summary>
        public void StartUp()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Вызван метод запуска сервиса Quavovel.");
            }

            DomainEnvironment.Instance.Initialize();

            Adapter adapter = DomainEnvironment.Instance.CreateAdapter();

            DomainEnvironment.Instance.StartFrontEndProcess();
            DomainEnvironment.Instance.StartKeyListenerProcess();

            this.quavovelStateMachine = new QuavovelStateMachine(adapter);
            this.quavovelStateMachine.Initialize();

            this.serviceCommandAcceptor = new ServiceCommandTranslator(this.quavovelStateMachine);
        }
        
        public void Stop()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Завершение процесса интерфейса.");
            }

            // Each process is stopped only if the environment currently holds one.
            if (DomainEnvironment.Instance.InterfaceProcess != null)
            {
                DomainEnvironment.Instance.InterfaceProcess.Stop();
            }
            if (DomainEnvironment.Instance.KeyListenerProcess != null)
            {
                DomainEnvironment.Instance.KeyListenerProcess.Stop();
            }
        }

        /// <summary>
        /// This is null until StartUp has run.
        /// </summary>
        public IServiceCommandAcceptor ServiceCommandAcceptor
        {
            get
            {
                return this.serviceCommandAcceptor;
            }
        }
    }
}
