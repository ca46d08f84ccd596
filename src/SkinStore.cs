/*
 * Asset created from the SkinSystem/Skin menu. It holds number sprites, number colors and the
 * sound on/off icons, exposed through read-only properties.
 */
using UnityEngine;

[CreateAssetMenu (fileName = "SkinStore", menuName = "SkinSystem/Skin")]
public class SkinStore : ScriptableObject
{
    [SerializeField]
    Sprite[] numbers;
    [SerializeField]
    Color[] numberColors;
    [SerializeField]
    Sprite soundOn;
    [SerializeField]
    Sprite soundOff;

    public Sprite[] Numbers => numbers;
    public Color[] NumberColors => numberColors;
    public Sprite SoundOn { get => soundOn; }
    public Sprite SoundOff { get => soundOff; }
    
}
