using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

// The tests on port 2000 and on the one process-wide log must not run beside each other.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DB3APIUS.Tests
{
    internal static class TestSetup
    {
        /// <summary>
        /// MessageCenter needs the Log folder before the first library call.
        /// </summary>
        [ModuleInitializer]
        internal static void CreateLogFolder()
        {
            Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "Log"));
        }
    }
}
