/*
 * Static Initialize and the constructor are marked NoInlining, so the JIT does not inline calls to
 * them.
 */
using System.Runtime.CompilerServices;

namespace ModuleInitialization
{
    internal class ModuleInitializer
    {
        private static bool initialized;

        [MethodImpl(MethodImplOptions.NoInlining)] internal static void Initialize()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)] public ModuleInitializer()
        {
        }
    }
}
