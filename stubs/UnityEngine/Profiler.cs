// Stand-in for Unity's Profiler (UnityEngine, Unity 5 namespace): memory figures from the process
// and the .NET GC.
using System;

namespace UnityEngine
{
	public static class Profiler
	{
		// Bytes of memory the process holds.
		public static uint GetTotalReservedMemory()
		{
			return ToUInt(Environment.WorkingSet);
		}

		// Bytes in use by live objects.
		public static uint GetTotalAllocatedMemory()
		{
			return ToUInt(GC.GetTotalMemory(false));
		}

		// Size of the managed heap (as of the last collection, and at least what is in use).
		public static uint GetMonoHeapSize()
		{
			return ToUInt(Math.Max(GC.GetGCMemoryInfo().HeapSizeBytes, GC.GetTotalMemory(false)));
		}

		static uint ToUInt(long bytes)
		{
			return bytes > uint.MaxValue ? uint.MaxValue : (uint)bytes;
		}
	}
}
