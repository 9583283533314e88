using UnityEngine;

/// <summary>
/// Holds what the hurt indicator is drawn with.
/// </summary>
public class HurtHUD : MonoBehaviour
{
    private Transform canvas;
    private GameObject hurtPrefab;
    private float decayFactor;
    private Transform player;

    public void Setup(Transform canvas, GameObject hurtPrefab, float decayFactor, Transform player)
    {
        this.canvas = canvas;
        this.hurtPrefab = hurtPrefab;
        this.decayFactor = decayFactor;
        this.player = player;
    }
}
