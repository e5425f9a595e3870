// Stands in for Fast Mobile Post Processing's bloom/depth-of-field camera effect: renders nothing here.
using UnityEngine;

namespace FastMobilePostProcessing
{
    public class FastMobileBloomDOF : MonoBehaviour
    {
    }
}
