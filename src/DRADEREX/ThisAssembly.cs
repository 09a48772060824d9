/// <summary>
/// Exposes the repository state as compile-time constants: branch, commit hash, tag and version
/// numbers, with each version part held as a string.
/// </summary>
internal class ThisAssembly
{
	public class Git
	{
		public const bool IsDirty = false;
		public const string IsDirtyString = "false";

		public const string Branch = "release-4.5.0-sr3";
		/// <summary>
		/// Commit is the first nine characters of Sha.
		/// </summary>
		public const string Commit = "a8bc75dcb";

		public const string Sha = "a8bc75dcbfaf46878088d5c9739f15ea7d3b840c";
		public const string Commits = "203";

		public const string Tag = "release-4.5.0-sr3";
		public const string BaseTag = "release-4.5.0-sr3";

		public class BaseVersion {
			public const string Major = "4";
			public const string Minor = "5";
			public const string Patch = "0";
		}

		public class SemVer {
			public const string Major = "4";
			public const string Minor = "5";
			/// <summary>
			/// Patch matches Commits (203), while BaseVersion.Patch is 0.
			/// </summary>
			public const string Patch = "203";
			public const string Label = "";
			public const string DashLabel = "";
			public const string Source = "File";
		}
	}
}
