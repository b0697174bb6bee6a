// Stands in for the engine's Unity.Collections.NativeArray<T> (a fixed-length buffer; copies of the struct share the same memory, as in the engine).
namespace Unity.Collections
{
	public struct NativeArray<T> where T : struct
	{
		private T[] m_Buffer;

		public int Length => m_Buffer?.Length ?? 0;

		public T this[int index]
		{
			get => m_Buffer[index];
			set => m_Buffer[index] = value;
		}
	}
}
