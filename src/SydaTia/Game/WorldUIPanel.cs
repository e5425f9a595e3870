/*
 * Exposes the most recently initialized world UI panel through the static S field, which OnUIInit
 * sets.
 */
using UnityEngine;
using SydaTia.Game;
using Ixberex;

namespace SydaTia.Game
{
    public class WorldUIPanel : AbstractPanel
    {
        public static WorldUIPanel S;

        protected override void OnUIInit()
        {
            S = this;
        }


        protected override void OnOpen()
        {

        }
    }
}
