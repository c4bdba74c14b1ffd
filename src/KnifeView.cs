using UnityEngine;

namespace _AssetsSource.Scripts
{
    /// <summary>
    /// Sits on the root of the knife; the knife's model is its child.
    /// </summary>
    public class KnifeView : MonoBehaviour
    {
    }
}
