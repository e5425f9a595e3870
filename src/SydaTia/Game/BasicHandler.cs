using DG.Tweening;
using QFramework;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// Declares no members and holds no state.
    /// </summary>
    public class BasicHandler
    {
    }
}
