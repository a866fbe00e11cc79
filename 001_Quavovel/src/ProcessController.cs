/*
 * Launches an external executable from the application's directory with no window and no shell,
 * and can restart it each time it exits. The constructor starts it at once and rethrows argument,
 * Win32 and disposal failures as DeploymentException. On exit, subscribers to Exit are notified.
 * Stop removes the exit handler before killing, so a deliberate stop neither raises Exit nor
 * restarts.
 */
using System;
using System.Diagnostics;
using log4net;
using System.Reflection;
using System.IO;

namespace Quavovel
{
    class ProcessController
    {
        public delegate void ExitHandler();

        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private string processName;
        private Process process;
        private bool restartProcess;

        public ProcessController(string processName, bool restartProcess)
        {
            try
            {
                // A relative name is taken beside this program, where Windows looks first.
                this.processName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, processName);
                this.restartProcess = restartProcess;
                CreateProcess();

            }
            catch (ArgumentException ex)
            {
                throw new DeploymentException("Ошибка загрузки интерфейса.", ex);
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                throw new DeploymentException("Ошибка загрузки интерфейса.", ex);
            }
            catch (ObjectDisposedException ex)
            {
                throw new DeploymentException("Ошибка загрузки интерфейса.", ex);
            }
        }

        public void Stop()
        {
            if (!process.HasExited)
            {
                process.Exited -= new EventHandler(OnExited);
                process.Kill();
            }
        }

        public event ExitHandler Exit;

        private void CreateProcess()
        {
            ProcessStartInfo psInfo = new ProcessStartInfo(processName);
            psInfo.CreateNoWindow = true;
            psInfo.UseShellExecute = false;
            psInfo.WindowStyle= ProcessWindowStyle.Normal;
            // The child runs in its executable's folder, so relative paths it opens resolve there.
            psInfo.WorkingDirectory = Path.GetDirectoryName(Path.GetFullPath(processName));
            process = Process.Start(psInfo);
            process.Exited += new EventHandler(OnExited);
            // Exited fires only once this is true.
            process.EnableRaisingEvents = true;
        }

        private void OnExited(object sender, EventArgs e)
        {
            // Exit is raised before any restart.
            if (Exit != null)
            {
                Exit();
            }
            if (restartProcess)
            {
                // Starts again on the same Process object with its stored start settings.
                process.Start();
            }
        }
    }
}
