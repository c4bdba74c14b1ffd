using UnityEngine;

namespace _AssetsSource.Scripts
{
    /// <summary>
    /// Sits on the root of every cut object (a food or a gold box): what it is, where it sits
    /// relative to its slot, and the colour of its cut effect.
    /// </summary>
    public class CutObjConfig : MonoBehaviour
    {
        public Vector3 InitPosOffset;
        public SydaTia.Game.FoodType FoodType;
        public Color GetEffectColor = new Color(1f, 1f, 1f, 1f);
    }
}
