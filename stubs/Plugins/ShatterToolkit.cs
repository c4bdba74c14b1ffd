// Stand-in for ShatterToolkit: the component that marks a cut object as cuttable. The cut itself
// is the game's own code.
using UnityEngine;

namespace ShatterToolkit
{
    public class ShatterTool : MonoBehaviour
    {
    }
}
