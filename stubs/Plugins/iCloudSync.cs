// Stand-in for the iCloudSync plug-in: cloud save is unsupported here.
public static class iCloudSync
{
    public static bool IsCloudSaveSupported() { return false; }
}
