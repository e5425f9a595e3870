using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Finds the UI node a guide step points at (null when it is not there).
    /// </summary>
    public interface IUINodeFinder
    {
        Transform FindNode(bool search);
    }
}
