// Stand-in for Unity's SystemInfo (UnityEngine): the machine's facts as .NET knows them;
// there is no graphics device (reported as Unity's null device).
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string processorType
		{
			get
			{
				string cpu = Environment.GetEnvironmentVariable("PROCESSOR_IDENTIFIER");
				if (string.IsNullOrEmpty(cpu) && File.Exists("/proc/cpuinfo"))
				{
					string line = File.ReadLines("/proc/cpuinfo").FirstOrDefault(l => l.StartsWith("model name"));
					if (line != null) cpu = line.Substring(line.IndexOf(':') + 1).Trim();
				}
				return string.IsNullOrEmpty(cpu) ? RuntimeInformation.ProcessArchitecture.ToString() : cpu;
			}
		}

		public static int processorCount { get { return Environment.ProcessorCount; } }

		// Megabytes of memory available to the process.
		public static int systemMemorySize
		{
			get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); }
		}

		public static string graphicsDeviceName { get { return "Null Device"; } }
		public static string graphicsDeviceVersion { get { return "NULL 1.0 [1.0]"; } }
		public static int graphicsShaderLevel { get { return 0; } }
		public static int graphicsMemorySize { get { return 0; } }
	}
}
