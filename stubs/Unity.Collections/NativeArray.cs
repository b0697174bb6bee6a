// Stands in for the engine's Unity.Collections.NativeArray<T> (a fixed-length buffer; copies of the struct share the same memory, as in the engine).
using System;

namespace Unity.Collections
{
	public struct NativeArray<T> : IDisposable where T : struct
	{
		private T[] m_Buffer;

		public NativeArray(int length, Allocator allocator)
		{
			if (length < 0) throw new ArgumentOutOfRangeException(nameof(length), "Length must be >= 0");
			m_Buffer = new T[length];
		}

		public int Length => m_Buffer?.Length ?? 0;

		public T this[int index]
		{
			get => m_Buffer[index];
			set => m_Buffer[index] = value;
		}

		public void Dispose() => m_Buffer = null;
	}
}
