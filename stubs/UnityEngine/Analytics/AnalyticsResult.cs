// Stand-in for UnityEngine.Analytics.AnalyticsResult.
namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok
    }
}
