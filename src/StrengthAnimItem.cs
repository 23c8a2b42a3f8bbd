/*
 * Holds references to a heart icon image, its rect and two particle systems for a heart animation.
 * It has no logic of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class StrengthAnimItem : MonoBehaviour
{
    public Image strengthIcon;
    public RectTransform strengthIconRect;
    public ParticleSystem particleExplode;
    public ParticleSystem ParticleTrails;
    
}
