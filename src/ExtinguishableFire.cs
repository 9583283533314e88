using UnityEngine;

/// <summary>
/// A fire that water particles put out.
/// </summary>
public class ExtinguishableFire : MonoBehaviour
{
    public void Extinguish()
    {
        GetComponent<ParticleSystem>().Stop();
    }
}
