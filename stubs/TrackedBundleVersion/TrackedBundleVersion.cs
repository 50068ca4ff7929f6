// Stand-in for the bundle-version tracker's generated TrackedBundleVersion class.
public class TrackedBundleVersionInfo
{
	public string version;
}

public class TrackedBundleVersion
{
	public static readonly TrackedBundleVersion Instance = new TrackedBundleVersion();

	public TrackedBundleVersionInfo current = new TrackedBundleVersionInfo { version = "1.0.0" };

	public static int CurrentAndroidBundleVersionCode { get { return 1; } }
}
