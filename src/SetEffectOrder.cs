using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// Puts the renderers of a panel's particle effect at the sorting order set for it, so the
    /// effect draws over the panel.
    /// </summary>
    public class SetEffectOrder : MonoBehaviour
    {
        [SerializeField]
        private int m_SortingOrder = 1;

        public void RefreshSortingOrder()
        {
            foreach (Renderer render in gameObject.GetComponentsInChildren<Renderer>())
            {
                render.sortingOrder = m_SortingOrder;
            }
        }
    }
}
