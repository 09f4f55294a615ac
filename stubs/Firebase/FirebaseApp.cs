// Stand-in for the Firebase Unity SDK, App core (Firebase.FirebaseApp, DependencyStatus, LogLevel): the
// dependency check completes at once with Available. Not Firebase.
using System.Threading.Tasks;

namespace Firebase
{
	public enum DependencyStatus { Available, UnavailableOther }
	public enum LogLevel { Verbose, Debug, Info, Warning, Error, Assert }

	public sealed class FirebaseApp
	{
		static FirebaseApp defaultInstance;
		public static FirebaseApp DefaultInstance { get { return defaultInstance ?? (defaultInstance = new FirebaseApp()); } }
		public static LogLevel LogLevel { get; set; } = LogLevel.Info;

		public static Task<DependencyStatus> CheckAndFixDependenciesAsync() { return Task.FromResult(DependencyStatus.Available); }
	}
}
