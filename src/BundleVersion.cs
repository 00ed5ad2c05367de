/// <summary>
/// Holds the bundle version as a compile-time constant string, "1.0.0".
/// </summary>
public static class BundleVersion {
	public const string getBundleVersion = "1.0.0";
}
