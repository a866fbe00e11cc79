/*
 * Ends the Windows session, or shuts down or restarts the computer, through ExitWindowsEx.
 * ExitWindows first calls EnableToken to turn on the shutdown privilege in the current process's
 * token, and only then makes the exit call. Each Win32 call that returns zero raises a
 * PrivilegeException whose message carries the last Win32 error code where one is read.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Quavovel
{
  // УПРАВЛЕНИЕ ЗАВЕРШЕНИЕМ РАБОТЫ WINDOWS
  // -------------------------------------
  public class WindowsController
  {
    /// <summary>
    /// The token is opened with both of these access rights OR'ed together, so it can be queried
    /// and have its privileges adjusted.
    /// </summary>
    private const int TOKEN_ADJUST_PRIVILEGES = 0x20;
    private const int TOKEN_QUERY = 0x8;
    private const int SE_PRIVILEGE_ENABLED = 0x2;
    private const int EWX_FORCE = 0x4;
    private const string SE_SHUTDOWN_NAME = "SeShutdownPrivilege";

    /// <summary>
    /// SetLastError = true on these imports is what lets Marshal.GetLastWin32Error report the code
    /// of a failed call.
    /// </summary>
    [DllImport("advapi32.dll", SetLastError = true)]
    private static extern int OpenProcessToken(IntPtr processHandle, int desiredAccess, ref IntPtr tokenHandle);

    [DllImport("advapi32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
    private static extern int LookupPrivilegeValue(string systemName, string name, ref LUID luid);

    [DllImport("advapi32.dll", SetLastError = true)]
    private static extern int AdjustTokenPrivileges(IntPtr tokenHandle, int disableAllPrivileges, ref TOKEN_PRIVILEGES newState, int bufferLength, IntPtr previousState, IntPtr returnLength);

    [DllImport("user32.dll", SetLastError = true)]
    private static extern int ExitWindowsEx(int flags, int reserved);

    // Завершает сеанс, выключает или перезагружает компьютер
    // -------------------------------------------------------
    public static void ExitWindows(RestartOptions how, bool force)
    {
      EnableToken(SE_SHUTDOWN_NAME);
      // The RestartOptions value is passed as the ExitWindowsEx flags; force adds the EWX_FORCE
      // bit to whatever bits it already carries.
      int flags = (int)how;
      if (force)
        flags |= EWX_FORCE;
      // The privilege must already be enabled here, which is why EnableToken runs first; a zero
      // return means the exit request failed.
      if (ExitWindowsEx(flags, 0) == 0)
        throw new PrivilegeException("Ошибка завершения работы Windows: " + Marshal.GetLastWin32Error() + ".");
    }

    // Дает процессу указанную привилегию
    // ----------------------------------
    private static void EnableToken(string privilege)
    {
      IntPtr tokenHandle = IntPtr.Zero;
      LUID privilegeLuid = new LUID();
      if (OpenProcessToken(Process.GetCurrentProcess().Handle, TOKEN_ADJUST_PRIVILEGES | TOKEN_QUERY, ref tokenHandle) == 0)
        throw new PrivilegeException("Не удалось открыть маркер процесса: " + Marshal.GetLastWin32Error() + ".");
      // A null system name looks the privilege up on the local computer.
      if (LookupPrivilegeValue(null, privilege, ref privilegeLuid) == 0)
        throw new PrivilegeException("Не найдена привилегия " + privilege + ".");
      TOKEN_PRIVILEGES newPrivileges = new TOKEN_PRIVILEGES();
      // Only one LUID and attribute pair is sent, and the struct's marshalled size is passed as
      // the buffer length.
      newPrivileges.PrivilegeCount = 1;
      newPrivileges.Privileges.pLuid = privilegeLuid;
      newPrivileges.Privileges.Attributes = SE_PRIVILEGE_ENABLED;
      if (AdjustTokenPrivileges(tokenHandle, 0, ref newPrivileges, Marshal.SizeOf(newPrivileges), IntPtr.Zero, IntPtr.Zero) == 0)
        throw new PrivilegeException("Не удалось получить привилегию " + privilege + ".");
    }
  }
}
