using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

using log4net;
using log4net.Config;

using Pinicola.Parsing;
using Pinicola.ScreenDevice;

namespace Pinicola
{
	/// <summary>
	/// Точка входа: создаёт форму и менеджер, разбирает файл интерфейса, запускает сценарии и
	/// показывает первый экран.
	/// </summary>
	public class Program
	{
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		[STAThread]
		public static int Main()
		{
			XmlConfigurator.Configure();
			Application.ThreadException += new ThreadExceptionEventHandler(OnThreadException);
			try
			{
				MainForm form = new MainForm();
				Manager manager = Manager.Instance;
				manager.InterfaceManager.Initialize(form, form);

				XmlAdapter.XmlReaderAdapter adapter = new XmlAdapter.XmlReaderAdapter(manager.InterfaceFilename);
				new StateMachineListener().Subscribe(adapter);
				adapter.Parse();

				manager.InitializeScriptAdapter();
				manager.StartScript();
				manager.StartInterface();

				Application.Run(form);
				return 0;
			}
			catch(Exception e)
			{
				log.Fatal("Ошибка запуска интерфейса.", e);
				return 1;
			}
		}

		/// <summary>
		/// An error in an event handler is logged, and the screen goes on.
		/// </summary>
		private static void OnThreadException(object sender, ThreadExceptionEventArgs e)
		{
			log.Error("Ошибка обработки события.", e.Exception);
		}
	}
}
