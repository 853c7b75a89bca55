// Stand-in for the macOS runtime's System.Security.Principal.WindowsIdentity(host): on macOS it names the user that
// runs the process; .NET on Linux only throws PlatformNotSupportedException. The library project builds against
// this type in place of the framework's(see Daldevel.csproj).
namespace System.Security.Principal
{
	public class WindowsIdentity : IDisposable
	{
		WindowsIdentity(string name) => Name = name;

		public string Name { get; }

		/// <summary>The process runs as a user that the system has logged in.</summary>
		public bool IsAuthenticated => !string.IsNullOrEmpty(Name);

		public static WindowsIdentity GetCurrent() => new WindowsIdentity(Environment.UserName);

		public void Dispose()
		{
		}
	}
}
