/*
 * Gives subclasses two empty, non-inlined protected hooks for start and finish.
 */
using System.Runtime.CompilerServices;

namespace Structure_OpeningCreate
{
	internal class OpeningCommandBase
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void OnStarting()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void OnFinishing()
		{
		}
	}
}
