// Stand-in for the one call of the loader's Harmony fork that Lib.Harmony lacks.
using System;

namespace HarmonyLib
{
    public static class HarmonyExtensions
    {
        extension(Harmony)
        {
            public static Harmony CreateAndPatchAll(Type type)
            {
                var harmony = new Harmony(type.FullName);
                harmony.CreateClassProcessor(type).Patch();
                return harmony;
            }
        }
    }
}
