// Stand-ins for the game's classes; patched methods are empty and not inlined.
using System.Runtime.CompilerServices;
using UnityEngine;
using static System.Runtime.CompilerServices.MethodImplOptions;

public class StartOfRound : MonoBehaviour
{
    [MethodImpl(NoInlining)]
    public void Start() { }
}

public class RoundManager : MonoBehaviour
{
    [MethodImpl(NoInlining)]
    public void GenerateNewLevelClientRpc(int randomSeed) { }
}

public class Item : Object { }

public class GrabbableObject : MonoBehaviour
{
    public Item itemProperties;

    [MethodImpl(NoInlining)]
    public void Update() { }
}

public class NoisemakerProp : GrabbableObject
{
    public AudioClip[] noiseSFX;
    public AudioClip[] noiseSFXFar;
}
