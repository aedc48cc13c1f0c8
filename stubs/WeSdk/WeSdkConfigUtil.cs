// Stand-in for WeSdk (WeSdk.Api): WeSdkConfigUtil, whose channel comes from the environment.
using System;

namespace WeSdk.Api
{
    public static class WeSdkConfigUtil
    {
        public static string GetChannel()
        {
            return Environment.GetEnvironmentVariable("WESDK_CHANNEL") ?? "official";
        }
    }
}
