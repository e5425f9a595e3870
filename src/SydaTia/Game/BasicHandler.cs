/*
 * Declares an empty handler class with no members.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class BasicHandler
    {
    }
}
