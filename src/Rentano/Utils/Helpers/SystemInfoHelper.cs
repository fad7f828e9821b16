using System;
using System.Security.Principal;
using Microsoft.Win32;

namespace Rentano.Utils.Helpers
{
	/// <summary>
	/// Klasa zawiera pomocnicze metody związane z informacjami o systemie
	/// </summary>
	public class SystemInfoHelper
	{
		/// <summary>
		/// Metoda ustala czy bieżący użytkownik ma uprawnienia administratora
		/// </summary>
		/// <returns>Wartość boolean</returns>
		public virtual bool IsCurrentUserAdministrator()
		{
			// Under UAC a filtered token is not in the Administrator role, so this returns true
			// only in an elevated process.
			WindowsIdentity identity = WindowsIdentity.GetCurrent();
			WindowsPrincipal principal = new WindowsPrincipal(identity);
			return principal.IsInRole(WindowsBuiltInRole.Administrator);
		}

		/// <summary>
		/// Metoda zwraca liczbę niezamkniętych sesji interaktywnych na maszynie
		/// </summary>
		/// <returns>Liczba niezamkniętych sesji interaktywnych</returns>
		public virtual int GetNumberOfLoggedInteractiveUsers()
		{
			int result = 0;
			string[] subKeyNames = Registry.Users.GetSubKeyNames();       

			// Without admin rights other users' hives cannot be read, so the method assumes just
			// the current session and returns 1.
			if (!IsCurrentUserAdministrator())
				return 1;

			foreach (var subKeyName in subKeyNames)
			{                
				// S-1-5-21 is the prefix of domain and local account SIDs, which leaves out
				// built-in accounts such as SYSTEM or the _Classes keys.
				if (subKeyName.ToUpper().StartsWith("S-1-5-21"))
				{
					try {                      
						// Throws on keys that are not valid SIDs, and the empty catch then skips
						// them, along with keys that cannot be opened or have no Volatile
						// Environment.
						new SecurityIdentifier(subKeyName);                        
						using (var subKey = Registry.Users.OpenSubKey(subKeyName))
						{
							using (var volatileEnvironment = subKey.OpenSubKey("Volatile Environment"))
							{
								// Volatile Environment is filled only while a user is logged on,
								// so a non-empty key counts one active session.
								if (volatileEnvironment.ValueCount > 0)
									result++;
							}
						}
					}
					catch (Exception)
					{
					}
				}
			}

			return result;
		}

        /// <summary>
        /// Metoda ustala czy system to Windows Vista.
        /// </summary>
        /// <remarks>
        /// Jeżeli kod w HelpersNativeMethods.LoadLibrary lub HelpersNativeMethods.GetProcAddress zwróci 0 to znaczy, że wskaźnik pliku faktycznie nie może być znaleziony.
        /// </remarks>
        /// <returns>Wartość boolean</returns>
        public virtual bool IsReallyVista()
        {
            // The check asks for an API export instead of a version number, so it returns true on
            // Vista and on every later Windows that still exports CreateThreadpoolWait.
            var libraryHandle = HelpersNativeMethods.LoadLibrary("kernel32");
            if (libraryHandle.ToInt64() != 0)
                if (HelpersNativeMethods.GetProcAddress(libraryHandle, "CreateThreadpoolWait").ToInt64() != 0)
                    return true;
            return false;
        }
	}
}
