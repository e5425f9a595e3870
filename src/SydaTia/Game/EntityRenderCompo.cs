/*
 * Entity component that keeps the ResLoader passed to its constructor; its OnDestory override does
 * nothing.
 */
using Ixberex;

namespace SydaTia.Game
{
    public class EntityRenderCompo : BaseComponent
    {
        public EntityRenderCompo(ResLoader loader)
        {
            m_Loader = loader;
        }
        protected ResLoader m_Loader;
        public override void OnDestory()
        {

        }
    }
}
