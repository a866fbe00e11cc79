using System;
using System.ServiceProcess;
using log4net;

namespace Quavovel
{
	/// <summary>
	/// Служба Quavovel: запускает Launcher и передает ему команды службы.
	/// </summary>
	public class QuavovelService : ServiceBase
	{
		private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		private const string consoleOption = "--console";
		private const string quitCommand = "quit";

		private Launcher launcher = new Launcher();

		public QuavovelService()
		{
			ServiceName = "QuavovelService.exe";
		}

		protected override void OnStart(string[] args)
		{
			launcher.StartUp();
		}

		protected override void OnStop()
		{
			launcher.Stop();
		}

		protected override void OnCustomCommand(int command)
		{
			launcher.ServiceCommandAcceptor.OnCommand(command);
		}

		/// <summary>
		/// Запускает службу; с ключом --console работает в терминале и принимает коды команд
		/// службы со стандартного ввода, по одному в строке, до конца ввода или строки quit.
		/// </summary>
		public static int Main(string[] args)
		{
			log4net.Config.XmlConfigurator.Configure();
			QuavovelService service = new QuavovelService();
			if (Array.IndexOf(args, consoleOption) < 0)
			{
				ServiceBase.Run(service);
				return 0;
			}

			try
			{
				service.OnStart(args);
			}
			catch (DeploymentException ex)
			{
				log.Fatal("Ошибка запуска сервиса Quavovel.", ex);
				Console.Error.WriteLine(ex.Message);
				service.OnStop();
				return 1;
			}

			string line;
			while ((line = Console.ReadLine()) != null && line.Trim() != quitCommand)
			{
				line = line.Trim();
				try
				{
					if (line.Length > 0)
					{
						service.OnCustomCommand(Convert.ToInt32(line, line.StartsWith("0x") ? 16 : 10));
					}
				}
				catch (FormatException)
				{
					Console.Error.WriteLine("Неизвестная команда: " + line);
				}
				catch (OverflowException)
				{
					Console.Error.WriteLine("Неизвестная команда: " + line);
				}
			}
			service.OnStop();
			return 0;
		}
	}
}
