/*
 * MonoBehaviour whose only state is a private flag that starts as false.
 */
using Ixberex;
using UnityEngine;


namespace SydaTia.Game
{
    /// <summary>
    /// Game Params.
    /// </summary>
    public class GameplayRoot : MonoBehaviour
    {
        private bool m_IsGame = false;
    
    }
}
