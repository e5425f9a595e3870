/*
 * Declares an animated panel that adds nothing to AbstractAnimPanel.
 */
using SydaTia.Game;
using Ixberex;

namespace SydaTia.Game
{
    public class TopPanel : AbstractAnimPanel
    {
        
    }
}
