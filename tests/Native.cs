using System.Linq;
using com.fy.sdk;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// The bridges are static singletons: the tests share them and must not run in parallel.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FYSDK.Tests
{
    /// <summary>What reached the native side, and what the host sends on its own.</summary>
    static class Native
    {
        public static JObject LastCall(string func)
        {
            // Takes the most recent matching call; Last throws if the function was never called.
            return JObject.Parse(FYSDKBridge.Calls.Last(call => call.func == func).json);
        }

        public static void HostSends(string gameObject, string method, string status, JObject data)
        {
            JObject json = new JObject { ["status"] = status, ["message"] = "from host", ["data"] = data };
            // Find returns null for a missing or inactive object, so this throws before any
            // message is sent.
            GameObject.Find(gameObject).SendMessage(method, json.ToString());
        }
    }
}
