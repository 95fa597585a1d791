using UnityEngine;
using System.Collections.Generic; // need this to use Lists.

#pragma warning disable 618
// to disable warning on ParticleEmitter deprecation - we will stop using PE when it's Removed.


public class particle_bloodSplatter : MonoBehaviour
{
    private ParticleEmitter ps;

    void OnEnable() {

        // The int overload excludes 5, so cycleCount is 1–4.
        int cycle = UnityEngine.Random.Range(1, 5);

        // The module is a struct wrapper, but setting a property on it still updates the particle
        // system.
        ParticleSystem.TextureSheetAnimationModule textureModule = GetComponent<ParticleSystem>().textureSheetAnimation;

        textureModule.cycleCount = cycle;
    }

    void Update()
    {
        
    }
}
